/*
 * Properties shared by workflows and templates: identity; audit fields for creating, changing and
 * deleting users and dates; dirty and new state for saving; accessing roles; workflow type,
 * display name and title; and a demo flag.
 */
using NormeLin.Net.Workflow.Contract.DataClasses;
using NormeLin.Net.Workflow.Contract.Enums;
using System;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  /// <summary>
  /// Interface for all classes deriving from IWorkflowBase.
  /// </summary>
  public interface IWorkflowBase
  {
    /// <summary>
    /// Workflow id or zero if not saved yet
    /// </summary>
    int ID { get; }
    bool IsDirty { get; set; }
    int CreatingUserID { get; set; }
    DateTime CreatingDate { get; set; }
    int LastChangingUserID { get; set; }
    /// <summary>
    /// DeletingDate and DeletingUserID are non-nullable here, whereas the net_WF and net_WFTemplate
    /// rows hold DeletedAt and DeletedBy as nullable.
    /// </summary>
    DateTime DeletingDate { get; set; }
    int DeletingUserID { get; set; }
    /// <summary>
    /// True when the workflow has never been saved before.
    /// </summary>
    bool IsNew { get; }
    /// <summary>
    /// Only these roles of current user can fetch any properties
    /// </summary>
    string[] AccessingRoles { get; }
    /// <summary>
    /// All allowed Workflowtypes that may use this Template 
    /// </summary>
    WorkflowType WorkflowType { get; }
    /// <summary>
    /// Returns the type (name) to be displayed by UI forms.
    /// </summary>
    /// <value>
    /// The type of the display.
    /// </value>
    string DisplayTypeName { get; }
    /// <summary>
    /// Title or description 
    /// </summary>
    string Title { get; set; }

    bool IsDemo { get; }
  }
}
