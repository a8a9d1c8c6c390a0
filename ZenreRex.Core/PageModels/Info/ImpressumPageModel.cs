using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.PageModels.Info
{
    /// <summary>
    /// A page model which shows the imprint.
    /// </summary>
    class ImpressumPageModel : NavigationBasePageModel
    {
        public override void Init(object initData)
        {
            base.Init(initData);
            // Only the title is set; the page itself holds the imprint content.
            Title = AppResources.IMPRESSUM;
        }
    }
}
