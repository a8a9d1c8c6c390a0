/*
 * Row shapes for stored workflow items. net_WFItem holds an item's place in a workflow (net_WFID,
 * optional ParentID, SortIndex), its type and class names, its execution window, status, optional
 * flag and last-executor data. net_WFItem_Ext adds role strings and a title on top of that.
 */
using System;

using NormeLin.Net.Workflow.Contract.Enums;
using NormeLin.Net.Security.Contract.Interfaces;
using NormeLin.Net.DataObjects.Contract.Enums;

namespace NormeLin.Net.Workflow.Contract.DataClasses
{
  //database driven class, fields may not be changed without database update, they needs to have the same names like the DB-fields
  public class net_WFItem
  {
    public int net_WFItemID { get; set; }
    public int net_WFID { get; set; }
    public int? ParentID { get; set; }
    public string WFItemType { get; set; }
    public string EntityType { get; set; }
    public int? EntityItemID { get; set; }
    public DateTime ExecutionNotBefore { get; set; }
    public DateTime ExecutionNotPast { get; set; }
    public WorkflowStatus ExecutionStatus { get; set; }
    /// <summary>
    /// A single character here, while IWorkflowElementBase exposes ExecutionIsOptional as a bool.
    /// </summary>
    public char ExecutionOptional { get; set; }
    public DateTime CreatedAt { get; set; }
    public string ItemData { get; set; }
    public int? net_WFItemTemplateID { get; set; }
    public DateTime? ExecutionLastAt { get; set; }
    public int? ExecutionLastBy { get; set; }
    public int? ExecutionOnlyBy { get; set; }
    public int SortIndex { get; set; }
    public string WFItemClass { get; set; }
    public ApplicationContext Herkunft { get; set; }
  }

  /// <summary>
  /// The item row plus role strings and Title, in the same string form that net_WFTemplateItem uses
  /// for these columns.
  /// </summary>
  public class net_WFItem_Ext : net_WFItem
  {
    public string ContextRoles { get; set; }
    public string ContextRolesAltEx { get; set; }
    public string ContextRolesView { get; set; }
    public string Title { get; set; }
  }
}
