/*
 * Contract for an element inside a running workflow. An element knows its parent IWorkflow, its
 * status in two forms (InternerStatus and the user-facing GetExternerStatus), its commands and its
 * user data. User data comes either from template data items or from inline serialized rows;
 * unlike the IWorkflow version, the element version creates missing items instead of failing.
 * Execution takes an ICommand and a transaction, synchronously or through ExecuteAsync, and is
 * announced through Executed, to which other elements subscribe with OnOtherItemExecuted.
 * Navigation runs through HandleAction with a visitor and through predecessor and successor
 * queries.
 */
using NormeLin.Net.Common.Contract.Interfaces;
using NormeLin.Net.DataObjects.Contract.Enums;
using NormeLin.Net.Security.Contract.Interfaces;
using NormeLin.Net.Workflow.Contract.Delegates;
using NormeLin.Net.Workflow.Contract.DataClasses;
using NormeLin.Net.Workflow.Contract.Enums;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  /// <summary>
  /// Interface for all workflow contained items
  /// </summary>
  public interface IWorkflowElement : IWorkflowElementBase, ISPBase2
  {

    /// <summary>
    /// Handlers receive an IWorkflowVisitor, the same type HandleAction accepts, so visiting can be
    /// routed through this event.
    /// </summary>
    event FlowEventHandler<IWorkflow, IWorkflowElement> Action;
    /// <summary>
    /// Matches the signature of OnOtherItemExecuted on elements and on IWorkflow, so either can be
    /// attached directly as a handler.
    /// </summary>
    event ExecutedEventHandler Executed;
    /// <summary>
    /// The Workflow or Processesess the Item is part of..
    /// </summary>
    IWorkflow Parent { get; }
    /// <summary>
    /// Title 
    /// </summary>
    string Title { get; }
    /// <summary>
    /// The internal generic status.
    /// </summary>
    WorkflowStatus InternerStatus { get; }
    /// <summary>
    /// True if all items following the current are executed. That is Done or Canceled states and no step below is Open.
    /// </summary>
    bool? IsEndPoint { get; }
    /// <summary>
    /// Returns true, if the State is "Optional" and no item requires it to be done or be faced towards the user.
    /// </summary>
    bool NotExplicitelyDone { get; }
    /// <summary>
    /// code der Konsistenzgröße, Format 1,2,1,5,2,5
    /// </summary>
    /// <returns></returns>
    string GetStatusInfo();
    /// <summary>
    /// Nullable int, like ExecutionOnlyByMitarbeiterID and ExecutionLastByMitarbeiterID below.
    /// </summary>
    int? ContextEmployeeID { get; }
    bool HasExecutingRights();
    /// <summary>
    /// Eventhandler to be used by foreign items in order to share the state 'Execution done'
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void OnOtherItemExecuted(object sender, ExecuteEventArgs e);
    /// <summary>
    /// The count of userdata items in Inputfields or self provided user input, e.g. text.
    /// </summary>
    int UserDataCount { get; }
    /// <summary>
    /// Returns the IWorkflowDataItem with the given key
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    IWorkflowDataItem GetUserData(string key);
    /// <summary>
    /// Returns the IWorkflowDataItem at the given index of the array.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IWorkflowDataItem GetUserData(int index);
    /// <summary>
    /// Returns All IWorkflowDataItem elements including all from own TemplateItems.
    /// </summary>
    /// <returns>The list.</returns>
    IEnumerable<IWorkflowDataItem> GetUserDataList();
    /// <summary>
    /// sets IWorkflowDataItems per template, only IDs loaded, values may loaded in later stage
    /// </summary>
    /// <param name="dataItems"></param>
    void SetTemplatedDbUserData(IEnumerable<IWorkflowDataItem> dataItems);

    /// <summary>
    /// Sets IWorkflowDataItem from inline Serialized database data. Will create items if they not exist.
    /// </summary>
    /// <param name="dataItems">Data items as they were Serialized.</param>
    /// <param name="setDirty">If set to <c>true</c> [set dirty]. Useful if someone responsible for database update uses this method.</param>
    void SetInlineDbUserData(IEnumerable<net_WFItemData> dataItems, bool setDirty = false);
    /// <summary>
    /// true if the item meets the requirements for allowing to execute the next item in a list or queue and therefore jeopardizing the workflow finishing process. 
    /// </summary>
    /// <remarks>
    /// isKnownToBeUserExecutable and IsEndPoint == false 
    /// </remarks>
    bool IsCurrentlyBlocking { get; }
    /// <summary>
    /// Tries to eventually determine the current Status of an item and to correct it in memory.
    /// </summary>
    /// <param name="treatOptionalAsDone">
    /// if set to <c>true</c> [treat optional as done]
    /// </param>
    /// <returns>
    /// true if the status has changed, false if no change occuring
    /// </returns>
    /// <remarks>
    /// Should be ok to call from timer
    /// </remarks>
    bool StepNext(bool treatOptionalAsDone);
    /// <summary>
    /// Wie lange dürfen sich Folgewerte oder Actions befinden nachdem die Bearbeitung des Items für das Bearbeitungsende vorgesehen ist
    /// </summary>
    System.DateTime? ExecutionNotAfter { get; set; }

    /// <summary>
    /// A user friendly translation of the internal state, considering the antireglementarische state "Ignored" 
    /// </summary>
    /// <param name="treatOptionalAsDone"></param>
    /// <returns></returns>
    WorkflowStatus GetExternerStatus(bool treatOptionalAsDone);
    /// <summary>
    /// Icon variant of GetExternerStatus, which takes no treatOptionalAsDone switch.
    /// </summary>
    WorkflowStatus GetExternerStatusIcon();
    /// <summary>
    /// Text form of the status; it takes no arguments, while GetExternerStatus takes
    /// treatOptionalAsDone.
    /// </summary>
    string StatusText { get; }
    /// <summary>
    /// Das Template auf welchem die Instanz beruht oder null 
    /// </summary>
    int TemplateItemID { get; }
    /// <summary>
    /// Existing successors of this element, like IWorkflow.GetAngelegteNachfolger but without an
    /// argument.
    /// </summary>
    WorkflowItemList<IWorkflow, IWorkflowElement> GetAngelegteNachfolger();
    /// <summary>
    /// Tests whether potentialPredecessor comes before this element; IWorkflow.GetPredecessorItems
    /// returns such items as a Stack.
    /// </summary>
    bool HasAPredecessor(IWorkflowElement potentialPredecessor);
    /// <summary>
    /// Takes no parameters, unlike IWorkflow.Cancel, which takes a bemerkung.
    /// </summary>
    void Cancel();
    /// <summary>
    /// A settable list, so the whole command set can be replaced at once.
    /// </summary>
    List<ICommand> Commands { get; set; }
    /// <summary>
    /// Looks up one entry of Commands by key; ICommand.EqualsKey provides the string comparison for
    /// that.
    /// </summary>
    ICommand GetItemCommand(string key);
    /// <summary>
    /// The in-context checks for executing and viewing are separate members, so an element can be
    /// viewable without being executable.
    /// </summary>
    bool IsInContextExecutable();
    bool IsInContextViewable();
    /// <summary>
    /// Settable, while ExecutionLastByMitarbeiterID is read-only.
    /// </summary>
    int? ExecutionOnlyByMitarbeiterID { get; set; }
    /// <summary>
    /// Datum der letzten Durchfürhung der Commands des Items
    /// </summary>
    System.DateTime? ExecutionLastAt { get; }
    /// <summary>
    /// ID des letzten nutzers der Commands des Items
    /// </summary>
    int? ExecutionLastByMitarbeiterID { get; }
    /// <summary>
    /// A call that passes only transaction and itemCommand matches both overloads; C# overload
    /// resolution picks this one, because it needs no default argument.
    /// </summary>
    void Execute(IDbTransaction transaction, ICommand itemCommand);
    /// <summary>
    /// Die Commands des Items werden abgearbeitet, danach mittels des ICommand.Key Properties zwischen Weitergeben und Abbrechen entschieden.
    /// </summary>
    /// <param name="transaction">The transaction.</param>
    /// <param name="itemCommand">The command object with the key</param>
    /// <param name="bemerkung">Allows for adding a note on the message showed when the ICommand.Key indicates a cancellation. Has no further use.</param>
    void Execute(IDbTransaction transaction, ICommand itemCommand, string bemerkung = null);
    /// <summary>
    /// Die Commands des Items werden asynchron abgearbeitet, danach mittels des ICommand.Key Properties zwischen Weitergeben und Abbrechen entschieden.
    /// </summary>
    /// <param name="transaction">The transaction.</param>
    /// <param name="itemCommand">The command object with the key</param>
    Task ExecuteAsync(IDbTransaction transaction, ICommand itemCommand);
    /// <summary>
    /// Tells callers whether ExecuteAsync is supported before they take the asynchronous path.
    /// </summary>
    bool SupportsAsyncExecution { get; }
    /// <summary>
    /// Visitor entry point; each Explore overload of the visitor returns a cancel flag through out.
    /// </summary>
    void HandleAction(IWorkflowVisitor<IWorkflow, IWorkflowElement> request);
    /// <summary>
    /// Also present on ITemplateItem and IWorkflow, where it marks reliance on template items.
    /// </summary>
    bool IsUserDefined { get; }
    /// <summary>
    /// returns the referenced Workflow (Sub-Workflow-Container) or null if referenced item is not available
    /// </summary>
    IWorkflowElement WorkflowPlaceholderItem { get; }
    /// <summary>
    ///  wird mit true belegt wenn dieses Element ALLEIN (und ggf. Vorgänger im Prozess) bereits für das Ausführende Done-Setzen pösxen könnte darf
    ///  Null heißt unentschieden und wird ersetzt durch aggregierten Wert der Unterelementes
    /// </summary>
    bool? SufficientForDone { get; }
    /// <summary>
    /// Gets a value indicating whether this instance if item is container.
    /// </summary>
    bool IsContainer { get; }
    /// <summary>
    /// Enables ConfigurableItem to ignore properties like ExecutionOptional for Visibility
    /// </summary>
    bool IsConfiguredVisible { get; }
  }
}
