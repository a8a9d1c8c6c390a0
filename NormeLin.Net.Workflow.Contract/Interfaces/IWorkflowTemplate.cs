/*
 * Read-only view of a workflow template: dirty, system and in-use flags, serialized item data,
 * title, the workflow class type it produces, and a demo flag.
 */
using System;
using NormeLin.Net.DataObjects.Contract.Interfaces;

namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  /// <summary>
  /// Vorlagendaten für Workflows.
  /// </summary>
  public interface IWorkflowTemplate
  {
    /// <summary>
    /// True after first save has been made after data has been changed.
    /// </summary>
    bool IsDirty { get; }
    bool IsSystemTemplate { get; }
    /// <summary>
    /// A bool here, while the net_WFTemplate row keeps InUse as a string.
    /// </summary>
    bool InUse { get; }
    /// <summary>
    /// Any custom data as Serialized entries per line 
    /// </summary>
    string ItemData { get; }
    /// <summary>
    /// Template title 
    /// </summary>
    string Title { get; }
    /// <summary>
    /// Type of the according Workflow
    /// </summary>
    Type WorkflowClassType { get; }

    bool IsDemo { get; }
  }
}
