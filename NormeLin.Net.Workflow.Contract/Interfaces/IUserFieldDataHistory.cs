/*
 * Lets an element answer whether its user field data is the latest for the given user.
 */
using NormeLin.Net.Security.Contract.Interfaces;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  /// <summary>
  /// IWorkflowElement may implement this interface.
  /// </summary>
  public interface IUserFieldDataHistory 
  {
    bool IsLatestUserFieldData(IUserBase ContextEmployeeID);
  }

}
