/*
 * Code-behind for a master-detail page whose XAML is compiled at build time and which exposes its
 * base page's model as a typed PresencePageModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;

using ZenreRex.Core.Pages.Base;


using ZenreRex.Core.Controls;
using ZenreRex.Core.Resx;
using Plugin.Messaging;
using Plugin.Connectivity;
using ZenreRex.Core.PageModels.Presence;

namespace ZenreRex.Core.Pages.Presence
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PresencePage : MasterDetailBasePage
    {
        /// <summary>
        /// The explicit cast throws if the attached model is some other type, while a null model
        /// comes back as null.
        /// </summary>
        public PresencePageModel PageModel => (PresencePageModel)this.GetModel();
        public PresencePage() : base(false)
        {
            InitializeComponent();
        }
    }
}
