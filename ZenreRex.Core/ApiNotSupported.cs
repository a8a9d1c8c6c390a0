/*
 * Stands in for the feature endpoints when the server offers none of them, while the server,
 * security, branding, logo and time checks come unchanged from ApiCheck. Nearly every feature
 * method builds a fresh result of the type the caller expects and puts a single localized "not
 * supported" message in it, without any network call. The returned task is already completed.
 * GetKtrInHierarchie instead answers Ok with false, and PostListedDocuments returns without doing
 * anything.
 */
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Recording;
using NormeLin.ApiModel.Workflow;
using NormeLin.Net.Common.Contract.Enums;

using ZenreRex.Core.Resx;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZenreRex.Core
{
    /// <summary>
    /// Keeps no state of its own, so its methods can be called in any order and any number of times
    /// with the same outcome.
    /// </summary>
    public class ApiNotSupported : ApiCheck
    {
        #region Application

        /// <summary>
        /// can't get <see cref="ApiResultApplication"/>
        /// </summary>
        /// <returns>The application.</returns>
        /// <param name="applicationID">Application identifier.</param>
        public async Task<ApiResultApplication> GetApplication(int applicationID)
        {
            // A new result object on each call, so a caller that changes it does not affect later
            // calls.
            var res = new ApiResultApplication();
            // The message text comes from AppResources, so it follows the app's resource language;
            // the array always holds exactly one entry.
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }


        #endregion

        #region Calendar

        /// <summary>
        /// can't get <see cref="ApiResultCalender"/>
        /// </summary>		
        public async Task<ApiResultCalender> GetCalender(int employeeID,
            DateTime from,
            DateTime until,
            List<EintragsTyp> eintragstypen = null)
        {
            // The result is the same for any range and entry-type list, including a null list or
            // an until before from.
            var res = new ApiResultCalender();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        #endregion

        #region WorkFlow

        /// <summary>
        /// can't get <see cref="ApiResultWorkFlowTasks"/>
        /// </summary>
        public async Task<ApiResultWorkFlowTasks> GetCurrentOpenTasks()
        {
            // Callers get an empty task result with the message rather than an exception, so a
            // task view can show the text directly.
            var res = new ApiResultWorkFlowTasks();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// can't get <see cref="ApiResultWorkFlowItems"/>
        /// </summary>
        /// <returns>The executable tasks.</returns>
        /// <param name="workflowID">Workflow identifier.</param>
        public async Task<ApiResultWorkFlowItems> GetExecutableTasks(int workflowID)
        {
            // The result is the same for every workflowID, including zero or negative values.
            var res = new ApiResultWorkFlowItems();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// Gekts the ktr hierarchie.
        /// </summary>
        public async Task<ApiResultBool> GetKtrInHierarchie()
        {
            // Unlike its neighbours, this answers with status Ok and Value false and attaches no
            // message, so a caller sees an ordinary "no" instead of a "not supported" notice.
            return new ApiResultBool(ApiStatusCode.Ok) { Value = false };
        }

        /// <summary>
        /// can't get <see cref="ApiResultCostGen"/>
        /// </summary>
        public async Task<ApiResultCostGen> GetCostGens(int employeeID, int costcenterID, DateTime date)
        {
            // The result is the same for every employee, cost centre and date combination.
            var res = new ApiResultCostGen();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// can't get <see cref="ApiResultResponsibility"/>
        /// </summary>
        public async Task<ApiResultResponsibility> GetResponsibility(int employeeID)
        {
            // A result of type ApiResultResponsibility with one message; no responsibility data is
            // filled in.
            var res = new ApiResultResponsibility();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }


        /// <summary>
        /// can't execute, returns <see cref="ApiResult"/>
        /// </summary>
        /// <returns>The excute command.</returns>
        /// <param name="workflowID">Workflow identifier.</param>
        /// <param name="taskID">Task identifier.</param>
        /// <param name="taskData">Task data.</param>
        public async Task<ApiResult> PostExcuteCommand(int workflowID, int taskID, TaskExecuteModel taskData)
        {
            // The command is not sent anywhere, so taskData, even when null, has no effect and no
            // task state changes.
            var res = new ApiResult();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        #endregion

        #region Zeitwirtschaft
        /// <summary>
        /// Sens the project records offline.
        /// </summary>
        /// <returns>The project records offline.</returns>
        /// <param name="records">Records.</param>
        public async Task<ApiResult> PostProjectRecordsOffline(ProjectRecordingModel[] records)
        {
            // The records array is not sent or stored here; a caller that drops records after this
            // call on the strength of the result would lose them, so the attached message is the
            // signal that nothing was delivered.
            var res = new ApiResult();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }
        #endregion

        #region Abwesenheit

        /// <summary>
        /// DELETE of an application (Abwesenheitsantrag).
        /// </summary>
        /// <param name="id">The identifier.</param>
        public async Task<ZenreRex.Core.ApiResult> DeleteApplication(int id)
        {
            // The fully qualified ZenreRex.Core.ApiResult names the same type that the other
            // ApiResult methods in this class return.
            var res = new ZenreRex.Core.ApiResult();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        #endregion

        #region Substitutions

        /// <summary>
        /// The result is the same for every employeeId.
        /// </summary>
        public async Task<ApiResultSubstitutions> GetSubstitutions(int employeeId)
        {
            var res = new ApiResultSubstitutions();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }
        #endregion

        #region Documents
        /// <summary>
        /// can't get <see cref="ApiResultDocumentTypes"/>
        /// </summary>
        public async Task<ApiResultDocumentTypes> GetDocumentTypes()
        {
            // Document types come back with the message only, so any picker built from them has no
            // entries to show.
            var res = new ApiResultDocumentTypes();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// can't get <see cref="ApiResultDocuments"/>
        /// </summary>
        public async Task<ApiResultDocuments> GetDocuments(int employeeID,
            DateTime from,
            DateTime until,
            int? documentType
            )
        {
            // The result does not depend on documentType: null and any value give the same
            // message.
            var res = new ApiResultDocuments();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// can't get <see cref="ApiResultDocument"/>
        /// </summary>
        public async Task<ApiResultDocument> GetDocument(string documentID)
        {
            // The result is the same for every documentID, including null or empty.
            var res = new ApiResultDocument();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// can't get <see cref="ApiResultCalender"/>
        /// </summary>		
        public async Task<ApiResultCalender> GetPlanCalender(
            int employeeID,
            DateTime from,
            DateTime until)
        {
            // Same result type as GetCalender, so one calendar view can display either answer and
            // its message.
            var res = new ApiResultCalender();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// can't get <see cref="ApiResultPlanInfo"/>
        /// </summary>
        /// <returns>The plan info.</returns>
        /// <param name="employeeID">Employee identifier.</param>
        /// <param name="date">Date.</param>
        public async Task<ApiResultPlanInfo> GetPlanInfo(
            int employeeID,
            DateTime date)
        {
            // The result is the same for every employeeID and date.
            var res = new ApiResultPlanInfo();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// can't get <see cref="ApiResultInt"/>
        /// </summary>
        public async Task<ApiResultInt> GetDocumentNewCount(int employeeID, DateTime from, DateTime until)
        {
            // Returns an ApiResultInt carrying the message; no count is computed from the range.
            var res = new ApiResultInt();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// Same result type as GetExecutableTasks, built the same way.
        /// </summary>
        public async Task<ApiResultWorkFlowItems> GetTasksOfWorkflow(int workflowID)
        {
            var res = new ApiResultWorkFlowItems();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        public void PostListedDocuments(IEnumerable<string> listedDocuments)
        {

        }
        #endregion

        #region Contacts

        /// <summary>
        /// can't get <see cref="ApiResultContacts"/>
        /// </summary>
        public async Task<ApiResultContacts> GetContacts(int contactID, FeldKontakt feldID)
        {
            // The result is the same for every contactID and FeldKontakt value.
            var res = new ApiResultContacts();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }
        #endregion

        #region AbsenceRecordings
        /// <summary>
        /// An ApiResultAbsenceRecordings with one message, whatever the period.
        /// </summary>
        public async Task<ApiResultAbsenceRecordings> GetAbsenceRecords(int employeeID,
            DateTime from,
            DateTime until)
        {
            var res = new ApiResultAbsenceRecordings();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// forceOnline does not change the outcome; whether true or false, the model is not
        /// submitted.
        /// </summary>
        public async Task<ApiResultInt> PostStorno(ApplicationCreateModel model, bool forceOnline = false)
        {
            var res = new ApiResultInt();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }


        /// <summary>
        /// Same shape as PostStorno: a new ApiResultInt with the message, and the model is not
        /// sent.
        /// </summary>
        public async Task<ApiResultInt> PostReisezeit(ApplicationCreateModel model, bool forceOnline = false)
        {
            var res = new ApiResultInt();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// Same shape as PostStorno and PostReisezeit, for the work-time amendment.
        /// </summary>
        public async Task<ApiResultInt> PostNachtragArbeitzeit(ApplicationCreateModel model, bool forceOnline = false)
        {
            var res = new ApiResultInt();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }
        #endregion

        #region Security
        /// <summary>
        /// Shares ApiResultDocument with GetDocument, so a document view can show either answer.
        /// </summary>
        public async Task<ApiResultDocument> GetDataSecurity()
        {
            var res = new ApiResultDocument();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }
        #endregion

        #region Favoriten

        /// <summary>
        /// POST: Add document to favorite.
        /// </summary>
        /// <param name="itemID">Item identifier.</param>
        public async Task<ApiResult> AddFavoriteDocument(string itemID)
        {
            // The favourite is not recorded, so a later document list will not show the item as a
            // favourite because of this call.
            var res = new ApiResult();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }

        /// <summary>
        /// DELETE: Remove document to favorite.
        /// </summary>
        /// <param name="itemID">Item identifier.</param>
        /// <returns>The favorite document.</returns>
        public async Task<ApiResult> RemoveFavoriteDocument(string itemID)
        {
            // Mirrors AddFavoriteDocument: nothing is removed, and the result carries the same
            // single message.
            var res = new ApiResult();
            res.Message = new UIMessage[] { new UIMessage(AppResources.THE_SERVER_DOES_NOT_SUPPORT_THIS_FEATURE) };

            return res;
        }
        #endregion
    }
}
