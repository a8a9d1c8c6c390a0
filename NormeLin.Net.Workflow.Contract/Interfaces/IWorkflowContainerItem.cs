using NormeLin.Net.Security.Contract.Interfaces;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  /// <summary>
  /// Interface for workflow containers holding sub items
  /// </summary>
  public interface IWorkflowContainerItem
  {
        /// <summary>
        /// Gets the item by its ID. Must allow for checking recursively whether a given (child) ID belongs to the specified containing item.
        /// </summary>
        /// <param name="id">The item identifier.</param>
        /// <returns>the child ID or null if ID not exists under item.</returns>
        IWorkflowElement GetItemByID(int id, bool recursive = true);
    /// <summary>
    /// Gets the held item at specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns></returns>
    IWorkflowElement GetItem(int index);
    /// <summary>
    /// Gets the count of held items.
    /// </summary>
    /// <value>
    /// The item count.
    /// </value>
    int ItemCount { get; }
  }
}
