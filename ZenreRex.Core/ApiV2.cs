/*
 * Implements version 2 of the API client as thin route wrappers over BaseApi.CallApi. Nearly every
 * read goes through Call, which builds the result type, copies status, message and raw content,
 * and lets a per-call delegate deserialize the body into a typed field; changes go through Send,
 * which reads the server's UIMessage list. Login stores the token and profile in SimpleStorage,
 * which other calls later read for the user name, access list and terminal reasons. ApiV3 to ApiV6
 * inherit all of this, and V3 adds only the plan calendar.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Calendar;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Personal;
using NormeLin.ApiModel.Projects;
using NormeLin.ApiModel.Recording;
using NormeLin.ApiModel.Units;
using NormeLin.ApiModel.Workflow;
using NormeLin.Net.Application.Contract.Enums;
using NormeLin.Net.Common.Contract.Enums;
using ZenreRex.Core.Models.Authentication;
using ZenreRex.Core.Models.Booking;
using ZenreRex.Core.Models.Document;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.SQL;

namespace ZenreRex.Core
{
    /// <summary>
    /// The client of API version 2: every call over HTTP. Where a version lacks a call,
    /// ApiNotSupported answers.
    /// </summary>
    public class ApiV2 : ApiNotSupported, IApi
    {
        /// <summary>
        /// Only the day goes into queries; the time of day is dropped, so any moment on one day
        /// gives the same string and the same offline cache key.
        /// </summary>
        static string Day(DateTime date) => date.ToString("yyyy-MM-dd");

        /// <summary>Calls the route and fills the result from the answer where it is Ok.</summary>
        protected async Task<T> Call<T>(string route, HttpMethod method, string param, object body, bool cacheable, Action<T, string> fill = null) where T : ApiResult, new()
        {
            // Always authorized and always with the version header; cacheable decides whether the
            // offline cache may answer or store this route.
            var answer = await CallApi(route, method, param, body, true, cacheable, false, null);
            // Content is copied for every status, so callers can still inspect the raw body when
            // fill is not run.
            var result = new T { StatusCode = answer.StatusCode, Message = answer.Message, Content = answer.Content };
            // fill runs only on Ok; a failed call keeps the server's messages, and the typed field
            // stays at its default.
            if (result.StatusCode == ApiStatusCode.Ok && fill != null)
            {
                try
                {
                    fill(result, answer.Content);
                }
                catch (Exception)
                {
                    // A body that cannot be read as the expected type turns Ok into DataFailure,
                    // so callers see a status instead of an exception.
                    result.StatusCode = ApiStatusCode.DataFailure;
                }
            }
            return result;
        }

        /// <summary>Sends a change; the answer holds the server's messages.</summary>
        Task<ApiResult> Send(string route, HttpMethod method, object body = null, string param = "") => Call<ApiResult>(route, method, param, body, false, (r, c) => r.Message = deserialize<List<UIMessage>>(c));

        #region Login, access, passwords

        /// <summary>
        /// Offline, login succeeds only against the stored credentials; online, the token and the
        /// profile both come from one answer, and the profile is stored together with the typed
        /// credentials for that later offline comparison.
        /// </summary>
        public async Task<ApiResult> Login(UserModel user, bool useOffline = false)
        {
            var stored = SimpleStorage.CurrentUser;
            if (useOffline)
            {
                // Without the server the stored session counts, for the user it belongs to.
                bool known = stored.HasCredentials() && stored.ApiUser == user.ApiUser && stored.ApiPass == user.ApiPass;
                // IsLoggedIn follows the outcome either way, so a failed offline check also ends
                // the logged-in state.
                SimpleStorage.IsLoggedIn = known;
                return new ApiResult(known ? ApiStatusCode.Ok : ApiStatusCode.Offline);
            }
            // Sent without a token and without the version header, and never written to the
            // offline cache.
            var result = await CallApi("login", HttpMethod.Post, "", new { user.ApiUser, user.ApiPass }, false, false, false, null);
            if (result.StatusCode == ApiStatusCode.Ok)
            {
                try
                {
                    // The token is read from the same JSON that is then read as the profile; a
                    // missing Token field leaves _token null instead of throwing.
                    _token = (string)JObject.Parse(result.Content)["Token"];
                    var profile = deserialize<UserModel>(result.Content);
                    // Copied in so the stored profile holds the very credentials the offline
                    // branch compares against.
                    profile.ApiUser = user.ApiUser;
                    profile.ApiPass = user.ApiPass;
                    SimpleStorage.CurrentUser = profile;
                    SimpleStorage.IsLoggedIn = true;
                    return result;
                }
                catch (Exception)
                {
                    // A body that is not the expected JSON is reported as DataFailure and, below,
                    // also ends the logged-in state.
                    result.StatusCode = ApiStatusCode.DataFailure;
                }
            }
            // A timeout leaves the logged-in state as it was, so a session survives a server that
            // is briefly unreachable; every other failure logs out.
            if (result.StatusCode != ApiStatusCode.TimeOut)
                SimpleStorage.IsLoggedIn = false;
            return result;
        }

        /// <summary>
        /// The access list is written to SimpleStorage, not to the result; offline it comes from
        /// the offline cache if an earlier online call stored it.
        /// </summary>
        public Task<ApiResult> GetAccess(bool useOffline = false, bool forceOnline = false)
        {
            return Call<ApiResult>("access", HttpMethod.Get, "", null, true, (r, c) => SimpleStorage.Access = deserialize<List<AccessModel>>(c));
        }

        public Task<ApiResult> SetNewPassword(string oldPassword, string newPassword) => PostPassword("password/new", oldPassword, newPassword);

        public Task<ApiResult> ChangePassword(string oldPassword, string newPassword) => PostPassword("password/change", oldPassword, newPassword);

        /// <summary>
        /// Both password routes share this body; the user is SimpleStorage.User, otherwise the
        /// logged-in ApiUser, escaped so characters such as &amp; or spaces stay inside the query
        /// value.
        /// </summary>
        Task<ApiResult> PostPassword(string route, string oldPassword, string newPassword)
        {
            var user = SimpleStorage.User ?? SimpleStorage.CurrentUser.ApiUser;
            return Send(route, HttpMethod.Post, new NewPasswordModel { OldPassword = oldPassword, NewPassword = newPassword }, "?user=" + Uri.EscapeDataString(user ?? ""));
        }

        public void Logout()
        {
            // Clearing the static token affects every API instance, because BaseApi shares it.
            _token = null;
            SimpleStorage.IsLoggedIn = false;
            SimpleStorage.Logout();
        }

        /// <summary>A new server needs a new login.</summary>
        public void EditServer()
        {
            Logout();
        }

        #endregion

        #region Employees, presence

        public Task<ApiResultStatusList> GetStatusList(string unitKey, int employeeID = 0, bool onlyFavorites = false)
        {
            // unitKey is escaped and null becomes an empty value; bools appear as "True" or
            // "False", e.g. "?unit=A&employee=0&favorites=False" with the defaults.
            return Call<ApiResultStatusList>("status", HttpMethod.Get, $"?unit={Uri.EscapeDataString(unitKey ?? "")}&employee={employeeID}&favorites={onlyFavorites}", null, true,
                (r, c) => r.StatusList = deserialize<List<StatusModel>>(c));
        }

        public Task<ApiResultEmployee> GetEmployee(int employeeID)
        {
            return Call<ApiResultEmployee>($"employees/{employeeID}", HttpMethod.Get, "", null, true, (r, c) => r.Employee = deserialize<PresenceModel>(c));
        }

        public Task<byte[]> GetUserImage(int employeeID, DateTime pictureTimestamp)
        {
            // The picture timestamp goes into the query, so the image cache key changes whenever
            // the picture does; a cached image is preferred and a new one is stored.
            return GetImage("employees/{param}/image", employeeID.ToString(), "?t=" + pictureTimestamp.Ticks, true, true, SimpleStorage.API_TIMEOUT);
        }

        public Task<ApiResultSubstitutes> GetSubstitutes(int employeeID)
        {
            return Call<ApiResultSubstitutes>($"employees/{employeeID}/substitutes", HttpMethod.Get, "", null, true, (r, c) => r.SubstitutesList = deserialize<List<EmployeeModel>>(c));
        }

        public new Task<ApiResultSubstitutions> GetSubstitutions(int employeeID)
        {
            return Call<ApiResultSubstitutions>($"employees/{employeeID}/substitutions", HttpMethod.Get, "", null, true, (r, c) => r.SubstitutesList = deserialize<List<SubstituteModel>>(c));
        }

        public new Task<ApiResultContacts> GetContacts(int employeeID, FeldKontakt feldID)
        {
            // feldID is an enum, so the query carries its member name, not its number.
            return Call<ApiResultContacts>($"employees/{employeeID}/contacts", HttpMethod.Get, "?field=" + feldID, null, true, (r, c) => r.Contacts = deserialize<List<Models.Presence.ContactModel>>(c));
        }

        /// <summary>
        /// Favorites are set with PUT and removed with DELETE on the same route; both return the
        /// server's messages.
        /// </summary>
        public Task<ApiResult> AddFavorite(int employeeID) => Send($"favorites/{employeeID}", HttpMethod.Put);

        public Task<ApiResult> RemoveFavorite(int employeeID) => Send($"favorites/{employeeID}", HttpMethod.Delete);

        public Task<ApiResultUnitList> GetUnitList(string functionKey)
        {
            // Cacheable, so offline the last stored list for the same function key answers.
            return Call<ApiResultUnitList>("units", HttpMethod.Get, "?function=" + functionKey, null, true, (r, c) => r.UnitList = deserialize<List<OrgUnitModel>>(c));
        }

        #endregion

        #region Bookings, balances

        public Task<ApiResultBalances> GetBalancesVacancy(int employeeID)
        {
            return Call<ApiResultBalances>($"balances/{employeeID}/vacancy", HttpMethod.Get, "", null, true, (r, c) => r.Values = deserialize<List<LabeledStringValue>>(c));
        }

        public Task<ApiResultBalances> GetBalancesTerminal(int employeeID)
        {
            return Call<ApiResultBalances>($"balances/{employeeID}/terminal", HttpMethod.Get, "", null, true, (r, c) => r.Values = deserialize<List<LabeledStringValue>>(c));
        }

        public Task<ApiResultTerminalAbsenceReasons> GetTerminalAbsenceReasonsIn()
        {
            // The reasons are stored in SimpleStorage as well as on the result, so later readers
            // of the storage see the same array as this caller.
            return Call<ApiResultTerminalAbsenceReasons>("terminal/reasons/in", HttpMethod.Get, "", null, true,
                (r, c) => SimpleStorage.TerminalAbsenceReasonsIn = r.TerminalAbsenceReasonsIn = deserialize<TerminalAbsenceReason[]>(c));
        }

        public Task<ApiResultTerminalAbsenceReasons> GetTerminalAbsenceReasonsOut()
        {
            return Call<ApiResultTerminalAbsenceReasons>("terminal/reasons/out", HttpMethod.Get, "", null, true,
                (r, c) => SimpleStorage.TerminalAbsenceReasonsOut = r.TerminalAbsenceReasonsOut = deserialize<TerminalAbsenceReason[]>(c));
        }

        public Task<ApiResultDayInfo> GetLastBookings(int employeeID)
        {
            return Call<ApiResultDayInfo>($"bookings/{employeeID}/last", HttpMethod.Get, "", null, true, (r, c) => r.TimeRecords = deserialize<List<TimeRecordingModel>>(c));
        }

        public Task<ApiResultDayInfo> GetDayBookings(int employeeID, DateTime date)
        {
            return Call<ApiResultDayInfo>($"bookings/{employeeID}", HttpMethod.Get, "?date=" + Day(date), null, true, (r, c) => r.TimeRecords = deserialize<List<TimeRecordingModel>>(c));
        }

        public Task<ApiResult> PostTimeRecord(TimeRecordingModel model, bool forceOnline = false)
        {
            // Offline, unless forceOnline is set, nothing is sent and Offline comes back at once;
            // forceOnline sends even while IsOffline holds.
            return forceOnline || !IsOffline ? Send("bookings", HttpMethod.Post, model) : Task.FromResult(new ApiResult(ApiStatusCode.Offline));
        }

        /// <summary>
        /// No body is sent; the record's id in the route is all the server gets.
        /// </summary>
        public Task<ApiResult> ToggleTimeRecord(int timeRecordID) => Send($"bookings/{timeRecordID}/toggle", HttpMethod.Put);

        #endregion

        #region Projects

        public Task<ApiResult> PostProjectRecord(ProjectRecordingModel model, bool forceOnline = false)
        {
            return forceOnline || !IsOffline ? Send("projects/records", HttpMethod.Post, model) : Task.FromResult(new ApiResult(ApiStatusCode.Offline));
        }

        public new Task<ApiResultBool> GetKtrInHierarchie()
        {
            // The body is a bare JSON boolean, read into Value.
            return Call<ApiResultBool>("projects/ktrinhierarchie", HttpMethod.Get, "", null, true, (r, c) => r.Value = deserialize<bool>(c));
        }

        public Task<ApiResultFavoriteProjects> GetFavoriteProjects()
        {
            return Call<ApiResultFavoriteProjects>("projects/favorites", HttpMethod.Get, "", null, true, (r, c) => r.Values = deserialize<List<FavoriteProjectModel>>(c));
        }

        public Task<ApiResultProject> GetProjects(int employeeID, DateTime date)
        {
            // Projects depend on employee and day; each combination is its own offline cache entry
            // because the query is part of the key.
            return Call<ApiResultProject>("projects", HttpMethod.Get, $"?employee={employeeID}&date={Day(date)}", null, true, (r, c) => r.Values = deserialize<List<ProjectModel>>(c));
        }

        public Task<ApiResultCostCenter> GetCostCenters(int employeeID, int projectID, DateTime date)
        {
            return Call<ApiResultCostCenter>($"projects/{projectID}/costcenters", HttpMethod.Get, $"?employee={employeeID}&date={Day(date)}", null, true,
                (r, c) => r.Values = deserialize<List<CostCenterModel>>(c));
        }

        public new Task<ApiResultCostGen> GetCostGens(int employeeID, int costcenterID, DateTime date)
        {
            return Call<ApiResultCostGen>($"costcenters/{costcenterID}/costgens", HttpMethod.Get, $"?employee={employeeID}&date={Day(date)}", null, true,
                (r, c) => r.Values = deserialize<List<CostGenModel>>(c));
        }

        public Task<ApiResultActivity> GetActivitys(int employeeID, int costCenterID, int costGenID, DateTime date)
        {
            // Activities need the whole chain chosen before, e.g.
            // "?employee=7&costcenter=3&costgen=9&date=" followed by the day.
            return Call<ApiResultActivity>("activities", HttpMethod.Get, $"?employee={employeeID}&costcenter={costCenterID}&costgen={costGenID}&date={Day(date)}", null, true,
                (r, c) => r.Values = deserialize<List<ActivityModel>>(c));
        }

        #endregion

        #region Calendar, applications

        public new Task<ApiResultCalender> GetCalender(int employeeID, DateTime from, DateTime until, List<EintragsTyp> eintragstypen = null)
        {
            // Read as a map from day to CalendarModel, whereas GetCalenderList reads the same
            // query from calendar/list as a list of days.
            return Call<ApiResultCalender>("calendar", HttpMethod.Get, CalendarQuery(employeeID, from, until, eintragstypen), null, true,
                (r, c) => r.Calendar = deserialize<Dictionary<DateTime, CalendarModel>>(c));
        }

        public Task<ApiResultCalenderList> GetCalenderList(int employeeID, DateTime from, DateTime until, List<EintragsTyp> eintragstypen = null)
        {
            return Call<ApiResultCalenderList>("calendar/list", HttpMethod.Get, CalendarQuery(employeeID, from, until, eintragstypen), null, true,
                (r, c) => r.Calendar = deserialize<List<CalendarDayModel>>(c));
        }

        protected static string CalendarQuery(int employeeID, DateTime from, DateTime until, IEnumerable<EintragsTyp> types)
        {
            // Types are joined by enum name with commas; null or an empty list gives an empty
            // value, so the query ends in "&types=".
            return $"?employee={employeeID}&from={Day(from)}&until={Day(until)}&types={string.Join(",", types ?? Enumerable.Empty<EintragsTyp>())}";
        }

        public Task<ApiResultAbsenceList> GetAbsenceList(int employeeID, DateTime date)
        {
            return Call<ApiResultAbsenceList>("absences/reasons", HttpMethod.Get, $"?employee={employeeID}&date={Day(date)}", null, true,
                (r, c) => r.AbsenceList = deserialize<List<AbsenceReasonModel>>(c));
        }

        public new Task<ApiResultAbsenceRecordings> GetAbsenceRecords(int employeeID, DateTime from, DateTime until)
        {
            return Call<ApiResultAbsenceRecordings>("absences/records", HttpMethod.Get, $"?employee={employeeID}&from={Day(from)}&until={Day(until)}", null, true,
                (r, c) => r.AbsenceRecordings = deserialize<List<AbsenceRecordingModel>>(c));
        }

        public new Task<ApiResultPlanInfo> GetPlanInfo(int employeeID, DateTime date)
        {
            return Call<ApiResultPlanInfo>("plan/info", HttpMethod.Get, $"?employee={employeeID}&date={Day(date)}", null, true,
                (r, c) => r.PlanInfo = deserialize<List<NormeLin.ApiModel.Recording.PlanInfoModel>>(c));
        }

        public Task<ApiResultWorkFlowTemplates> GetWorkFlowTemplates(AntragTyp type, int employeeID, int? absenceReasonID)
        {
            // The type goes in as its number; a null absenceReasonID interpolates as an empty
            // string, giving "reason=". Not cacheable, so the offline cache never answers it.
            return Call<ApiResultWorkFlowTemplates>("workflows/templates", HttpMethod.Get, $"?type={(int)type}&employee={employeeID}&reason={absenceReasonID}", null, false,
                (r, c) => r.WorkFlowList = deserialize<List<WFTemplateModel>>(c));
        }

        public Task<ApiResultInt> PostApplication(ApplicationCreateModel model, bool forceOnline = false) => PostApplication("applications/absence", model, forceOnline);

        public new Task<ApiResultInt> PostStorno(ApplicationCreateModel model, bool forceOnline = false) => PostApplication("applications/storno", model, forceOnline);

        public new Task<ApiResultInt> PostReisezeit(ApplicationCreateModel model, bool forceOnline = false) => PostApplication("applications/reisezeit", model, forceOnline);

        public new Task<ApiResultInt> PostNachtragArbeitzeit(ApplicationCreateModel model, bool forceOnline = false) => PostApplication("applications/nachtrag", model, forceOnline);

        /// <summary>
        /// The four application routes share this check; offline without forceOnline they return
        /// Offline at once, and online the answer is a bare integer read into Value.
        /// </summary>
        Task<ApiResultInt> PostApplication(string route, ApplicationCreateModel model, bool forceOnline)
        {
            if (!forceOnline && IsOffline)
                return Task.FromResult(new ApiResultInt(ApiStatusCode.Offline));
            return Call<ApiResultInt>(route, HttpMethod.Post, "", model, false, (r, c) => r.Value = deserialize<int>(c));
        }

        #endregion

        #region Workflow

        public new Task<ApiResultWorkFlowTasks> GetCurrentOpenTasks()
        {
            // Workflow and task reads are not cacheable: offline they still try the network and
            // report TimeOut when it cannot be reached.
            return Call<ApiResultWorkFlowTasks>("tasks", HttpMethod.Get, "", null, false, (r, c) => r.WorkFlowTasks = deserialize<List<TaskModel>>(c));
        }

        public new Task<ApiResultWorkFlowItems> GetExecutableTasks(int workflowID)
        {
            return Call<ApiResultWorkFlowItems>($"workflows/{workflowID}/executable", HttpMethod.Get, "", null, false, (r, c) => r.WorkFlowItems = deserialize<List<WFItemModel>>(c));
        }

        public new Task<ApiResultWorkFlowItems> GetTasksOfWorkflow(int workflowID)
        {
            return Call<ApiResultWorkFlowItems>($"workflows/{workflowID}/items", HttpMethod.Get, "", null, false, (r, c) => r.WorkFlowItems = deserialize<List<WFItemModel>>(c));
        }

        public new Task<ApiResultApplication> GetApplication(int applicationID)
        {
            return Call<ApiResultApplication>($"applications/{applicationID}", HttpMethod.Get, "", null, false, (r, c) => r.Application = deserialize<ApplicationModel>(c));
        }

        public new Task<ApiResult> DeleteApplication(int id) => Send($"applications/{id}", HttpMethod.Delete);

        /// <summary>
        /// The task data is posted to one task of the given workflow; the answer is the server's
        /// message list.
        /// </summary>
        public new Task<ApiResult> PostExcuteCommand(int workflowID, int taskID, TaskExecuteModel taskData) => Send($"workflows/{workflowID}/tasks/{taskID}", HttpMethod.Post, taskData);

        public new Task<ApiResultResponsibility> GetResponsibility(int employeeID)
        {
            return Call<ApiResultResponsibility>($"employees/{employeeID}/responsibility", HttpMethod.Get, "", null, false, (r, c) => r.Responsibility = deserialize<List<RoleModel>>(c));
        }

        #endregion

        #region Documents

        public new Task<ApiResultDocumentTypes> GetDocumentTypes()
        {
            return Call<ApiResultDocumentTypes>("documents/types", HttpMethod.Get, "", null, false, (r, c) => r.DocumentTypes = deserialize<List<DocumentTypeModel>>(c));
        }

        public new Task<ApiResultDocuments> GetDocuments(int employeeID, DateTime from, DateTime until, int? documentType)
        {
            // A null documentType leaves the value after "type=" empty.
            return Call<ApiResultDocuments>("documents", HttpMethod.Get, $"?employee={employeeID}&from={Day(from)}&until={Day(until)}&type={documentType}", null, false,
                (r, c) => r.Documents = deserialize<List<DocumentModel>>(c));
        }

        public new Task<ApiResultDocument> GetDocument(string documentID)
        {
            // The id is escaped as one path segment, with null becoming empty; the body is a
            // Base64 text inside JSON, decoded into an in-memory stream for the caller.
            return Call<ApiResultDocument>($"documents/{Uri.EscapeDataString(documentID ?? "")}", HttpMethod.Get, "", null, false,
                (r, c) => r.Document = new MemoryStream(Convert.FromBase64String(deserialize<string>(c))));
        }

        /// <summary>
        /// Fire and forget: the caller gets no result, and the list is materialized with ToList
        /// before it is serialized.
        /// </summary>
        public new async void PostListedDocuments(IEnumerable<string> listedDocuments)
        {
            await Send("documents/listed", HttpMethod.Post, listedDocuments.ToList());
        }

        public new Task<ApiResult> AddFavoriteDocument(string itemID) => Send($"documents/favorites/{Uri.EscapeDataString(itemID)}", HttpMethod.Put);

        public new Task<ApiResult> RemoveFavoriteDocument(string itemID) => Send($"documents/favorites/{Uri.EscapeDataString(itemID)}", HttpMethod.Delete);

        public new Task<ApiResultDocument> GetDataSecurity()
        {
            // Decoded the same way as GetDocument: a Base64 string in JSON becomes a MemoryStream.
            return Call<ApiResultDocument>("datasecurity", HttpMethod.Get, "", null, false,
                (r, c) => r.Document = new MemoryStream(Convert.FromBase64String(deserialize<string>(c))));
        }

        #endregion
    }

    /// <summary>Version 3 adds the plan calendar.</summary>
    public class ApiV3 : ApiV2, IApi
    {
        /// <summary>
        /// Passes null types, so the query ends in "types=", and the answer is read as a map of day
        /// to CalendarModel.
        /// </summary>
        public new Task<ApiResultCalender> GetPlanCalender(int employeeID, DateTime from, DateTime until)
        {
            return Call<ApiResultCalender>("plan/calendar", HttpMethod.Get, CalendarQuery(employeeID, from, until, null), null, true,
                (r, c) => r.Calendar = deserialize<Dictionary<DateTime, CalendarModel>>(c));
        }
    }

    /// <summary>Version 4 speaks as version 3.</summary>
    public class ApiV4 : ApiV3
    {
    }

    /// <summary>Version 5 speaks as version 4.</summary>
    public class ApiV5 : ApiV4
    {
    }

    /// <summary>Version 6 speaks as version 5.</summary>
    public class ApiV6 : ApiV5
    {
    }
}
