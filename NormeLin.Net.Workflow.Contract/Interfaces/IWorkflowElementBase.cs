/*
 * Properties shared by template items and live workflow elements: identity and parent container,
 * class and type information, title, optional and auto-execute flags, ordering, custom item data,
 * role arrays, creation date and approval settings.
 */
using NormeLin.Net.DataObjects.Contract.Enums;
using NormeLin.Net.Workflow.Contract.Enums;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  /// <summary>
  /// Interface for all classes deriving from IWorkflowElementBase, common properties for a workflow child item.
  /// </summary>
  public interface IWorkflowElementBase
  {
    /// <summary>
    /// Id or zero if not saved yet
    /// </summary>
    int ID { get; }
    /// <summary>
    /// Id of parent container within which this prozess item is executed or null by Workflow Base Items. The Workflow Prozess is the container for Base Items.
    /// </summary>
    int? ParentContainerID { get; set; }
    /// <summary>
    /// full path to business specific descendent of CommandItem
    /// </summary>
    string ItemClass { get; }
    /// <summary>
    /// Reflect usage of this item in distinct Workflows
    /// </summary>
    ApplicationContext Herkunft { get; }
    /// <summary>
    /// the type of the real item, (maybe derived) 
    /// </summary>
    Type TypeOfItem { get; }
    /// <summary>
    /// Resembling Type. OBSELATE EXPERIMENTAL(?)
    /// </summary>
    ItemType Typ { get; }
    /// <summary>
    /// Title 
    /// </summary>
    string Title { get; }
    /// <summary>
    /// true if this item has a( by itemdata) customized title instead of a translated one from resources
    /// </summary>
    bool HasCustomTitle { get; }
    /// <summary>
    /// will be True if states Execution Optional or if the item is related to a type that indicates a possible autochanging ExecutionOptional 
    /// </summary>
    bool ExecutionIsOptional { get; set; }
    /// <summary>
    /// Contextual ordering
    /// </summary>
    int SortIndex { get; set; }
    /// <summary>
    /// automatic Execution and done switching of Execusion Status
    /// </summary>
    bool AutoExecute { get; set; }
    /// <summary>
    /// any custom data.
    /// </summary>
    /// <remarks>
    /// The reflecting database column shall be eliminated because instances of derived classes hold definite Data dictionaries.
    /// </remarks>
    string ItemDataString { get; set; }
    /// <summary>
    /// Read-only property; writes go through the SetItemData overloads, so the dictionary instance
    /// itself is never replaced through this interface.
    /// </summary>
    Dictionary<string, string> ItemData { get; }

    /// <summary>
    /// The int overload lets callers store numbers without formatting them first; both overloads
    /// use a string key.
    /// </summary>
    void SetItemData(string key, int value);
    void SetItemData(string key, string value);

    /// <summary>
    /// Role names as arrays, while the net_WFTemplateItem and net_WFItem_Ext rows keep role data in
    /// single strings.
    /// </summary>
    string[] ExecutingRoles { get; }
    string[] ExecutingRolesAlt { get; }
    string[] ReadRoles { get; }
    /// <summary>
    /// Settable, unlike ID; net_WFItem and net_WFTemplateItem both carry a CreatedAt column.
    /// </summary>
    DateTime CreatingDate { get; set; }

    /// <summary>
    /// A bool here, while net_WFTemplateItem stores ApprovalPermit as a string.
    /// </summary>
    bool ApprovalPermit { get; set; }

    /// <summary>
    /// Text paired with ApprovalPermit; net_WFTemplateItem stores it in the ApprovalMsg column.
    /// </summary>
    string ApprovalMsg { get; set; }
  }
}
