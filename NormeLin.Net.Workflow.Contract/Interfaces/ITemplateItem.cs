/*
 * Template-side workflow element with its template, optional sub-template and user-defined flag.
 */
namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  public interface ITemplateItem : IWorkflowElementBase
  {
    int TemplateID { get; }
    int? SubTemplateID { get; }
    bool IsUserDefined { get; }
  }
}
