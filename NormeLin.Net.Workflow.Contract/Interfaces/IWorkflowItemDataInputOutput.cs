/*
 * Exposes an element's input and output data items; only the input list can be replaced.
 */
using System.Collections.Generic;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  public interface IWorkflowItemDataInputOutput
  {
    List<IWorkflowDataItem> DataInput { get; set; }
    List<IWorkflowDataItem> DataOutput { get; }
  }
}
