/*
 * List of workflow elements owned by a parent workflow or template. It refuses duplicate entries
 * and looks items up by ID, recursing into container items, or by ItemType. ExecutionIsOptional
 * either aggregates the flag over all held items or sets it on every one of them.
 */
using System;
using System.Collections.Generic;
using NormeLin.Net.Workflow.Contract.Enums;
using NormeLin.Net.Workflow.Contract.Interfaces;

namespace NormeLin.Net.Workflow.Contract.DataClasses
{
  public class WorkflowItemList<TParent, TItem> : List<TItem> where TParent : class, IWorkflowBase where TItem : class, IWorkflowElementBase
  {
    /// <summary>
    /// Marked NonSerialized, so serializers that honor the attribute skip the reference back to the
    /// owner.
    /// </summary>
    [NonSerialized]
    TParent _Parent;
    public WorkflowItemList(TParent parent) { _Parent = parent; }

    protected TParent Parent { get { return _Parent; } }

    /// <summary>
    /// Hides List.Add with new, so the duplicate check runs only when the call is made through this
    /// type, not through List&lt;TItem&gt; or IList.
    /// </summary>
    public new void Add(TItem item) {
      if (Contains(item))
        throw new ApplicationException("Workflow item added twice");
      base.Add(item);
    }
    public bool ExecutionIsOptional {
      // An empty list counts as optional; otherwise the result is true only when every item is
      // optional.
      get {
        for (int d = 0; d < Count; d++) {
          if (!this[d].ExecutionIsOptional)
            return false;
        }
        return true;
      }
      set {
        for (int d = 0; d < Count; d++) {
          this[d].ExecutionIsOptional = value;
        }
      }
    }
    public TItem GetItemByID(int id, bool recursive = true) {
      for (int d = 0; d < Count; d++) {
        if (this[d].ID == id)
          return this[d];
        // Each item's own ID is checked before its children, and its children before the next
        // sibling, so the search is depth-first in list order. A match that is not a TItem becomes
        // null through as, and the search goes on.
        if (recursive && this[d] is IWorkflowContainerItem) {
          TItem item = (this[d] as IWorkflowContainerItem).GetItemByID(id, recursive) as TItem;
          if (item != null)
            return item;
        }
      }
      return null;
    }
    public TItem GetItemByType(ItemType type) {
      for (int d = 0; d < Count; d++) {
        if (this[d].Typ == type)
          return this[d];
      }
      // Returns the first match in list order; with no match it throws ArgumentException, whose
      // message depends on whether TItem is exactly IWorkflowElementBase.
      if (typeof(TItem).Equals(typeof(IWorkflowElementBase)))
        throw new ArgumentException(String.Format("Workflow: item with type {0} not found", type), "type");
      else
        throw new ArgumentException(String.Format("Workflowtemplate: item with type {0} not found", type), "type");
    }
  }
}
