// Stand-in for the time-recording server the app talks to: ASP.NET Core, in memory, seeded from
// seed.json beside it. Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
// Every route sits under an entry point ending in "/api" (e.g. http://127.0.0.1:5080/api/version).
using System.Globalization;
using System.Text.Json;
using Microsoft.AspNetCore.Http.Json;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Calendar;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Documents;
using NormeLin.ApiModel.Personal;
using NormeLin.ApiModel.Projects;
using NormeLin.ApiModel.Recording;
using NormeLin.ApiModel.Workflow;
using NormeLin.Net.Common.Contract.Enums;
using Server;

var builder = WebApplication.CreateBuilder(args);
builder.Services.Configure<JsonOptions>(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
var store = new Store(Path.Combine(AppContext.BaseDirectory, "seed.json"));
var data = store.Data;

// The entry point may carry a path before "/api"; the routes below come after it.
app.Use((context, next) =>
{
    var path = context.Request.Path.Value ?? "";
    int at = path.IndexOf("/api/", StringComparison.OrdinalIgnoreCase);
    if (at >= 0)
        context.Request.Path = path.Substring(at + 4);
    return next();
});
app.UseRouting();

IResult Fail(int status, string text, string? apiStatus = null, HttpContext? context = null)
{
    if (apiStatus != null && context != null)
        context.Response.Headers["X-ApiStatus"] = apiStatus;
    return Results.Json(new[] { new { Text = text } }, statusCode: status);
}

User? UserOf(HttpContext context)
{
    var header = context.Request.Headers.Authorization.ToString();
    return header.StartsWith("Bearer ") && store.Tokens.TryGetValue(header.Substring(7), out var user) ? user : null;
}

// Runs the handler for the logged-in user under the store's lock.
IResult Auth(HttpContext context, Func<User, IResult> handler)
{
    var user = UserOf(context);
    return user == null ? Fail(401, "Bitte melden Sie sich an.") : store.Locked(() => handler(user));
}

string Q(HttpContext c, string name) => c.Request.Query[name].ToString();
int QInt(HttpContext c, string name) => int.TryParse(Q(c, name), out var v) ? v : 0;
DateTime QDay(HttpContext c, string name) => DateTime.ParseExact(Q(c, name), "yyyy-MM-dd", CultureInfo.InvariantCulture);
T Body<T>(HttpContext c) => JsonSerializer.Deserialize<T>(new StreamReader(c.Request.Body).ReadToEndAsync().Result, new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true })!;
string Base64(byte[] bytes) => Convert.ToBase64String(bytes);
DateTime Wall(DateTime d) => DateTime.SpecifyKind(d, DateTimeKind.Unspecified);
bool Workday(DateTime d) => d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday && !data.Holidays.Any(h => h.Date.Date == d.Date);
bool MayRead(User user, int employeeID) => user.EmployeeID == employeeID || store.Employee(employeeID)?.Manager == user.EmployeeID || data.Roles[user.Role].Any(a => a.Key == "PE_KALENDER");

// Absences in effect on a day: approved absence applications, not cancelled.
Reason? AbsenceOn(int employeeID, DateTime day) => store.Applications
    .Where(a => a.ApplicantID == employeeID && a.Type == Workflows.Absence && a.Status == "genehmigt" && a.From.Date <= day.Date && day.Date <= a.Until.Date)
    .Select(a => data.AbsenceReasons.FirstOrDefault(r => r.ID == a.ReasonID)).FirstOrDefault(r => r != null);

EmployeeModel EmployeeFor(Employee e, User user)
{
    var model = JsonSerializer.Deserialize<EmployeeModel>(JsonSerializer.Serialize<EmployeeModel>(e))!;
    model.IsFavorite = store.FavoritesOf(user.EmployeeID).Contains(e.ID);
    model.BildZeitpunkt = string.IsNullOrEmpty(e.Image) ? null : new DateTime(2026, 1, 1);
    return model;
}

// ---- Before the version is known (the routes written in the client's ApiCheck) ----
app.MapGet("/security", (HttpContext c) => Q(c, "secure").Equals("true", StringComparison.OrdinalIgnoreCase) && !c.Request.IsHttps
    ? Fail(400, "Der Server ist nicht über eine sichere Verbindung erreichbar.")
    : Results.Json(Array.Empty<object>()));
app.MapGet("/version", () => Results.Json(data.Versions));
app.MapGet("/home", () => Results.Json(new[] { data.Home }));
app.MapGet("/home/logo/{param}", (string param) => Results.Json(data.Logo));
app.MapGet("/Home/System/DateTimeLocal", () => Results.Json(DateTimeOffset.Now));

// ---- Login, rights, passwords ----
app.MapPost("/login", (HttpContext c) => store.Locked(() =>
{
    var login = Body<JsonElement>(c);
    var name = login.GetProperty("ApiUser").GetString();
    var user = data.Users.FirstOrDefault(u => u.Login == name && u.Password == login.GetProperty("ApiPass").GetString());
    if (user == null)
        return Fail(400, "Benutzer oder Passwort ist falsch.");
    if (user.MustSetNew)
        return Fail(403, "Bitte vergeben Sie ein neues Passwort.", "SetNewPasswort", c);
    if (user.Expired)
        return Fail(403, "Ihr Passwort ist abgelaufen.", "ChangePassword", c);
    var e = store.Employee(user.EmployeeID)!;
    return Results.Json(new
    {
        Token = store.Token(user), EmployeeID = e.ID, UserName = e.Name, e.IsFemale, Locale = "de-DE",
        user.BookingGeoPosRequired, user.ArchivMitPasswort, e.Dienstreise, DepartmentKey = e.Department?.Key, DepartmentName = e.Department?.Name
    });
}));
app.MapGet("/access", (HttpContext c) => Auth(c, user => Results.Json(data.Roles[user.Role])));
IResult Password(HttpContext c, bool forced) => store.Locked(() =>
{
    var user = data.Users.FirstOrDefault(u => u.Login == Q(c, "user"));
    var change = Body<NewPasswordModel>(c);
    if (user == null || user.Password != change.OldPassword)
        return Fail(400, "Das aktuelle Passwort ist falsch.");
    if (string.IsNullOrEmpty(change.NewPassword) || change.NewPassword == change.OldPassword)
        return Fail(400, "Das neue Passwort muss sich vom alten unterscheiden.");
    if (forced != user.MustSetNew && forced)
        return Fail(400, "Für diesen Benutzer ist kein neues Passwort verlangt.");
    user.Password = change.NewPassword;
    user.MustSetNew = user.Expired = false;
    return Results.Json(new[] { new { Text = "Das Passwort wurde geändert." } });
});
app.MapPost("/password/new", (HttpContext c) => Password(c, true));
app.MapPost("/password/change", (HttpContext c) => Password(c, false));
app.MapGet("/datasecurity", () => Results.Json(Base64(Store.Pdf(data.DataSecurity))));

// ---- Employees and presence ----
app.MapGet("/status", (HttpContext c) => Auth(c, user =>
{
    var unit = Q(c, "unit");
    int employee = QInt(c, "employee");
    IEnumerable<Employee> list = data.Employees;
    if (employee > 0)
        list = list.Where(e => e.ID == employee);
    else if (Q(c, "favorites") == "True")
        list = list.Where(e => store.FavoritesOf(user.EmployeeID).Contains(e.ID));
    else if (unit != "" && unit != "AK")
        list = list.Where(e => e.Unit == unit);
    return Results.Json(list.Select(e => store.Status(e, user.EmployeeID, AbsenceOn)).ToList());
}));
app.MapGet("/employees/{id:int}", (int id, HttpContext c) => Auth(c, user =>
    store.Employee(id) is Employee e ? Results.Json(EmployeeFor(e, user)) : Fail(404, "Mitarbeiter nicht gefunden.")));
app.MapGet("/employees/{id:int}/image", (int id, HttpContext c) => Auth(c, user =>
    string.IsNullOrEmpty(store.Employee(id)?.Image) ? Fail(404, "Kein Bild.") : Results.Json(store.Employee(id)!.Image)));
app.MapGet("/employees/{id:int}/substitutes", (int id, HttpContext c) => Auth(c, user =>
    Results.Json(data.Substitutes.Where(s => s.EmployeeID == id).Select(s => EmployeeFor(store.Employee(s.SubstituteID)!, user)).ToList())));
app.MapGet("/employees/{id:int}/substitutions", (int id, HttpContext c) => Auth(c, user =>
    Results.Json(data.Substitutes.Where(s => s.EmployeeID == id).Select(s => store.Employee(s.SubstituteID)!)
        .Select(e => new SubstituteModel { ID = e.ID, FirstName = e.Firstname, LastName = e.Lastname, Roles = data.Substitutes.First(s => s.EmployeeID == id && s.SubstituteID == e.ID).Roles }).ToList())));
app.MapGet("/employees/{id:int}/contacts", (int id, HttpContext c) => Auth(c, user =>
    MayRead(user, id) ? Results.Json(data.Contacts.Where(k => k.EmployeeID == id).Cast<ContactModel>().ToList()) : Fail(403, "Keine Berechtigung.")));
app.MapGet("/employees/{id:int}/responsibility", (int id, HttpContext c) => Auth(c, user =>
    Results.Json(data.Roles2.TryGetValue(id.ToString(), out var roles) ? roles : new List<RoleModel>())));
app.MapPut("/favorites/{id:int}", (int id, HttpContext c) => Auth(c, user =>
{
    var favorites = store.FavoritesOf(user.EmployeeID);
    if (store.Employee(id) == null)
        return Fail(404, "Mitarbeiter nicht gefunden.");
    if (!favorites.Contains(id))
        favorites.Add(id);
    return Results.Json(Array.Empty<object>());
}));
app.MapDelete("/favorites/{id:int}", (int id, HttpContext c) => Auth(c, user =>
{
    store.FavoritesOf(user.EmployeeID).Remove(id);
    return Results.Json(Array.Empty<object>());
}));
app.MapGet("/units", (HttpContext c) => Auth(c, user => Results.Json(data.Units.Where(u => u.Active).ToList())));

// ---- Clock bookings and balances ----
app.MapGet("/terminal/reasons/in", (HttpContext c) => Auth(c, user => Results.Json(data.TerminalReasonsIn)));
app.MapGet("/terminal/reasons/out", (HttpContext c) => Auth(c, user => Results.Json(data.TerminalReasonsOut)));
TimeRecordingModel Record(Booking b)
{
    var reason = (b.KG == "K" ? data.TerminalReasonsIn : data.TerminalReasonsOut).FirstOrDefault(r => r.ID == b.ReasonID);
    return new TimeRecordingModel
    {
        ID = b.ID, SyncID = b.SyncID, EmployeeID = b.EmployeeID, KG = b.KG, DateAndTime = b.DateAndTime, FehlgrundID = b.ReasonID, MemoText = b.Memo, La = b.La, Lo = b.Lo, Accuracy = b.Accuracy,
        BookingDate = b.DateAndTime, Time = b.DateAndTime.LocalDateTime.ToString("HH:mm"), StatusBackgroundColor = reason?.ColorBackground ?? "",
        StatusText = (b.KG == "K" ? "Kommen" : "Gehen") + (reason != null ? ": " + reason.Title : ""), Enabled = true
    };
}
app.MapGet("/bookings/{id:int}/last", (int id, HttpContext c) => Auth(c, user =>
    Results.Json(store.Bookings.Where(b => b.EmployeeID == id).OrderByDescending(b => b.DateAndTime).Take(10).Select(Record).ToList())));
app.MapGet("/bookings/{id:int}", (int id, HttpContext c) => Auth(c, user =>
    Results.Json(store.Bookings.Where(b => b.EmployeeID == id && b.DateAndTime.LocalDateTime.Date == QDay(c, "date")).OrderBy(b => b.DateAndTime).Select(Record).ToList())));
app.MapPost("/bookings", (HttpContext c) => Auth(c, user =>
{
    var record = Body<TimeRecordingModel>(c);
    if (record.EmployeeID != user.EmployeeID)
        return Fail(403, "Buchungen nur für sich selbst.");
    if (record.KG != "K" && record.KG != "G")
        return Fail(400, "Unbekannte Buchungsart.");
    if (record.SyncID != Guid.Empty && store.Bookings.Any(b => b.SyncID == record.SyncID))
        return Fail(400, "Die Buchung liegt bereits vor.");
    var when = record.DateAndTime ?? DateTimeOffset.Now;
    store.Bookings.Add(new Booking { ID = store.NextId(), EmployeeID = user.EmployeeID, KG = record.KG, DateAndTime = when, ReasonID = record.FehlgrundID, Memo = record.MemoText ?? "", SyncID = record.SyncID,
        La = record.La, Lo = record.Lo, Accuracy = record.Accuracy });
    return Results.Json(new[] { new { Text = $"{(record.KG == "K" ? "Kommen" : "Gehen")} um {when.LocalDateTime:HH:mm} gebucht." } });
}));
app.MapPut("/bookings/{id:int}/toggle", (int id, HttpContext c) => Auth(c, user =>
{
    var booking = store.Bookings.FirstOrDefault(b => b.ID == id && b.EmployeeID == user.EmployeeID);
    if (booking == null)
        return Fail(404, "Buchung nicht gefunden.");
    booking.KG = booking.KG == "K" ? "G" : "K";
    booking.ReasonID = 0;
    return Results.Json(new[] { new { Text = "Die Buchung wurde geändert." } });
}));
app.MapGet("/balances/{id:int}/vacancy", (int id, HttpContext c) => Auth(c, user =>
{
    var e = store.Employee(id)!;
    double taken = store.Applications.Where(a => a.ApplicantID == id && a.Type == Workflows.Absence && a.Status == "genehmigt" && data.AbsenceReasons.Any(r => r.ID == a.ReasonID && r.Vacation))
        .Sum(a => Enumerable.Range(0, (a.Until.Date - a.From.Date).Days + 1).Select(d => a.From.Date.AddDays(d)).Count(d => d.Year == DateTime.Today.Year && Workday(d)) * (a.HalberTag > 0 ? 0.5 : 1));
    return Results.Json(new[]
    {
        new LabeledStringValue { Label = "Anspruch", Value = e.Vacation.ToString(CultureInfo.InvariantCulture) },
        new LabeledStringValue { Label = "Genommen", Value = taken.ToString(CultureInfo.InvariantCulture) },
        new LabeledStringValue { Label = "Rest", Value = (e.Vacation - taken).ToString(CultureInfo.InvariantCulture) }
    });
}));
app.MapGet("/balances/{id:int}/terminal", (int id, HttpContext c) => Auth(c, user =>
{
    var e = store.Employee(id)!;
    var days = store.Bookings.Where(b => b.EmployeeID == id).Select(b => b.DateAndTime.LocalDateTime.Date).Distinct().ToList();
    double worked = days.Sum(d => store.WorkedHours(id, d));
    double saldo = worked - days.Count(Workday) * e.DailyHours;
    return Results.Json(new[]
    {
        new LabeledStringValue { Label = "Arbeitszeit", Value = worked.ToString("0.00", CultureInfo.InvariantCulture) + " h" },
        new LabeledStringValue { Label = "Gleitzeitsaldo", Value = saldo.ToString("0.00", CultureInfo.InvariantCulture) + " h" }
    });
}));

// ---- Projects ----
app.MapGet("/projects/ktrinhierarchie", (HttpContext c) => Auth(c, user => Results.Json(data.KtrInHierarchie)));
app.MapGet("/projects/favorites", (HttpContext c) => Auth(c, user => Results.Json(data.FavoriteProjects.Select(f => new FavoriteProjectModel
{
    PersNr = user.EmployeeID, Taste = f.Taste, KtrInHierarchie = data.KtrInHierarchie,
    Projects = data.Projects.Where(p => p.ID == f.Project).ToList(), ProjectIsFavorite = true,
    CostCenters = data.CostCenters.Where(k => f.CostCenter == null ? k.ProjectID == f.Project : k.ID == f.CostCenter).Cast<CostCenterModel>().ToList(), CostCenterIsFavorite = f.CostCenter != null, CostCenterSelection = f.CostCenter == null,
    CostGens = data.CostGens.Where(g => f.CostGen == null ? data.CostCenters.Any(k => k.ID == g.CostCenterID && k.ProjectID == f.Project) : g.ID == f.CostGen).Select(g => g.Model).ToList(), CostGenIsFavorite = f.CostGen != null, CostGenSelection = f.CostGen == null,
    Activities = data.Activities.Where(a => f.Activity == null || a.ID == f.Activity).Cast<ActivityModel>().ToList(), ActivityIsFavorite = f.Activity != null, ActivitySelection = f.Activity == null
}).ToList())));
app.MapGet("/projects", (HttpContext c) => Auth(c, user => Results.Json(data.Projects.Where(p => p.IsActive(QDay(c, "date"))).ToList())));
app.MapGet("/projects/{id:int}/costcenters", (int id, HttpContext c) => Auth(c, user =>
    Results.Json(data.CostCenters.Where(k => k.ProjectID == id && k.IsBuchbar()).Cast<CostCenterModel>().ToList())));
app.MapGet("/costcenters/{id:int}/costgens", (int id, HttpContext c) => Auth(c, user =>
    Results.Json(data.CostGens.Where(g => g.CostCenterID == id).Select(g => g.Model).Where(g => g.IsBuchbar() && g.IsActive(QDay(c, "date"))).ToList())));
app.MapGet("/activities", (HttpContext c) => Auth(c, user => Results.Json(data.Activities
    .Where(a => a.CostCenters.Contains(QInt(c, "costcenter")) && (a.Beginn == null || a.Beginn <= QDay(c, "date")) && (a.Ende == null || QDay(c, "date") <= a.Ende))
    .Cast<ActivityModel>().ToList())));
app.MapPost("/projects/records", (HttpContext c) => Auth(c, user =>
{
    var record = Body<ProjectRecordingModel>(c);
    if (record.EmployeeID != user.EmployeeID)
        return Fail(403, "Buchungen nur für sich selbst.");
    if (record.BookingTyp != ProjectRecordingModel.Typ.End && !data.Projects.Any(p => p.ID == record.ProjectID))
        return Fail(400, "Unbekanntes Projekt.");
    if (record.SyncID != Guid.Empty && store.ProjectRecords.Any(r => r.SyncID == record.SyncID))
        return Fail(400, "Die Buchung liegt bereits vor.");
    record.DateAndTime ??= DateTimeOffset.Now;
    store.ProjectRecords.Add(record);
    var project = data.Projects.FirstOrDefault(p => p.ID == record.ProjectID);
    return Results.Json(new[] { new { Text = record.BookingTyp == ProjectRecordingModel.Typ.End ? "Projektbuchung beendet." : $"Projekt {project?.Bezeichnung} gebucht." } });
}));

// ---- Calendars ----
List<CalendarDataModel> Entries(int employeeID, DateTime day, bool plan)
{
    var list = new List<CalendarDataModel>();
    foreach (var h in data.Holidays.Where(h => h.Date.Date == day))
        list.Add(new CalendarDataModel(day, h.Name, new ColorModel { Color = "#FFFFFF", BackgroundColor = "#7F8C8D" }) { Typ = EintragsTyp.Feiertag, Genehmigt = true });
    var e = store.Employee(employeeID)!;
    if (plan)
    {
        if (Workday(day))
            list.Add(new CalendarDataModel(day, $"{e.PlanBegin} - {e.PlanEnd}", new ColorModel { Color = "#000000", BackgroundColor = "#D6EAF8" }) { Typ = EintragsTyp.Dienstplan, Genehmigt = true });
        return list;
    }
    foreach (var a in store.Applications.Where(a => a.ApplicantID == employeeID && (a.Open || a.Status == "genehmigt") && a.From.Date <= day && day <= a.Until.Date))
    {
        var reason = data.AbsenceReasons.FirstOrDefault(r => r.ID == a.ReasonID);
        var typ = a.Type switch
        {
            Workflows.Reisezeit => EintragsTyp.AntragDienstreise,
            Workflows.Nachtrag => EintragsTyp.NachtragArbeitszeit,
            Workflows.Storno => EintragsTyp.FehlzeitAntrag,
            _ => a.Open ? EintragsTyp.FehlzeitAntrag : reason?.Vacation == true ? EintragsTyp.Urlaub : EintragsTyp.Fehlzeit
        };
        list.Add(new CalendarDataModel(day, (a.Open ? "Antrag: " : "") + (reason?.Title ?? Workflows.Title(store, a)), reason?.Color ?? new ColorModel { Color = "#000000", BackgroundColor = "#F8C471" })
        { Typ = typ, Genehmigt = !a.Open, Kuerzel = reason?.Title?.Substring(0, 1) });
    }
    double hours = store.WorkedHours(employeeID, day);
    if (hours > 0)
        list.Add(new CalendarDataModel(day, $"{hours:0.00} h", new ColorModel { Color = "#000000", BackgroundColor = "#ABEBC6" }) { Typ = EintragsTyp.Arbeitszeit, Genehmigt = true });
    return list;
}
CalendarModel Day(User user, int employeeID, DateTime day, bool plan)
{
    bool own = user.EmployeeID == employeeID;
    var entries = Entries(employeeID, day, plan);
    return new CalendarModel
    {
        Calendar = entries,
        TagesInfoBerechtigung = MayRead(user, employeeID),
        FehlzeitAntragHinzufuegen = own && !entries.Any(e => e.Typ == EintragsTyp.Fehlzeit || e.Typ == EintragsTyp.Urlaub || e.Typ == EintragsTyp.FehlzeitAntrag),
        FehlzeitLoeschbar = own && entries.Any(e => e.Typ == EintragsTyp.Fehlzeit || e.Typ == EintragsTyp.Urlaub),
        DienstreiseAntrag = own && store.Applications.Any(a => a.ApplicantID == employeeID && a.Type == Workflows.Absence && a.Status == "genehmigt"
            && a.From.Date <= day.Date && day.Date <= a.Until.Date && store.Employee(employeeID)!.Dienstreise.Contains(a.ReasonID)),
        NachtragArbeitszeit = own && day <= DateTime.Today
    };
}
IResult Calendar(HttpContext c, User user, bool plan)
{
    int employee = QInt(c, "employee");
    if (!MayRead(user, employee) && !data.Roles[user.Role].Any(a => a.Key == "MOBIL_MONATSKALENDER"))
        return Fail(403, "Keine Berechtigung.");
    var types = Q(c, "types").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<EintragsTyp>).ToList();
    var result = new Dictionary<DateTime, CalendarModel>();
    for (var d = QDay(c, "from"); d <= QDay(c, "until"); d = d.AddDays(1))
    {
        var day = Day(user, employee, d, plan);
        if (types.Count > 0)
            day.Calendar = day.Calendar.Where(e => types.Contains(e.Typ) || types.Contains(EintragsTyp.Fehlzeit) && e.Typ == EintragsTyp.Urlaub).ToList();
        result[d] = day;
    }
    return Results.Json(result);
}
app.MapGet("/calendar", (HttpContext c) => Auth(c, user => Calendar(c, user, false)));
app.MapGet("/plan/calendar", (HttpContext c) => Auth(c, user => Calendar(c, user, true)));
app.MapGet("/calendar/list", (HttpContext c) => Auth(c, user =>
{
    int employee = QInt(c, "employee");
    var days = new List<CalendarDayModel>();
    for (var d = QDay(c, "from"); d <= QDay(c, "until"); d = d.AddDays(1))
    {
        var day = Day(user, employee, d, false);
        var first = day.Calendar.FirstOrDefault(e => e.Typ != EintragsTyp.Arbeitszeit) ?? day.Calendar.FirstOrDefault();
        days.Add(new CalendarDayModel
        {
            Date = d, Absence = string.Join(", ", day.Calendar.Select(e => e.Text)), Color = first?.Color ?? new ColorModel { Color = "#000000", BackgroundColor = "#FFFFFF" },
            TagesInfoBerechtigung = day.TagesInfoBerechtigung, FehlzeitAntragHinzufuegen = day.FehlzeitAntragHinzufuegen, FehlzeitLoeschbar = day.FehlzeitLoeschbar,
            DienstreiseAntrag = day.DienstreiseAntrag, NachtragArbeitszeit = day.NachtragArbeitszeit
        });
    }
    return Results.Json(days);
}));
app.MapGet("/plan/info", (HttpContext c) => Auth(c, user =>
{
    var e = store.Employee(QInt(c, "employee"))!;
    var day = QDay(c, "date");
    return Results.Json(Workday(day)
        ? new[] { new PlanInfoModel { Description = "Tagesplan", Begin = e.PlanBegin, End = e.PlanEnd, Soll = e.DailyHours.ToString("0.00", CultureInfo.InvariantCulture), BackgroundColor = "#D6EAF8", Color = "#000000" } }
        : Array.Empty<PlanInfoModel>());
}));

// ---- Applications and workflows ----
app.MapGet("/absences/reasons", (HttpContext c) => Auth(c, user => Results.Json(data.AbsenceReasons.Cast<AbsenceReasonModel>().ToList())));
app.MapGet("/absences/records", (HttpContext c) => Auth(c, user =>
{
    int employee = QInt(c, "employee");
    DateTime from = QDay(c, "from"), until = QDay(c, "until");
    return Results.Json(store.Applications.Where(a => a.ApplicantID == employee && a.Type == Workflows.Absence && a.Status == "genehmigt" && a.From.Date <= until && from <= a.Until.Date)
        .Select(a => new AbsenceRecordingModel { ID = a.ID, Reason = data.AbsenceReasons.First(r => r.ID == a.ReasonID), PartOfDay = a.HalberTag == 0 ? "ganztags" : a.HalberTag == 1 ? "vormittags" : "nachmittags", IsProcessed = true }).ToList());
}));
app.MapGet("/workflows/templates", (HttpContext c) => Auth(c, user =>
{
    int type = QInt(c, "type"), reason = QInt(c, "reason");
    return Results.Json(data.Templates.Where(t => t.Type == type && (t.Reason == null || t.Reason == reason))
        .Select(t => new WFTemplateModel { ID = t.ID, Title = t.Title, SetSubstitutesWithApplication = t.SetSubstitutesWithApplication }).ToList());
}));
IResult Apply(HttpContext c, User user, int type)
{
    var model = Body<ApplicationCreateModel>(c);
    model.DatumVon = Wall(model.DatumVon);
    model.DatumBis = Wall(model.DatumBis);
    if (model.EmployeeID != user.EmployeeID)
        return Fail(403, "Anträge nur für sich selbst.");
    if (model.SyncID != Guid.Empty && store.Applications.Any(a => a.SyncID == model.SyncID))
        return Fail(400, "Der Antrag liegt bereits vor.");
    var template = data.Templates.FirstOrDefault(t => t.ID == model.workflowTemplateID && t.Type == type);
    if (template == null)
        return Fail(400, "Bitte wählen Sie einen Ablauf.");
    if (model.DatumBis < model.DatumVon)
        return Fail(400, "Das Ende liegt vor dem Beginn.");
    var cancels = new List<int>();
    if (type == Workflows.Storno)
    {
        // Absence ID 0 cancels every approved absence of the applicant in the period.
        var records = store.Applications.Where(a => a.ApplicantID == user.EmployeeID && a.Type == Workflows.Absence && a.Status == "genehmigt"
            && (model.AbsenceID == 0 ? a.From.Date <= model.DatumBis.Date && model.DatumVon.Date <= a.Until.Date : a.ID == model.AbsenceID)).ToList();
        if (records.Count == 0)
            return Fail(400, "Die Abwesenheit wurde nicht gefunden.");
        cancels = records.Select(a => a.ID).ToList();
        model.AbsenceID = records[0].ReasonID;
    }
    else if (type == Workflows.Absence && !data.AbsenceReasons.Any(r => r.ID == model.AbsenceID))
        return Fail(400, "Bitte wählen Sie einen Grund.");
    var application = Workflows.Create(store, template, model, type, user.EmployeeID);
    application.Cancels = cancels;
    application.SyncID = model.SyncID;
    store.Applications.Add(application);
    return Results.Json(application.WorkflowID);
}
app.MapPost("/applications/absence", (HttpContext c) => Auth(c, user => Apply(c, user, Workflows.Absence)));
app.MapPost("/applications/storno", (HttpContext c) => Auth(c, user => Apply(c, user, Workflows.Storno)));
app.MapPost("/applications/reisezeit", (HttpContext c) => Auth(c, user => Apply(c, user, Workflows.Reisezeit)));
app.MapPost("/applications/nachtrag", (HttpContext c) => Auth(c, user => Apply(c, user, Workflows.Nachtrag)));
app.MapGet("/applications/{id:int}", (int id, HttpContext c) => Auth(c, user =>
    store.Applications.FirstOrDefault(a => a.ID == id) is Application a ? Results.Json(Workflows.Model(store, a)) : Fail(404, "Antrag nicht gefunden.")));
app.MapDelete("/applications/{id:int}", (int id, HttpContext c) => Auth(c, user =>
{
    var a = store.Applications.FirstOrDefault(x => x.ID == id);
    if (a == null || a.ApplicantID != user.EmployeeID)
        return Fail(404, "Antrag nicht gefunden.");
    if (!a.Open)
        return Fail(400, "Der Antrag ist bereits entschieden.");
    a.Status = "zurückgezogen";
    return Results.Json(new[] { new { Text = "Der Antrag wurde zurückgezogen." } });
}));
app.MapGet("/tasks", (HttpContext c) => Auth(c, user => Results.Json(store.Applications
    .Where(a => a.Open && (a.ApplicantID == user.EmployeeID || a.Current?.ExecutorID == user.EmployeeID))
    .Select(a =>
    {
        var step = a.Current!;
        var applicant = store.Employee(a.ApplicantID)!;
        return new TaskModel
        {
            ID = step.ID.ToString(), WorkflowID = a.WorkflowID, AntragID = a.ID, Title = Workflows.Title(store, a), Status = a.Status,
            Description = $"{a.From:dd.MM.yyyy} - {a.Until:dd.MM.yyyy}: {step.Kind} ({store.Employee(step.ExecutorID)?.Name})",
            ItemTyp = (int)Workflows.Item(store, a, step, user.EmployeeID).Typ, ContextMitarbeiterID = applicant.ID, ContextMitarbeiterName = applicant.Name,
            CreatedAt = a.Created, NotAfter = a.From.Date > DateTime.Today ? a.From.Date : null
        };
    }).ToList())));
IEnumerable<WFItemModel> Items(Application a, User user) => a.Steps.Select(s => Workflows.Item(store, a, s, user.EmployeeID));
app.MapGet("/workflows/{id:int}/executable", (int id, HttpContext c) => Auth(c, user =>
{
    var a = store.Applications.FirstOrDefault(x => x.WorkflowID == id);
    return a == null ? Fail(404, "Ablauf nicht gefunden.") : Results.Json(a.Open ? Items(a, user).ToList() : new List<WFItemModel>());
}));
app.MapGet("/workflows/{id:int}/items", (int id, HttpContext c) => Auth(c, user =>
    store.Applications.FirstOrDefault(x => x.WorkflowID == id) is Application a ? Results.Json(Items(a, user).ToList()) : Fail(404, "Ablauf nicht gefunden.")));
app.MapPost("/workflows/{wid:int}/tasks/{tid:int}", (int wid, int tid, HttpContext c) => Auth(c, user =>
{
    var a = store.Applications.FirstOrDefault(x => x.WorkflowID == wid);
    var step = a?.Steps.FirstOrDefault(s => s.ID == tid);
    if (a == null || step == null)
        return Fail(404, "Schritt nicht gefunden.");
    var error = Workflows.Execute(store, a, step, user.EmployeeID, Body<TaskExecuteModel>(c));
    return error != null ? Fail(400, error) : Results.Json(new[] { new { Text = "Der Schritt wurde ausgeführt." } });
}));

// ---- Documents ----
app.MapGet("/documents/types", (HttpContext c) => Auth(c, user => Results.Json(data.DocumentTypes.Select(t => new DocumentTypeModel
{
    ID = t.ID, Description = t.Description,
    NewCount = data.Documents.Count(d => d.Type == t.ID && d.EmployeeID == user.EmployeeID && !store.ListedDocuments.ContainsKey((user.EmployeeID, d.ID)))
}).ToList())));
app.MapGet("/documents", (HttpContext c) => Auth(c, user =>
{
    DateTime from = QDay(c, "from"), until = QDay(c, "until");
    int type = QInt(c, "type");
    return Results.Json(data.Documents.Where(d => d.EmployeeID == QInt(c, "employee") && d.EmployeeID == user.EmployeeID && (type == 0 || d.Type == type) && from <= d.CreatedDate && d.CreatedDate <= until)
        .OrderByDescending(d => d.CreatedDate).Select(d => new DocumentModel
        {
            ID = d.ID, WorkflowID = d.WorkflowID, Description = d.Description, CreatedDate = d.CreatedDate,
            ListByEmployee = store.ListedDocuments.TryGetValue((user.EmployeeID, d.ID), out var listed) ? listed : null,
            IsFavorite = store.DocumentFavorites.Contains((user.EmployeeID, d.ID))
        }).ToList());
}));
app.MapGet("/documents/{id}", (string id, HttpContext c) => Auth(c, user =>
    data.Documents.FirstOrDefault(d => d.ID == id && d.EmployeeID == user.EmployeeID) is Document d
        ? Results.Json(Base64(Store.Pdf(d.Description, d.Text))) : Fail(404, "Dokument nicht gefunden.")));
app.MapPost("/documents/listed", (HttpContext c) => Auth(c, user =>
{
    foreach (var id in Body<List<string>>(c))
        store.ListedDocuments.TryAdd((user.EmployeeID, id), DateTime.Now);
    return Results.Json(Array.Empty<object>());
}));
app.MapPut("/documents/favorites/{id}", (string id, HttpContext c) => Auth(c, user =>
{
    if (!data.Documents.Any(d => d.ID == id && d.EmployeeID == user.EmployeeID))
        return Fail(404, "Dokument nicht gefunden.");
    store.DocumentFavorites.Add((user.EmployeeID, id));
    return Results.Json(Array.Empty<object>());
}));
app.MapDelete("/documents/favorites/{id}", (string id, HttpContext c) => Auth(c, user =>
{
    store.DocumentFavorites.Remove((user.EmployeeID, id));
    return Results.Json(Array.Empty<object>());
}));

app.Run();
