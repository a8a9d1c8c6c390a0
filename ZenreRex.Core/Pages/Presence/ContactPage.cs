/*
 * Lists an emergency contact's fields as read-only labels, each bound to a path under the page
 * model's DataModel. The name and address have no heading; the other fields sit under a small bold
 * title.
 */
using Xamarin.Forms;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.Pages.Presence
{
    /// <summary>An emergency contact: name, address, numbers and remark.</summary>
    class ContactPage : NavigationBasePage
    {
        public ContactPage()
        {
            Add(null, "DataModel.Name", 17);
            Add(null, "DataModel.StreetNo");
            Add(null, "DataModel.PlzCity");
            Add(AppResources.PHONE, "DataModel.Phone");
            Add(AppResources.MOBILE, "DataModel.Mobile");
            Add(AppResources.EMAIL, "DataModel.Email");
            Add(AppResources.COMMENT, "DataModel.Bemerkung");
        }

        /// <summary>
        /// A title label is added only for a non-null title. The value label starts empty and gets
        /// its text from the binding, at size 14 unless a size is given, such as 17 for the name.
        /// </summary>
        void Add(string title, string path, double size = 14)
        {
            if (title != null)
                FormLayout.Children.Add(Form.Label(title, 12, FontAttributes.Bold));
            FormLayout.Children.Add(Form.Label("", size).WithBinding(Label.TextProperty, path));
        }
    }
}
