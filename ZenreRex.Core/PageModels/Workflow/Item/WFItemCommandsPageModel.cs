/*
 * Adds nothing to the base; WorkflowItemsPageModel opens it for many executable item types.
 */
using NormeLin.ApiModel.Application;
using NormeLin.ApiModel.Workflow;
using NormeLin.Net.Workflow.Contract.Enums;

namespace ZenreRex.Core.PageModels.Workflow.Item
{
    internal class WFItemCommandsPageModel : WFItemBasePageModel
    {
    }
}
