/*
 * Row shape for one item of a workflow template: its type and class, owning TemplateID, optional
 * SubTemplateID, ParentItemID, ordering, title, role lists and approval settings. Yes/no values
 * such as ExecutionOptional, AutoExecute and ApprovalPermit are stored as strings, while
 * IWorkflowElementBase exposes them as bool.
 */
using System;

namespace NormeLin.Net.Workflow.Contract.DataClasses
{
  //database driven class, fields may not be changed without database update, they needs to have the same names like the DB-fields
  public class net_WFTemplateItem
  {
    public int net_WFTemplateItemID { get; set; }
    public int WFItemType { get; set; }
    public int TemplateID { get; set; }
    public int? SubTemplateID { get; set; }
    public int ParentItemID { get; set; }
    public string ExecutionOptional { get; set; }
    public DateTime CreatedAt { get; set; }
    public string ItemData { get; set; }
    public int SortIndex { get; set; }
    public int StaticItemID { get; set; }
    public string AutoExecute { get; set; }
    public string WFItemClass { get; set; }
    public string Title { get; set; }
    public string ContextRoles { get; set; }
    public string ContextRolesAltEx { get; set; }
    public string ContextRolesView { get; set; }
    public string ApprovalPermit { get; set; }
    public string ApprovalMsg { get; set; }
  }
}
