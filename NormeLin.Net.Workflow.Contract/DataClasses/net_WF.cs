/*
 * Row shape for a stored workflow header: current status, type, class name, an optional item link,
 * and nullable deletion fields.
 */
using System;

using NormeLin.Net.Workflow.Contract.Enums;

namespace NormeLin.Net.Workflow.Contract.DataClasses
{
  //database driven class, fields may not be changed without database update, they needs to have the same names like the DB-fields
  public class net_WF
  {
    public WorkflowStatus CurrentStatus { get; set; }
    public int WFType { get; set; }
    public string WFClass { get; set; }
    public int? net_WFItemID { get; set; }
    public int? DeletedBy { get; set; }
    public DateTime? DeletedAt { get; set; }
  }
}
