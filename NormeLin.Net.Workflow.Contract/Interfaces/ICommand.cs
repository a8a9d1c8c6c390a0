/*
 * Contract for a command attached to a workflow item: the key and label the UI shows, the
 * user-data fields it carries, and flags that report whether processing succeeded. Several
 * commands that share one ParentItemID together make up one item's command set.
 */
using System.Collections.Generic;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  public interface ICommand
  {
    bool IsSuccessfulProcessed { get; set; }
    /// <summary>
    /// Text for UI dialogs, in case IsSuccessfulProcessed == false that can be used for error-message
    /// </summary>
    string UserMessage { get; set; }
    /// <summary>
    /// Flag that has to be set to 'true' before the owning item is executed. Will be reset by any execution process.
    /// </summary>
    bool NotProcessing { get; set; }
    /// <summary>
    /// Initialization after restoring the database into a bllWF object
    /// </summary>
    /// <param name="dataItems"></param>
    void SetDbUserData(IEnumerable<IWorkflowDataItem> dataItems);
    /// <summary>
    /// The ItemID of the Workflow item that serves as a container for all commands.
    /// </summary>
    /// <remarks>
    /// A workflow item usually points to just one command, some workflow items may have more then one command, all of them must share one same parent item. This property serves to determine all commands of one workflow item.
    /// </remarks>
    int ParentItemID { get; }
    /// <summary>
    /// Pairs with GetUserData(int); the same fields can also be read by key through
    /// GetUserData(string).
    /// </summary>
    int UserDataCount { get; }
    /// <summary>
    /// Command identifier or 'action' in HTML request terminology
    /// </summary>
    string Key { get; }
    /// <summary>
    /// The label of the command button
    /// </summary>
    string Label { get; }
    /// <summary>
    /// Colors for rendering the command button, given as HTML color strings.
    /// </summary>
    string HtmlColor { get; }
    string HtmlBackGroundColor { get; }
    /// <summary>
    /// Compares a given string with Key, so callers can match an incoming request action to this
    /// command.
    /// </summary>
    bool EqualsKey(string obj);
    IWorkflowDataItem GetUserData(int index);
    IWorkflowDataItem GetUserData(string key);
  }
}
