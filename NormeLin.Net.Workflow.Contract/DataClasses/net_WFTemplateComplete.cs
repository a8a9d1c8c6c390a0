/*
 * Bundles a template header with its items, connectors and data fields, so a whole template
 * travels as one object.
 */
using System.Collections.Generic;

namespace NormeLin.Net.Workflow.Contract.DataClasses
{

  public class net_WFTemplateComplete
  {
    public net_WFTemplate Header { get; set; }
    public IEnumerable<net_WFTemplateItem> Items { get; set; }
    public IEnumerable<net_WFTemplateCon> Connnectors { get; set; }
    public IEnumerable<net_WFTemplData> DataFields { get; set; }
  }
}
