/*
 * Shows a single AbsenceList filling the form layout with no padding. The list takes the page's
 * binding context.
 */
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Applications
{
    internal class AbsencePage : NavigationBasePage
    {
        public AbsencePage()
        {

            Label label = new Label();
            AbsenceList list = new AbsenceList();

            FormLayout.Padding = new Thickness(0, 0, 0, 0);
            FormLayout.Children.Add(list);

        }
    }
}
