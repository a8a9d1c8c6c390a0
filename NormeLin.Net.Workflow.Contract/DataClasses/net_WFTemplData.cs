/*
 * Row shape for a data field defined on a workflow template, with its command key, data class,
 * default value, required and read-only markers, label, hints and ordering.
 */
using NormeLin.Net.Workflow.Contract.Enums;

namespace NormeLin.Net.Workflow.Contract.DataClasses
{
  //database driven class, fields may not be changed without database update, they needs to have the same names like the DB-fields
  public class net_WFTemplData
  {
    public int net_WFTemplDataID { get; set; }
    public int net_WFTemplateID { get; set; }
    public int net_WFTemplateItemID { get; set; }
    public string CommandKey { get; set; }
    public string DataClass { get; set; }
    public string DataDefault { get; set; }
    public string Requiered { get; set; }
    public string ReadOnly { get; set; }
    public string Label { get; set; }
    public string LabelResourceKey { get; set; }
    public string Hints { get; set; }
    public int SortIndex { get; set; }
    //methods
    public bool IsCustomData => net_WFTemplateItemID != 0; //berührt nicht die Anotationen zu der Datenbanktabelle
  }
}
