using FreshMvvm;
using ZenreRex.Core.Models.Base;
using ZenreRex.Core.SQL;

namespace ZenreRex.Core.PageModels.Base
{
    /// <summary>
    /// Common base of the page models: the page title and the colours the pages bind.
    /// </summary>
    public abstract class BasePageModel : FreshBasePageModel
    {
        string _title;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        public ColorSet ColorSet => SimpleStorage.ColorSet;
    }

    /// <summary>
    /// Base of the pages pushed onto a navigation.
    /// </summary>
    public abstract class NavigationBasePageModel : BasePageModel
    {
    }

    /// <summary>
    /// Base of the login pages before the main container.
    /// </summary>
    public abstract class AuthenticationBasePageModel : BasePageModel
    {
        public bool EnableCheckServer { get; set; } = true;
    }
}
