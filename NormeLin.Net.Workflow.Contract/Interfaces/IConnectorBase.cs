/*
 * Contract for a connector that links workflow items within one parent. It reports the items
 * before and after it and whether a given item sits on either side. It saves itself under a user
 * and a transaction, and IsNew and IsDirty track its persistence state.
 */
using NormeLin.Net.Security.Contract.Interfaces;
using NormeLin.Net.Workflow.Contract.DataClasses;
using System.Data;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  public interface IConnectorBase<TParent, TItem> where TParent : class, IWorkflowBase where TItem : class, IWorkflowElementBase
  {
    int ID { get; set; }
    WorkflowItemList<TParent, TItem> GetPreviousItems();
    WorkflowItemList<TParent, TItem> GetPostItems();
    void Save(IUserBase user, IDbTransaction transaction);
    int ParentID { get; }
    bool IsNew { get; }
    bool IsDirty { get; set; }
    bool Enabled { get; }
    bool HasPreviousItem(TItem item);
    bool HasPostItem(TItem item);
    TParent Parent { get; }
    string ConnectionData { get; }
  }
}
