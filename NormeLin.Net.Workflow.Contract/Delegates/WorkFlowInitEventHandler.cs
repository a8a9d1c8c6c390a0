/*
 * Signature of IWorkflow.WorkflowInitialized, which receives the workflow in
 * WorkflowInitEventArgs.
 */
using NormeLin.Net.Workflow.Contract.DataClasses;

namespace NormeLin.Net.Workflow.Contract.Delegates
{

  public delegate void WorkFlowInitEventHandler(object sender, WorkflowInitEventArgs e);
}
