/*
 * Event payload that hands the initialized IWorkflow to the init event handlers.
 */
using NormeLin.Net.Workflow.Contract.Interfaces;
namespace NormeLin.Net.Workflow.Contract.DataClasses
{
  public class WorkflowInitEventArgs 
  {
    public IWorkflow Workflow { get; set; }
  }
}
