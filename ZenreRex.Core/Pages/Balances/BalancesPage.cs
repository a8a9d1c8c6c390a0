/*
 * Hosts a single BalanceList inside the master-detail base, with FormLayout's padding removed so
 * the list reaches the page edges; base(false) leaves it unwrapped by a ScrollView.
 */
using FreshMvvm;
using MR.Gestures;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using NormeLin.ApiModel.Access;
using NormeLin.Net.Security.Contract.Enums;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Balances
{
    public class BalancesPage : MasterDetailBasePage
    {
        public BalancesPage():base(false)
        {
            var list = new BalanceList();

            FormLayout.Padding = new Thickness(0, 0, 0, 0);
            FormLayout.Children.Add(list);
        }
    }
}
