/*
 * Row shape for a workflow template header: Bezeichnung, workflow type and class, static-template
 * markers, serialized ItemData, an in-use marker, creator and last-editor IDs, context roles and
 * nullable deletion fields.
 */
using System;

namespace NormeLin.Net.Workflow.Contract.DataClasses
{
  //database driven class, fields may not be changed without database update, they needs to have the same names like the DB-fields
  public class net_WFTemplate
  {
    public int net_WFTemplateID { get; set; }
    public string Bezeichnung { get; set; }
    public int WFType { get; set; }
    public int StaticTemplateID { get; set; }
    public string IsStatic { get; set; }
    public string ItemData { get; set; }
    public string WFClass { get; set; }
    public string InUse { get; set; }
    public int CreatedBy { get; set; }
    public int LastChangedBy { get; set; }
    public string ContextRoles { get; set; }
    public int? DeletedBy { get; set; }
    public DateTime? DeletedAt { get; set; }
  }
}
