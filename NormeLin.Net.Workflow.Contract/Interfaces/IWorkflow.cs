/*
 * Contract for a running workflow that owns its elements. It answers lookups, predecessor and
 * successor queries, and which items the current user may execute or view in context.
 * Initialization is staged: WorkflowInitialized fires before item user data loads and
 * ItemUserDataInitialized fires after it, each with a matching finished flag. Items persist under
 * the workflow's shared Transaction, and execution is announced through ItemExecuted and Executed.
 */
using NormeLin.Net.Common.Contract.Interfaces;
using NormeLin.Net.DataObjects.Contract.Interfaces;
using NormeLin.Net.Security.Contract.Interfaces;
using NormeLin.Net.Workflow.Contract.Delegates;
using NormeLin.Net.Workflow.Contract.DataClasses;
using NormeLin.Net.Workflow.Contract.Enums;
using System.Collections.Generic;
using System.Data;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  public interface IWorkflow : IWorkflowBase, ISPBase2
  {
    /// <summary>
    /// Both execution events here use ExecuteEventArgs, so handlers receive the transaction in use
    /// and can prefix its UI message.
    /// </summary>
    event ExecutedEventHandler ItemExecuted;
    /// <summary>
    /// Manages cascading finishing operations, useful to simulating inputfield usage.
    /// </summary>
    event ExecutedEventHandler Executed;
    /// <summary>
    /// An item in the communication with YM3, with ID, ExecutionStatus etc. only, a database insert in a foreign database.
    /// </summary>
    void InjectPlaceholderItem(IWorkflowElement item, int ParentID);
    /// <summary>
    /// dbInterfaces the User data.
    /// </summary>
    /// <param name="items">The dbInterfaces data.</param>
    /// <param name="setDirty">if set to <c>true</c> [set dirty].</param>
    void InjectUserData(List<net_WFItemData> items, bool setDirty = false);
    ITemplateItem GetItemTemplate(int templateItemID, IDbTransaction transaction);
    IUserBase CurrentUser { get; }
    /// <summary>
    /// ID of last MA who operated
    /// </summary>
    int? ExecutionLastByMitarbeiterID { get; }
    /// <summary>
    /// Types of items that can be used with a new workflow.
    /// </summary>
    ItemType[] GetAllowedRootItemTypes();
    /// <summary>
    /// Types of items that can be used with a workflow when adding a new item to an existing workflow.
    /// </summary>
    ItemType[] GetAllowedSuccessorTypes();
    /// <summary>
    /// Retrieves the id of the record delivering any securitiy information like permissions to edit,
    /// </summary>
    /// <typeparam name="T">Any Entity</typeparam>
    /// <returns></returns>
    T GetSecurityRightsContextObject<T>() where T : class;
    /// <summary>
    /// Takes a bemerkung text with the cancellation; SetAndSaveFullStatusOnCancel, by contrast,
    /// takes a transaction for persisting the cancelled state.
    /// </summary>
    void Cancel(string bemerkung);
    /// <summary>
    /// treatOptionalAsDone lets optional items count as done when the outward status is derived.
    /// IWorkflowElement.GetExternerStatus and StepNext take the same switch.
    /// </summary>
    WorkflowStatus GetExternerStatus(bool treatOptionalAsDone);
    string StatusText { get; }
    /// <summary>
    /// Are there Templateitems on witch this stuff relies
    /// </summary>
    bool IsUserDefined { get; }
    /// <summary>
    /// Aktive Verbindung ID auf ID des Arbeitsprozesses, der die WF-Implementierung bereitstellt.
    /// </summary>
    int WorkflowID { get; }
    /// <summary>
    /// Same signature as ExecutedEventHandler and IWorkflowElement.OnOtherItemExecuted, so the
    /// workflow can subscribe directly to an item's Executed event.
    /// </summary>
    void OnOtherItemExecuted(object sender, ExecuteEventArgs e);
    /// <summary>
    /// Sets IWorkflowDataItem from inline Serialized database data. Allows for Updating existing items, will fail if not exist..
    /// </summary>
    /// <param name="dataItems">UserData, D given workflow context.</param>
    /// <param name="setDirty">If set to <c>true</c> [set dirty]. Useful if someone responsible for database update uses this method.</param>
    void SetInlineDbUserData(IEnumerable<net_WFItemData> dataItems, bool setDirty = false);
    bool IsInContextViewable();
    /// <summary>
    /// Single-element lookup by ID; WorkflowItemList.GetItemByID is the lookup that recurses into
    /// container children.
    /// </summary>
    IWorkflowElement GetItem(int id);
    /// <summary>
    /// skipOptionalItems leaves out items whose execution is optional. The result is a
    /// WorkflowItemList, the same type ExecutablesRequestEventHandler receives.
    /// </summary>
    WorkflowItemList<IWorkflow, IWorkflowElement> GetInContextExecutableItems(bool skipOptionalItems);
    /// <summary>
    /// Same filtering idea for auto-executable items, but skipOptionalItems defaults to false and
    /// the result is a plain IEnumerable.
    /// </summary>
    IEnumerable<IWorkflowElement> GetInContextAutoExecutableItems(bool skipOptionalItems = false);
    /// <summary>
    /// wer ist davor
    /// </summary>
    /// <param name="childItem"></param>
    /// <returns></returns>
    WorkflowItemList<IWorkflow, IWorkflowElement> GetVorgaenger(IWorkflowElement childItem);
    /// <summary>
    /// Returns a Stack, so callers pop items in the reverse of the order they were pushed.
    /// </summary>
    Stack<IWorkflowElement> GetPredecessorItems(IWorkflowElement item);
    /// <summary>
    /// Counterpart of GetVorgaenger for the items after childItem, also as a WorkflowItemList owned
    /// by this workflow.
    /// </summary>
    WorkflowItemList<IWorkflow, IWorkflowElement> GetAngelegteNachfolger(IWorkflowElement childItem);
    /// <summary>
    /// Takes the transaction explicitly, so the cancel status is written within the caller's unit
    /// of work.
    /// </summary>
    void SetAndSaveFullStatusOnCancel(IDbTransaction transaction);
    /// <summary>
    /// The Workflow owner must use same Transaction for persisting DataItems and Child items, so all items must know the owners Transactionobject. When loaded dynamically (form asynchronous Controls) there is no transaction and the Workflow must be reloaded under a transaction by itself/ the using class 
    /// </summary>
    IDbTransaction Transaction { get; set; }
    /// <summary>
    /// Contains the available User datas before the propper child items where instantiated under such.
    /// </summary>
    List<net_WFItemData> DbUserData { get; }
    List<IWorkflowElement> WorkflowItems { get; }

    /// <summary>
    /// Occurs once after the Workflow has been loaded or prepared, previous to loading ItemUserData.
    /// </summary>
    event WorkFlowInitEventHandler WorkflowInitialized;
    /// <summary>
    /// Occurs once after the Workflow has been loaded or prepared and after loading ItemUserData.
    /// </summary>
    event ItemUserDataInitEventHandler ItemUserDataInitialized;
    /// <summary>
    /// Delivers WorkflowStatusArgs with the previous and current WorkflowStatus of the owning
    /// element.
    /// </summary>
    event WorkflowStatusChangedEventHandler WorkflowStatusChangedEventHandler;
    /// <summary>
    /// True after after evented Workflow has been loaded or prepared.  
    /// </summary>
    bool InitFinished { get; }
    /// <summary>
    /// True after after evented Workflow has been loaded or prepared and after loading ItemUserData.
    /// </summary>
    bool InitItemUserDataFinished { get; }
    /// <summary>
    /// Gets the root items, pre which all below execution must be done given the condition that all workflow items are submitted to the same target state.
    /// </summary>
    /// <returns></returns>
    IEnumerable<IWorkflowElement> GetRootItems();
  }
}
