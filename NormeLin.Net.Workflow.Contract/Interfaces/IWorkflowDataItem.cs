/*
 * Contract for one user-data value of a workflow item, built from or copied into a net_WFItemData
 * row. It exposes the value as a string together with its .NET type, label and template settings,
 * and tracks new and dirty state. It saves itself either as a new record or as an update, within a
 * data context and transaction supplied by the caller.
 */
using NormeLin.Net.DataObjects.Contract.Interfaces;
using NormeLin.Net.Security.Contract.Interfaces;
using NormeLin.Net.Workflow.Contract.DataClasses;
using System;
using System.Data;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{

  /// <summary>
  /// Copy takes a net_WFItemData row as its origin, while Clone produces another IWorkflowDataItem
  /// attached to a given element.
  /// </summary>
  public interface IWorkflowDataItem : ICopiable<net_WFItemData>, ICloneable<IWorkflowDataItem>
  {
    int ID { get; }
    int WorkflowID { get; }
    int WorkflowItemID { get; }
    /// <summary>
    /// sets value and (for custom data) pulls properties from DataClass to template, applies reserved words 
    /// </summary>
    /// <param name="value"></param>
    void SetValue(string value, bool setdirty = false);
    /// <summary>
    /// Takes one stored net_WFItemData row, the same row type that OriginData returns and Copy
    /// accepts.
    /// </summary>
    void MergeInlineDbData(net_WFItemData dbData);
    string Name { get; }
    /// <summary>
    /// Only set with templated dataitems. It identifies which item uses this userdata, templated for easier HTML handling. Post requests should use this field to survive more template workfields allocated by the same such items.
    /// </summary>
    string Command { get; }
    bool FromTemplate { get; }
    //Übersteuert IsDirty und sorgt für Update, wo sonst Delete-Insert ausgeführt werden
    bool UpdateOnly { get; set; }
    string Label { get; }
    //da resources Dynamisch vom Item übersteuert werden dürfen "oder muss"
    string LabelResourceKey { get; }
    bool Requiered { get; }
    bool ReadOnly { get; }
    bool IsEmpty { get; }
    int SortIndex { get; }
    System.Type GetValueType();
    string ToXml();
    bool IsNew { get; }
    string GetValue();
    DateTime? ErzeugtAm { get; }
    string ErzeugtVon { get; }
    bool IsDirty { get; }
    net_WFItemData OriginData { get; }
    /// <summary>
    /// Will insert a new record. Will throw an error if such a record already exists.
    /// </summary>
    /// <param name="dataContext"></param>
    /// <param name="transaction"></param>
    /// <param name="workflowID"></param>
    /// <param name="workflowItemID"></param>
    /// <param name="user"></param>
    /// <returns></returns>
    int SaveNew(IDataContext dataContext, IDbTransaction transaction, int workflowID, int workflowItemID, IUserBase user);
    /// <summary>
    /// Unlike SaveNew it takes no workflowID; both return an int and run under the given
    /// transaction.
    /// </summary>
    int SaveExisting(IDataContext dataContext, IDbTransaction transaction, int workflowItemID, IUserBase user);
  }
}
