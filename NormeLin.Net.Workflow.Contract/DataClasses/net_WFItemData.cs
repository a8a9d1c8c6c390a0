/*
 * Row shape for one stored user-data value of a workflow item, optionally tied to its template
 * field definition through TemplateInfo and net_WFTemplDataID.
 */
using System;

namespace NormeLin.Net.Workflow.Contract.DataClasses
{
  public class net_WFItemData : ICloneable
  {
    public net_WFTemplData TemplateInfo { get; set; }
    public int net_WFItemDataID { get; set; }
    public int net_WFID { get; set; }
    public int net_WFItemID { get; set; }
    public int? net_WFTemplDataID { get; set; }
    public string DataName { get; set; }
    public string CommandKey { get; set; }
    public string DataValue { get; set; }
    public int? DocEntityID { get; set; }
    public int? DocEntityTable { get; set; }
    public DateTime? ErzeugtAm { get; set; }
    public string ErzeugtVon { get; set; }

    /// <summary>
    /// Copies every property shallowly: TemplateInfo is shared by reference with the clone and
    /// strings are immutable, so only the row object itself is new.
    /// </summary>
    public object Clone() {
      return new net_WFItemData() { ErzeugtVon = ErzeugtVon, ErzeugtAm = ErzeugtAm, DocEntityTable = DocEntityTable, DocEntityID = DocEntityID, DataValue = DataValue, CommandKey = CommandKey, DataName = DataName, net_WFTemplDataID = net_WFTemplDataID, net_WFItemID = net_WFItemID, net_WFID = net_WFID, net_WFItemDataID = net_WFItemDataID, TemplateInfo = TemplateInfo };
    }
  }
}
