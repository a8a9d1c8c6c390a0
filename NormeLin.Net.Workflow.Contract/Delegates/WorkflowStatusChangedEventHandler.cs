/*
 * Signature of the IWorkflow status change event, with the same WorkflowStatusArgs payload.
 */
using NormeLin.Net.Workflow.Contract.DataClasses;

namespace NormeLin.Net.Workflow.Contract.Delegates
{
  public delegate void WorkflowStatusChangedEventHandler(object sender, WorkflowStatusArgs e);

}
