/*
 * Declares the client's server calls in three layers. IApiV1 holds the first version's calls,
 * IApiV2 adds the second's, and IApi adds server selection, the offline-cache switch and
 * everything else. Page models resolve the one IApi from FreshIOC.Container and await its tasks.
 * Each task returns a result object whose StatusCode they compare with ApiStatusCode before
 * reading its payload. Several posting calls take a forceOnline flag, which the booking page sets
 * to true when it resends a booking kept on the device.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Recording;
using NormeLin.ApiModel.Workflow;
using NormeLin.Net.Application.Contract.Enums;
using NormeLin.Net.Common.Contract.Enums;
using ZenreRex.Core.Models.Authentication;

namespace ZenreRex.Core
{
    /// <summary>
    /// The calls of the first API version.
    /// </summary>
    public interface IApiV1
    {
        /// <summary>Logs the user in; sets SimpleStorage.IsLoggedIn and CurrentUser.</summary>
        Task<ApiResult> Login(UserModel user, bool useOffline = false);
        /// <summary>Loads the user's rights into SimpleStorage.Access.</summary>
        Task<ApiResult> GetAccess(bool useOffline = false, bool forceOnline = false);
        /// <summary>The status of the employees of a unit ("AK" for all).</summary>
        Task<ApiResultStatusList> GetStatusList(string unitKey, int employeeID = 0, bool onlyFavorites = false);
        Task<ApiResult> PostProjectRecord(ProjectRecordingModel model, bool forceOnline = false);
        /// <summary>
        /// absenceReasonID is nullable, so a template can be requested without any reason.
        /// </summary>
        Task<ApiResultWorkFlowTemplates> GetWorkFlowTemplates(AntragTyp type, int employeeID, int? absenceReasonID);
    }

    /// <summary>
    /// The calls the second API version adds.
    /// </summary>
    public interface IApiV2 : IApiV1
    {
        /// <summary>Posts an application; the value is the new workflow's ID.</summary>
        Task<ApiResultInt> PostApplication(ApplicationCreateModel model, bool forceOnline = false);
        /// <summary>
        /// eintragstypen defaults to null, so callers may omit the entry-type list.
        /// </summary>
        Task<ApiResultCalender> GetCalender(int employeeID, DateTime from, DateTime until, List<EintragsTyp> eintragstypen = null);
        /// <summary>
        /// Has the same parameters as GetCalender but a different result type,
        /// ApiResultCalenderList.
        /// </summary>
        Task<ApiResultCalenderList> GetCalenderList(int employeeID, DateTime from, DateTime until, List<EintragsTyp> eintragstypen = null);
    }

    /// <summary>
    /// Every call of the client.
    /// </summary>
    public interface IApi : IApiV2
    {
        /// <summary>While on, answers are kept in the offline cache.</summary>
        bool UseOfflineCache { get; set; }
        /// <summary>
        /// SetServer, Logout and EditServer return nothing, so callers get no status from them.
        /// </summary>
        void SetServer(ServerModel server);
        void Logout();
        void EditServer();

        Task<ApiResult> SetNewPassword(string oldPassword, string newPassword);
        Task<ApiResult> ChangePassword(string oldPassword, string newPassword);

        /// <summary>
        /// Function.AddContact treats a null Employee in this result as failure, the same as a
        /// non-Ok status.
        /// </summary>
        Task<ApiResultEmployee> GetEmployee(int employeeID);
        /// <summary>
        /// Returns raw bytes with no result wrapper, so there is no StatusCode to check.
        /// </summary>
        Task<byte[]> GetUserImage(int employeeID, DateTime pictureTimestamp);
        Task<ApiResultSubstitutes> GetSubstitutes(int employeeID);
        Task<ApiResultSubstitutions> GetSubstitutions(int employeeID);
        Task<ApiResultContacts> GetContacts(int employeeID, FeldKontakt feldID);
        Task<ApiResult> AddFavorite(int employeeID);
        Task<ApiResult> RemoveFavorite(int employeeID);
        Task<ApiResultUnitList> GetUnitList(string functionKey);

        Task<ApiResultBalances> GetBalancesVacancy(int employeeID);
        Task<ApiResultBalances> GetBalancesTerminal(int employeeID);
        /// <summary>
        /// The booking page calls these only when SimpleStorage holds no reasons for that
        /// direction. It keeps the empty stored array if the returned property is null.
        /// </summary>
        Task<ApiResultTerminalAbsenceReasons> GetTerminalAbsenceReasonsIn();
        Task<ApiResultTerminalAbsenceReasons> GetTerminalAbsenceReasonsOut();
        /// <summary>
        /// BookingPageModel reads TimeRecords from this result only when StatusCode is Ok.
        /// </summary>
        Task<ApiResultDayInfo> GetLastBookings(int employeeID);
        /// <summary>The bookings of the day.</summary>
        Task<ApiResultDayInfo> GetDayBookings(int employeeID, DateTime date);
        /// <summary>Books coming or going; forceOnline sends it while in offline mode.</summary>
        Task<ApiResult> PostTimeRecord(TimeRecordingModel model, bool forceOnline = false);
        /// <summary>Turns a booking's coming into going or back.</summary>
        Task<ApiResult> ToggleTimeRecord(int timeRecordID);

        Task<ApiResultBool> GetKtrInHierarchie();
        Task<ApiResultFavoriteProjects> GetFavoriteProjects();
        Task<ApiResultProject> GetProjects(int employeeID, DateTime date);
        Task<ApiResultCostCenter> GetCostCenters(int employeeID, int projectID, DateTime date);
        Task<ApiResultCostGen> GetCostGens(int employeeID, int costcenterID, DateTime date);
        Task<ApiResultActivity> GetActivitys(int employeeID, int costCenterID, int costGenID, DateTime date);

        Task<ApiResultAbsenceList> GetAbsenceList(int employeeID, DateTime date);
        Task<ApiResultAbsenceRecordings> GetAbsenceRecords(int employeeID, DateTime from, DateTime until);
        /// <summary>
        /// Storno, Reisezeit and NachtragArbeitzeit take the same ApplicationCreateModel and return
        /// ApiResultInt, as PostApplication does.
        /// </summary>
        Task<ApiResultInt> PostStorno(ApplicationCreateModel model, bool forceOnline = false);
        Task<ApiResultInt> PostReisezeit(ApplicationCreateModel model, bool forceOnline = false);
        Task<ApiResultInt> PostNachtragArbeitzeit(ApplicationCreateModel model, bool forceOnline = false);
        Task<ApiResultPlanInfo> GetPlanInfo(int employeeID, DateTime date);
        /// <summary>
        /// The result's Calendar is a dictionary from day to a model whose Calendar list holds
        /// entries with Text. CalendarPlanPageModel requests the first through the last day of one
        /// month.
        /// </summary>
        Task<ApiResultCalender> GetPlanCalender(int employeeID, DateTime from, DateTime until);

        Task<ApiResultWorkFlowTasks> GetCurrentOpenTasks();
        Task<ApiResultWorkFlowItems> GetExecutableTasks(int workflowID);
        Task<ApiResultWorkFlowItems> GetTasksOfWorkflow(int workflowID);
        Task<ApiResultApplication> GetApplication(int applicationID);
        Task<ApiResult> DeleteApplication(int id);
        Task<ApiResult> PostExcuteCommand(int workflowID, int taskID, TaskExecuteModel taskData);
        Task<ApiResultResponsibility> GetResponsibility(int employeeID);

        Task<ApiResultDocumentTypes> GetDocumentTypes();
        Task<ApiResultDocuments> GetDocuments(int employeeID, DateTime from, DateTime until, int? documentType);
        /// <summary>
        /// Documents are identified by a string ID here and in the favourite calls, unlike the int
        /// IDs elsewhere.
        /// </summary>
        Task<ApiResultDocument> GetDocument(string documentID);
        /// <summary>
        /// Returns void rather than a Task, so the caller can neither await it nor see its result.
        /// </summary>
        void PostListedDocuments(IEnumerable<string> listedDocuments);
        Task<ApiResult> AddFavoriteDocument(string itemID);
        Task<ApiResult> RemoveFavoriteDocument(string itemID);
        Task<ApiResultDocument> GetDataSecurity();
    }
}
