/*
 * Contract for copying values from an origin object into this one, optionally marking it dirty.
 */
namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  public interface ICopiable<T>
  {
    void Copy(T origin, bool setdirty = false);
  }
}
