// Stand-in for the time-recording server: the in-memory state, seeded from seed.json, and the
// rules behind the routes (see Program.cs). Nothing is canned: presence, balances, calendars,
// tasks and documents are derived from what the store holds.
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Personal;
using NormeLin.ApiModel.Projects;
using NormeLin.ApiModel.Units;

namespace Server;

public class Seed
{
    public string Logo { get; set; } = "";
    public JsonObject Home { get; set; } = new();
    public List<string> Versions { get; set; } = new();
    public Dictionary<string, List<Right>> Roles { get; set; } = new();
    public List<User> Users { get; set; } = new();
    public List<OrgUnitModel> Units { get; set; } = new();
    public List<Employee> Employees { get; set; } = new();
    public Dictionary<string, List<int>> Favorites { get; set; } = new();
    public List<Substitution> Substitutes { get; set; } = new();
    public List<Contact> Contacts { get; set; } = new();
    public List<TerminalReason> TerminalReasonsIn { get; set; } = new();
    public List<TerminalReason> TerminalReasonsOut { get; set; } = new();
    public List<Reason> AbsenceReasons { get; set; } = new();
    public List<Holiday> Holidays { get; set; } = new();
    public List<Template> Templates { get; set; } = new();
    /// <summary>The roles each employee may hand to a substitute, by employee ID.</summary>
    public Dictionary<string, List<RoleModel>> Roles2 { get; set; } = new();
    public List<ProjectModel> Projects { get; set; } = new();
    public List<CostCenter> CostCenters { get; set; } = new();
    public List<CostGen> CostGens { get; set; } = new();
    public List<Activity> Activities { get; set; } = new();
    public bool KtrInHierarchie { get; set; }
    public List<FavoriteProject> FavoriteProjects { get; set; } = new();
    public List<DocumentTypeSeed> DocumentTypes { get; set; } = new();
    public List<Document> Documents { get; set; } = new();
    public string DataSecurity { get; set; } = "";
    /// <summary>Absences already approved when the server starts.</summary>
    public List<SeedAbsence> Absences { get; set; } = new();
}

public class SeedAbsence { public int EmployeeID { get; set; } public int ReasonID { get; set; } public DateTime From { get; set; } public DateTime Until { get; set; } }

public class User
{
    public string Login { get; set; } = "";
    public string Password { get; set; } = "";
    public int EmployeeID { get; set; }
    public string Role { get; set; } = "";
    public bool MustSetNew { get; set; }
    public bool Expired { get; set; }
    public bool ArchivMitPasswort { get; set; }
    public bool BookingGeoPosRequired { get; set; }
}

public class Employee : EmployeeModel
{
    public string Unit { get; set; } = "";
    public int Manager { get; set; }
    public string Image { get; set; } = "";
    public double Vacation { get; set; }
    public double DailyHours { get; set; }
    public string PlanBegin { get; set; } = "";
    public string PlanEnd { get; set; } = "";
    public List<int> Dienstreise { get; set; } = new();
    public string Name => Firstname + " " + Lastname;
}

public class Right { public string Key { get; set; } = ""; public AccessFlag Flag { get; set; } = new(); }
public class Substitution { public int EmployeeID { get; set; } public int SubstituteID { get; set; } public string Roles { get; set; } = ""; }
public class Contact : ContactModel { public int EmployeeID { get; set; } }
public class TerminalReason { public int ID { get; set; } public string Title { get; set; } = ""; public string ColorBackground { get; set; } = ""; }
public class Reason : AbsenceReasonModel { public bool Vacation { get; set; } public bool Sick { get; set; } }
public class Holiday { public DateTime Date { get; set; } public string Name { get; set; } = ""; }
public class Template { public int ID { get; set; } public string Title { get; set; } = ""; public int Type { get; set; } public int? Reason { get; set; } public bool SetSubstitutesWithApplication { get; set; } public List<string> Steps { get; set; } = new(); }
public class CostCenter : CostCenterModel { public int ProjectID { get; set; } }
public class CostGen
{
    public int ID { get; set; }
    public int CostCenterID { get; set; }
    public string Kuerzel { get; set; } = "";
    public string Bezeichnung { get; set; } = "";
    public DateTime? Beginn { get; set; }
    public DateTime? Ende { get; set; }
    public bool Bebuchbar { get; set; }
    public CostGenModel Model => new CostGenModel(ID, 0, Kuerzel, Bezeichnung, Beginn, Ende, Bebuchbar);
}
/// <summary>An activity, bookable on the linked cost centres while it is valid.</summary>
public class Activity : ActivityModel { public List<int> CostCenters { get; set; } = new(); public DateTime? Beginn { get; set; } public DateTime? Ende { get; set; } }
public class FavoriteProject { public int Taste { get; set; } public int Project { get; set; } public int? CostCenter { get; set; } public int? CostGen { get; set; } public int? Activity { get; set; } }
public class DocumentTypeSeed { public int ID { get; set; } public string Description { get; set; } = ""; }
/// <summary>A document; its date lies AgeInDays before the day the server runs.</summary>
public class Document { public string ID { get; set; } = ""; public int Type { get; set; } public int EmployeeID { get; set; } public string Description { get; set; } = ""; public int AgeInDays { get; set; } public DateTime CreatedDate => DateTime.Today.AddDays(-AgeInDays); public string Text { get; set; } = ""; public int? WorkflowID { get; set; } }

/// <summary>A clock booking: come ("K") or go ("G"), maybe with a reason.</summary>
public class Booking
{
    public int ID { get; set; }
    public int EmployeeID { get; set; }
    public string KG { get; set; } = "K";
    public DateTimeOffset DateAndTime { get; set; }
    public int ReasonID { get; set; }
    public string Memo { get; set; } = "";
    public Guid SyncID { get; set; }
    public double La { get; set; }
    public double Lo { get; set; }
    public double Accuracy { get; set; }
}

public class Store
{
    public Seed Data { get; }
    public Dictionary<string, User> Tokens { get; } = new();
    public List<Booking> Bookings { get; } = new();
    public List<Application> Applications { get; } = new();
    public List<NormeLin.ApiModel.Recording.ProjectRecordingModel> ProjectRecords { get; } = new();
    public HashSet<(int, string)> DocumentFavorites { get; } = new();
    public Dictionary<(int, string), DateTime> ListedDocuments { get; } = new();
    readonly object _lock = new();
    int _nextId = 1;

    public Store(string seedFile)
    {
        Data = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })!;
        foreach (var e in Data.Employees)
            e.Department = Data.Units.FirstOrDefault(u => u.Key == e.Unit);
        foreach (var a in Data.Absences)
            Applications.Add(new Application { ID = NextId(), WorkflowID = NextId(), Type = Workflows.Absence, ApplicantID = a.EmployeeID, CreatedBy = a.EmployeeID, Created = a.From, From = a.From, Until = a.Until, ReasonID = a.ReasonID, Status = "genehmigt",
                Steps = { new Step { ID = NextId(), Kind = "Genehmigung", ExecutorID = Employee(a.EmployeeID)!.Manager, DoneAt = a.From, DoneBy = Employee(a.EmployeeID)!.Manager } } });
    }

    public T Locked<T>(Func<T> action) { lock (_lock) return action(); }
    public int NextId() => Interlocked.Increment(ref _nextId);

    public Employee? Employee(int id) => Data.Employees.FirstOrDefault(e => e.ID == id);
    public List<int> FavoritesOf(int employeeID) => Data.Favorites.TryGetValue(employeeID.ToString(), out var list) ? list : Data.Favorites[employeeID.ToString()] = new List<int>();
    public string? Token(User user) { var token = Guid.NewGuid().ToString("N"); Tokens[token] = user; return token; }

    /// <summary>The status the bookings and approved absences give for now.</summary>
    public StatusModel Status(Employee e, int forUser, Func<int, DateTime, Reason?> absenceOn)
    {
        var status = new StatusModel { MitarbeiterID = e.ID, Firstname = e.Firstname, Lastname = e.Lastname, IsFavorite = FavoritesOf(forUser).Contains(e.ID) };
        var today = DateTime.Today;
        var absence = absenceOn(e.ID, today);
        var last = Bookings.Where(b => b.EmployeeID == e.ID && b.DateAndTime.LocalDateTime.Date == today).OrderBy(b => b.DateAndTime).LastOrDefault();
        if (absence != null && (last == null || last.KG == "G"))
        {
            status.MergeText = absence.Title;
            status.Color = absence.Color?.Color;
            status.BackgroundColor = absence.Color?.BackgroundColor;
            return status;
        }
        var reason = last == null ? null : (last.KG == "K" ? Data.TerminalReasonsIn : Data.TerminalReasonsOut).FirstOrDefault(r => r.ID == last.ReasonID);
        if (last != null && last.KG == "G" && reason != null)
        {
            status.MergeText = reason.Title;
            status.BackgroundColor = reason.ColorBackground;
        }
        else if (last != null && last.KG == "K")
        {
            status.MergeText = "Anwesend";
            status.BackgroundColor = "#27AE60";
        }
        else
        {
            status.MergeText = "Abwesend";
            status.BackgroundColor = "#95A5A6";
        }
        status.Hint = last == null ? "" : $"{(last.KG == "K" ? "Kommen" : "Gehen")} {last.DateAndTime.LocalDateTime:HH:mm}";
        return status;
    }

    /// <summary>Hours worked on the day: from each come to the next go.</summary>
    public double WorkedHours(int employeeID, DateTime day)
    {
        double hours = 0;
        DateTimeOffset? since = null;
        foreach (var b in Bookings.Where(b => b.EmployeeID == employeeID && b.DateAndTime.LocalDateTime.Date == day.Date).OrderBy(b => b.DateAndTime))
        {
            if (b.KG == "K")
                since ??= b.DateAndTime;
            else if (since != null)
            {
                hours += (b.DateAndTime - since.Value).TotalHours;
                since = null;
            }
        }
        return hours;
    }

    /// <summary>A one-page PDF showing the lines of text.</summary>
    public static byte[] Pdf(params string[] lines)
    {
        var content = new StringBuilder("BT /F1 12 Tf 50 780 Td 16 TL\n");
        foreach (var line in lines)
            content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
        content.Append("ET");
        var objects = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
            $"<< /Length {content.Length} >>\nstream\n{content}\nendstream",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
        };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        int xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets)
            pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.ASCII.GetBytes(pdf.ToString());
    }
}
