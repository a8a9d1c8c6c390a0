/*
 * Event payload for status changes. It names the element whose status changed, fixed at
 * construction, and carries its previous and current WorkflowStatus.
 */
using System;
using NormeLin.Net.Workflow.Contract.Enums;
using NormeLin.Net.Workflow.Contract.Interfaces;
namespace NormeLin.Net.Workflow.Contract.DataClasses
{



  public class WorkflowStatusArgs : EventArgs
  {
    public WorkflowStatusArgs(IWorkflowElement statusOwner) { StatusOwner = statusOwner; }
    public IWorkflowElement StatusOwner { get; private set; }
    public WorkflowStatus CurrentStatus { get; set; }
    public WorkflowStatus PreviousStatus { get; set; }
  }


}
