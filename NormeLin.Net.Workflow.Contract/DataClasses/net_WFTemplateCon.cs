/*
 * Row shape for a template connector that joins a predecessor item (PreItemID) to a successor item
 * (PostItemID), with its connection type and serialized ConnectionData.
 */
namespace NormeLin.Net.Workflow.Contract.DataClasses
{
  //database driven class, fields may not be changed without database update, they needs to have the same names like the DB-fields
  public class net_WFTemplateCon
  {
    public int net_WFConnectionID { get; set; }
    public int net_WFTemplateID { get; set; }
    public string ConnectionData { get; set; }
    public int PreItemID { get; set; }
    public int PostItemID { get; set; }
    public int WFConnectionType { get; set; }
  }
}
