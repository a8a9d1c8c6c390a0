/*
 * Signature for flow events, which pass a visitor that explores workflow parents, items and
 * connectors.
 */
using NormeLin.Net.Workflow.Contract.Interfaces;

namespace NormeLin.Net.Workflow.Contract.Delegates
{
  public delegate void FlowEventHandler<TParent, TItem>(IWorkflowVisitor<TParent, TItem> request) where TParent : class, IWorkflowBase where TItem : class, IWorkflowElementBase;

}
