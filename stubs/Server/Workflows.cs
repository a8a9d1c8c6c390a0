// Part of the server stand-in: applications and the workflows they turn into. Each template step
// becomes a workflow item that one person executes; the next step opens when one is done.
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Workflow;
using NormeLin.Net.Workflow.Contract.Enums;

namespace Server;

public class Step
{
    public int ID { get; set; }
    public string Kind { get; set; } = "";
    public int ExecutorID { get; set; }
    public DateTime? DoneAt { get; set; }
    public int? DoneBy { get; set; }
    public string Remark { get; set; } = "";
}

public class Application
{
    public int ID { get; set; }
    public int WorkflowID { get; set; }
    public int Type { get; set; }
    public int ApplicantID { get; set; }
    public int CreatedBy { get; set; }
    public DateTime Created { get; set; }
    public DateTime From { get; set; }
    public DateTime Until { get; set; }
    public int ReasonID { get; set; }
    public int HalberTag { get; set; }
    public string Text { get; set; } = "";
    public string Status { get; set; } = "offen";
    public DateTime? DecisionAt { get; set; }
    public string RemarkApprover { get; set; } = "";
    public string Substitutes { get; set; } = "";
    public string SickNote { get; set; } = "";
    public List<Step> Steps { get; set; } = new();
    /// <summary>For a cancellation: the applications it cancels.</summary>
    public List<int> Cancels { get; set; } = new();
    /// <summary>The app's identity of the application; a second one with it is refused.</summary>
    public Guid SyncID { get; set; }

    public bool Open => Status == "offen";
    public Step? Current => Open ? Steps.FirstOrDefault(s => s.DoneAt == null) : null;
}

public static class Workflows
{
    public const int Absence = 12, Storno = 16, Nachtrag = 31, Reisezeit = 70;

    static ItemType TypeOf(string kind) => kind switch
    {
        "Vertreter" => ItemType.ApplicationSubstitute,
        "Krankmeldung" => ItemType.NotificationOfIllness,
        _ => ItemType.ApplicationLeavePerson
    };

    public static Application Create(Store store, Template template, ApplicationCreateModel model, int type, int createdBy)
    {
        var applicant = store.Employee(model.EmployeeID)!;
        var app = new Application
        {
            ID = store.NextId(), WorkflowID = store.NextId(), Type = type, ApplicantID = model.EmployeeID, CreatedBy = createdBy, Created = DateTime.Now,
            From = model.DatumVon, Until = model.DatumBis < model.DatumVon ? model.DatumVon : model.DatumBis, ReasonID = model.AbsenceID, HalberTag = model.HalberTag, Text = model.Text ?? ""
        };
        foreach (var kind in template.Steps)
            app.Steps.Add(new Step { ID = store.NextId(), Kind = kind, ExecutorID = kind == "Genehmigung" ? applicant.Manager : applicant.ID });
        return app;
    }

    public static string Title(Store store, Application app)
    {
        var reason = store.Data.AbsenceReasons.FirstOrDefault(r => r.ID == app.ReasonID)?.Title;
        return app.Type switch
        {
            Storno => "Stornierung " + reason,
            Reisezeit => "Reisezeit",
            Nachtrag => "Nachtrag Arbeitszeit",
            _ => "Antrag " + reason
        };
    }

    public static WFItemModel Item(Store store, Application app, Step step, int userEmployee)
    {
        var current = app.Current;
        var item = new WFItemModel
        {
            ID = step.ID, WorkflowID = app.WorkflowID, Typ = TypeOf(step.Kind),
            Title = $"{step.Kind}: {store.Employee(step.ExecutorID)?.Name}",
            IsExecutable = step == current && step.ExecutorID == userEmployee,
            IsCurrentlyBlocking = step == current,
            ExecutionLastAt = step.DoneAt, ExecutionLastBy = step.DoneBy,
            StatusText = step.DoneAt != null ? "erledigt" : step == current ? "offen" : app.Status,
            InternerStatus = step.DoneAt != null ? WorkflowStatus.Erledigt : step == current ? WorkflowStatus.Offen : WorkflowStatus.Wartend
        };
        if (step.Kind == "Genehmigung")
        {
            item.UserData = new[] { new WFItemDataModel { Key = "Bemerkung", Label = "Bemerkung", Value = step.Remark } };
            item.Commands = new[]
            {
                new WFCommandModel { Key = "genehmigen", Label = "Genehmigen", Color = "#27AE60" },
                new WFCommandModel { Key = "ablehnen", Label = "Ablehnen", Color = "#C0392B" }
            };
        }
        else
            item.Commands = new[] { new WFCommandModel { Key = "senden", Label = "Senden", Color = "#0067B1" } };
        return item;
    }

    /// <summary>Executes the current step; the last done step decides the application.</summary>
    public static string? Execute(Store store, Application app, Step step, int userEmployee, TaskExecuteModel data)
    {
        if (step != app.Current || step.ExecutorID != userEmployee)
            return "Dieser Schritt kann nicht ausgeführt werden.";
        var value = data.TaskUserData?.FirstOrDefault()?.Value ?? "";
        switch (step.Kind)
        {
            case "Vertreter":
                app.Substitutes = value;
                break;
            case "Krankmeldung":
                if (string.IsNullOrEmpty(value))
                    return "Keine Krankmeldung vorhanden.";
                app.SickNote = value;
                break;
            default:
                step.Remark = value;
                if (data.CommandKey == "ablehnen")
                {
                    app.Status = "abgelehnt";
                    app.RemarkApprover = value;
                    app.DecisionAt = DateTime.Now;
                }
                else if (data.CommandKey != "genehmigen")
                    return "Unbekannter Befehl.";
                break;
        }
        step.DoneAt = DateTime.Now;
        step.DoneBy = userEmployee;
        if (app.Open && app.Current == null)
        {
            app.Status = "genehmigt";
            app.RemarkApprover = step.Remark;
            app.DecisionAt = DateTime.Now;
            Apply(store, app);
        }
        return null;
    }

    /// <summary>What an approved application changes.</summary>
    static void Apply(Store store, Application app)
    {
        if (app.Type == Storno)
            foreach (var cancelled in store.Applications.Where(a => app.Cancels.Contains(a.ID)))
                cancelled.Status = "storniert";
        if (app.Type == Nachtrag || app.Type == Reisezeit)
        {
            // The times of the day become bookings (a journey with the business-trip reason).
            store.Bookings.Add(new Booking { ID = store.NextId(), EmployeeID = app.ApplicantID, KG = "K", DateAndTime = app.From, ReasonID = app.Type == Reisezeit ? app.ReasonID : 0 });
            store.Bookings.Add(new Booking { ID = store.NextId(), EmployeeID = app.ApplicantID, KG = "G", DateAndTime = app.Until, ReasonID = app.Type == Reisezeit ? app.ReasonID : 0 });
        }
    }

    public static ApplicationModel Model(Store store, Application app) => new ApplicationModel
    {
        ID = app.ID, WorkflowID = app.WorkflowID, Typ = app.Type, CreationEmployeeID = app.CreatedBy, ApplicantID = app.ApplicantID,
        ApproverID = store.Employee(app.ApplicantID)?.Manager ?? 0, IsDeletable = app.Open, IsWorkable = app.Open,
        DecisionAt = app.DecisionAt, RemarkApplicant = app.Text, RemarkApprover = app.RemarkApprover, FullStatusText = app.Status,
        FullTitle = Title(store, app), AntragsReason = store.Data.AbsenceReasons.FirstOrDefault(r => r.ID == app.ReasonID)?.Title ?? Title(store, app),
        CreationDate = app.Created, WirkungszeitraumStart = app.From, WirkungszeitraumEnd = app.Until
    };
}
