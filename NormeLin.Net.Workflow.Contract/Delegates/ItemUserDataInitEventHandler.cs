/*
 * Signature of IWorkflow.ItemUserDataInitialized, which receives the workflow in
 * WorkflowInitEventArgs.
 */
using NormeLin.Net.Workflow.Contract.DataClasses;
using NormeLin.Net.Workflow.Contract.Interfaces;

namespace NormeLin.Net.Workflow.Contract.Delegates
{

  public delegate void ItemUserDataInitEventHandler(object sender, WorkflowInitEventArgs e);
}
