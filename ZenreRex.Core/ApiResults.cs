using ZenreRex.Core.Models.Base;
using System.Collections.Generic;
using System.IO;
using System;
using ZenreRex.Core.Models.Booking;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Personal;
using NormeLin.ApiModel.Calendar;
using NormeLin.ApiModel.Workflow;
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Recording;
using NormeLin.ApiModel.Units;
using NormeLin.ApiModel.Projects;
using ZenreRex.Core.Models.Document;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.Models.Base;

namespace ZenreRex.Core
{


    /// <summary>
    /// Result from APIOperation with integer as return value
    /// </summary>
    public class ApiResultInt : ApiResult
    {

        /// <summary>
        /// The C# compiler prefers this overload for "new ApiResultInt()" over the one whose only
        /// parameter is optional. So the Unknown default below is never applied by a call with no
        /// arguments; the status comes from the base's parameterless constructor.
        /// </summary>
        public ApiResultInt()
        {

        }


        /// <summary>
        /// The default Unknown only takes effect if this overload is chosen explicitly, for example
        /// by a named argument. Plain "new ApiResultInt()" binds to the parameterless constructor
        /// instead.
        /// </summary>
        public ApiResultInt(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Defaults to 0, which is also a valid payload. Read the status to tell success from
        /// failure.
        /// </summary>
        public int Value { get; set; }

    }


    /// <summary>
    /// Result from APIOperation with boolean as return value
    /// </summary>
    public class ApiResultBool : ApiResult
    {

        public ApiResultBool()
        {

        }


        public ApiResultBool(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Defaults to false, so a failed call and a genuine false look the same here. Check the
        /// status first.
        /// </summary>
        public bool Value { get; set; }

    }


    /// <summary>
    /// Result from APIOperation with Branding as return value
    /// </summary>
    public class ApiResultBranding : ApiResult
    {

        public ApiResultBranding()
        {

        }


        public ApiResultBranding(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the ColorSet
        /// </summary>
        public ColorSet ColorSet {get; set;}



        /// <summary>
        /// Gets or sets the Manufacturer
        /// </summary>
        public string Manufacturer { get; set; }


        /// <summary>
        /// Gets or sets the Key
        /// </summary>
        public string Key { get; set; }


        /// <summary>
        /// Gets or sets the AppTitle
        /// </summary>
        public string AppTitle { get; set; }

    }



    /// <summary>
    /// Result from APIOperation with DocumentTypes as return value
    /// </summary>
    public class ApiResultDocumentTypes : ApiResult
    {

        public ApiResultDocumentTypes()
        {

        }


        public ApiResultDocumentTypes(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the DocumentTypes
        /// </summary>
        public IEnumerable<DocumentTypeModel> DocumentTypes { get; set; }

    }



    /// <summary>
    /// Result from APIOperation with Documents as return value
    /// </summary>
    public class ApiResultDocuments : ApiResult
    {

        public ApiResultDocuments()
        {

        }


        public ApiResultDocuments(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the Documents
        /// </summary>
        public IEnumerable<DocumentModel> Documents { get; set; }

    }


    /// <summary>
    /// Result from APIOperation with a document stream as return value
    /// </summary>
    public class ApiResultDocument : ApiResult
    {

        public ApiResultDocument()
        {

        }


        public ApiResultDocument(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }

        /// <summary>
        /// Gets or sets the Document
        /// </summary>
        public Stream Document { get; set; }

    }




    /// <summary>
    /// Result from APIOperation with user profile as return value
    /// </summary>
    public class ApiResultUserProfile : ApiResult
    {

        public ApiResultUserProfile()
        {

        }


        public ApiResultUserProfile(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the user profile data 
        /// </summary>
        public UserProfile UserProfile { get; set; }

    }


    /// <summary>
    /// Result with the allowed functions
    /// </summary>
    public class ApiResultAllowedFunctions : ApiResult
    {

        public ApiResultAllowedFunctions()
        {

        }


        public ApiResultAllowedFunctions(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }

        /// <summary>
        /// Null unless assigned. Null is not the same as an empty array, which means no functions
        /// are allowed.
        /// </summary>
        public string[] AllowedFunctions { get; set; }

    }


    /// <summary>
    /// Terminal absence result
    /// </summary>
    public class ApiResultTerminalAbsenceReasons : ApiResult
    {

        public ApiResultTerminalAbsenceReasons()
        {

        }


        public ApiResultTerminalAbsenceReasons(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        

        /// <summary>
        /// Gets or sets the terminal absence reasons in
        /// </summary>
        public TerminalAbsenceReason[] TerminalAbsenceReasonsIn { get; set; }



        /// <summary>
        /// Gets or sets the terminal absence reasons out
        /// </summary>
        public TerminalAbsenceReason[] TerminalAbsenceReasonsOut { get; set; }

    }



    /// <summary>
    /// result for terminal dialog
    /// </summary>
    public class ApiResultTerminalDialogResponse : ApiResult
    {

        public ApiResultTerminalDialogResponse()
        {

        }


        public ApiResultTerminalDialogResponse(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the terminal dialog 
        /// </summary>
        public TerminalDialog TerminalDialog { get; set; }

    }



    /// <summary>
    /// result for status list
    /// </summary>
    public class ApiResultStatusList : ApiResult
    {

        public ApiResultStatusList()
        {

        }


        public ApiResultStatusList(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the StatusList
        /// </summary>
        public IEnumerable<StatusModel> StatusList { get; set; }

    }


    /// <summary>
    /// Result carrying the organisational unit list. Like the other list results here, UnitList is
    /// null unless assigned.
    /// </summary>
    public class ApiResultUnitList : ApiResult
    {

        public ApiResultUnitList()
        {

        }


        public ApiResultUnitList(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }

        /// <summary>
        /// Gets or sets the UnitList
        /// </summary>
        public IEnumerable<OrgUnitModel> UnitList { get; set; }

    }






    /// <summary>
    /// Result from APIOperation with new employee as return value
    /// </summary>
    public class ApiResultEmployee : ApiResult
    {

        public ApiResultEmployee()
        {

        }


        public ApiResultEmployee(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the Employee
        /// </summary>
        public PresenceModel Employee { get; set; }

    }





    /// <summary>
    /// result for substitutes list
    /// </summary>
    public class ApiResultSubstitutes : ApiResult
    {

        public ApiResultSubstitutes()
        {

        }


        public ApiResultSubstitutes(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the SubstitutesList
        /// </summary>
        public IEnumerable<EmployeeModel> SubstitutesList { get; set; }

    }



    /// <summary>
    /// result substitutions list
    /// </summary>
    public class ApiResultSubstitutions : ApiResult
    {

        public ApiResultSubstitutions()
        {

        }


        public ApiResultSubstitutions(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the SubstitutesList
        /// </summary>
        public IEnumerable<SubstituteModel> SubstitutesList { get; set; }

    }




    /// <summary>
    /// result DayInfo list
    /// </summary>
    public class ApiResultDayInfo : ApiResult
    {

        public ApiResultDayInfo()
        {

        }


        public ApiResultDayInfo(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the TimeRecords
        /// </summary>
        public IEnumerable<TimeRecordingModel> TimeRecords { get; set; }

    }






    /// <summary>
    /// Result from APIOperation with Balances as return value
    /// </summary>
    public class ApiResultBalances : ApiResult
    {

        public ApiResultBalances()
        {
            // Only this constructor starts Values as an empty list; the status constructor leaves
            // it null. Callers that build a result by status code must assign Values or null-check
            // it before enumerating.
            Values = new List<LabeledStringValue>();
        }


        /// <summary>
        /// Values stays null here, unlike the parameterless constructor. A failure result built
        /// this way therefore has no payload rather than an empty one.
        /// </summary>
        public ApiResultBalances(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        public IEnumerable<LabeledStringValue> Values { get; set; }

    }


    /// <summary>
    /// Result from API with Projects as return value
    /// </summary>
    public class ApiResultProject : ApiResult
    {

        public ApiResultProject()
        {
            // Empty by default, so a result created without a status can be enumerated at once.
            // The status constructor below skips this and leaves Values null.
            Values = new List<ProjectModel>();
        }


        public ApiResultProject(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        public IEnumerable<ProjectModel> Values { get; set; }

    }


    /// <summary>
    /// Result from API with CostCenters as return value
    /// </summary>
    public class ApiResultCostCenter : ApiResult
    {

        public ApiResultCostCenter()
        {
            // Empty by default. The status constructor leaves Values null instead.
            Values = new List<CostCenterModel>();
        }


        public ApiResultCostCenter(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        public IEnumerable<CostCenterModel> Values { get; set; }

    }

    /// <summary>
    /// Result from API with CostGen as return value
    /// </summary>
    public class ApiResultCostGen : ApiResult
    {

        public ApiResultCostGen()
        {
            // Empty by default. The status constructor leaves Values null instead.
            Values = new List<CostGenModel>();
        }


        public ApiResultCostGen(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        public IEnumerable<CostGenModel> Values { get; set; }

    }


    /// <summary>
    /// Result from API with Activityes as return value
    /// </summary>
    public class ApiResultActivity : ApiResult
    {


        public ApiResultActivity()
        {
            // Empty by default. The status constructor leaves Values null instead.
            Values = new List<ActivityModel>();
        }


        public ApiResultActivity(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        public IEnumerable<ActivityModel> Values { get; set; }

    }


    /// <summary>
    /// Result from API with list of FavoriteProject as return value
    /// </summary>
    public class ApiResultFavoriteProjects : ApiResult
    {


        public ApiResultFavoriteProjects()
        {
            // Empty by default. The status constructor leaves Values null instead.
            Values = new List<FavoriteProjectModel>();
        }


        public ApiResultFavoriteProjects(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        public IEnumerable<FavoriteProjectModel> Values { get; set; }

    }

    /// <summary>
    /// Result from API with a FavoriteProject as return value
    /// </summary>
    public class ApiResultFavoriteProject : ApiResult
    {

        public ApiResultFavoriteProject()
        {
            // A fresh, blank model rather than null. Callers cannot tell "no favorite returned"
            // from Value alone and should check the status.
            Value = new FavoriteProjectModel();
        }

        /// <summary>
        /// Value stays null on this path, unlike the parameterless constructor.
        /// </summary>
        public ApiResultFavoriteProject(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        public FavoriteProjectModel Value { get; set; }

    }





    /// <summary>
    /// Result from HumanAPI Calendar as return value
    /// </summary>
    public class ApiResultCalenderSchoolHolidays : ApiResult
    {

        public ApiResultCalenderSchoolHolidays()
        {

        }


        public ApiResultCalenderSchoolHolidays(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the SchoolHolidays
        /// </summary>
        public IEnumerable<IEnumerable<HolidayModel>> SchoolHolidays { get; set; }

    }

    /// <summary>
    /// Result from HumanAPI Calendar as return value
    /// </summary>
    public class ApiResultCalenderList : ApiResult
    {

        public ApiResultCalenderList()
        {

        }


        public ApiResultCalenderList(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the Calendar
        /// </summary>
        public IEnumerable<CalendarDayModel> Calendar { get; set; }

    }


    /// <summary>
    /// Result from HumanAPI Calendar as return value
    /// </summary>
    public class ApiResultCalender : ApiResult
    {

        public ApiResultCalender()
        {

        }


        public ApiResultCalender(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the Calendar
        /// </summary>
        public IDictionary<DateTime, CalendarModel> Calendar { get; set; }

    }




    /// <summary>
    /// Result from HumanAPI AbsenceList as return value
    /// </summary>
    public class ApiResultAbsenceList : ApiResult
    {

        public ApiResultAbsenceList()
        {

        }


        public ApiResultAbsenceList(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the AbsenceList
        /// </summary>
        public IEnumerable<AbsenceReasonModel> AbsenceList { get; set; }

    }




    /// <summary>
    /// result template list
    /// </summary>
    public class ApiResultWorkFlowTemplates : ApiResult
    {

        public ApiResultWorkFlowTemplates()
        {

        }


        public ApiResultWorkFlowTemplates(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets the WorkFlowList
        /// </summary>
        public IEnumerable<WFTemplateModel> WorkFlowList { get; set; }

    }



    /// <summary>
    /// result task list
    /// </summary>
    public class ApiResultWorkFlowTasks : ApiResult
    {

        public ApiResultWorkFlowTasks()
        {

        }


        public ApiResultWorkFlowTasks(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets the WorkFlowTasks
        /// </summary>
        public IEnumerable<TaskModel> WorkFlowTasks { get; set; }

    }


    /// <summary>
    /// result item list
    /// </summary>
    public class ApiResultWorkFlowItems : ApiResult
    {

        public ApiResultWorkFlowItems()
        {

        }


        public ApiResultWorkFlowItems(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the WorkFlowItems
        /// </summary>
        public IEnumerable<WFItemModel> WorkFlowItems { get; set; }

    }



    /// <summary>
    /// Result from ApplicationAPI as return value
    /// </summary>
    public class ApiResultApplication : ApiResult
    {

        public ApiResultApplication()
        {

        }


        public ApiResultApplication(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the application
        /// </summary>
        public ApplicationModel Application { get; set; }

    }


    /// <summary>
    /// Result from ResponsibilityAPI as return value
    /// </summary>
    public class ApiResultResponsibility : ApiResult
    {

        public ApiResultResponsibility()
        {

        }


        public ApiResultResponsibility(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the roles
        /// </summary>
        public IEnumerable<RoleModel> Responsibility { get; set; }

    }



    /// <summary>
    /// Result from APIOperation with PlanInfo as return value
    /// </summary>
    public class ApiResultPlanInfo : ApiResult
    {

        public ApiResultPlanInfo()
        {

        }


        public ApiResultPlanInfo(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the Planinformation
        /// </summary>
        public IEnumerable<NormeLin.ApiModel.Recording.PlanInfoModel> PlanInfo { get; set; }

    }

    /// <summary>
    /// Result from APIOperation with contacts as return value
    /// </summary>
    public class ApiResultContacts : ApiResult
    {
        public ApiResultContacts()
        {

        }


        public ApiResultContacts(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the Contacts
        /// </summary>
        public IEnumerable<Models.Presence.ContactModel> Contacts { get; set; }

    }



    /// <summary>
    /// Result from APIOperation with absence recordings as return value
    /// </summary>
    public class ApiResultAbsenceRecordings : ApiResult
    {

        public ApiResultAbsenceRecordings()
        {

        }


        public ApiResultAbsenceRecordings(ApiStatusCode statusCode = ApiStatusCode.Unknown) : base(statusCode)
        {

        }


        /// <summary>
        /// Gets or sets the AbsenceRecordings
        /// </summary>
        public IEnumerable<AbsenceRecordingModel> AbsenceRecordings { get; set; }

    }



}
