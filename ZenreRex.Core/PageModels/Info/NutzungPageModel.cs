using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.PageModels.Info
{
    /// <summary>
    /// A page model which shows the general terms of use.
    /// </summary>
    class NutzungPageModel : NavigationBasePageModel
    {
        public override void Init(object initData)
        {
            base.Init(initData);
            // Only the title is set; the page itself holds the terms of use.
            Title = AppResources.TERMS_OF_USE;
        }
    }
}
