/*
 * Same as its base WFItemBasePage: the empty constructor adds no content or behaviour.
 */
namespace ZenreRex.Core.Pages.Workflow.Item
{
    using Extensions;
    using Resx;
    using static SQL.SimpleStorage;

    class WFItemSubstitutePage:WFItemBasePage
    {
        public WFItemSubstitutePage()
        {
            
        }
    }
}
