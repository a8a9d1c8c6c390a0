/*
 * Contract that exposes a typed result a workflow gathers during execution; the result can be read
 * but not set through this interface.
 */
namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  /// <summary>
  /// An Workflow sometimes can gather some globally useful information on execution time, mirroring the Status the result depicts a restult name, id, fileid etc.   
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public interface IExecutionResult<T>
  {
    T ExecutionResult { get; }
  }

}
