/*
 * Visitor over a workflow graph, with one Explore overload each for connectors, items and parents;
 * each overload returns a cancel flag through out.
 */
namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  public interface IWorkflowVisitor<TParent, TItem> where TParent : class, IWorkflowBase where TItem : class, IWorkflowElementBase
  {
    void Explore(IConnectorBase<TParent, TItem> connector, out bool cancel);
    void Explore(TItem item, out bool cancel);
    void Explore(TParent item, out bool cancel);
  }
}
