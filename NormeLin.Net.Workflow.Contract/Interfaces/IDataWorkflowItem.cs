/*
 * Exposes typed context data for a workflow item; the type parameter lets each implementation pick
 * its own context shape.
 */
namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  /// <summary>
  /// Interface to access the ContextData, see remarks
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <remarks>
  /// The idea is to seve all sorts of processes and HTML elements in one big bucket that allows for fundamentally different requirements and there for a gread deal of freedom in choice of architecture so the big picture can be relied on without further restrictions. Therefor a public maintainer oftener then only some companies might be able to adapt to such Software-technology piece. The ContextEmployeeID might be changed to have more generic meaning and be of any type carryal a sort of key or id.
  /// </remarks>
  public interface IDataWorkflowItem<T>
  {
    /// <summary>
    /// Read-only, so consumers cannot replace the context through this interface.
    /// </summary>
    T ContextData { get; }
  }
}
