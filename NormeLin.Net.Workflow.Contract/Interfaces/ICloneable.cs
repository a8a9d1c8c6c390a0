/*
 * Clone contract that copies an object onto a target workflow element, optionally marking the copy
 * dirty.
 */
namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  public interface ICloneable<T>
  {
    T Clone(IWorkflowElement CloneTo, bool setdirty = false);
  }
}
