/*
 * Builds the balance list for the current employee from two server sources, vacancy and terminal
 * balances. Each source is fetched only when the stored access rights allow its list view. Rows
 * are gathered in a fresh collection and assigned to ItemsSource in one step once both sources are
 * done. When neither right is granted, the list holds a single not-permitted row. Init starts the
 * first load, and the refresh command reloads the list.
 */
using System;
using ZenreRex.Core.PageModels.Base;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using ZenreRex.Core.Models.Authentication;
using System.Globalization;
using NormeLin.Net.Security.Contract.Enums;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Access;
using System.Windows.Input;
using FreshMvvm;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.SQL;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.PageModels.Balances
{
    class BalancesPageModel : MasterDetailBasePageModel
    {
        ObservableCollection<LabeledStringValue> _itemsSource;
        public ObservableCollection<LabeledStringValue> ItemsSource
		{
            get { return _itemsSource; }
			set
			{
				// Equals compares references here, so each load's new collection always raises the
				// change.
				if (Equals(_itemsSource, value))
				{
					return;
				}
				_itemsSource = value;
				RaisePropertyChanged("ItemsSource");
			}
		}

        bool _isRefreshing;
        public bool IsRefreshingProperty
		{
			get { return _isRefreshing; }
			set
			{
				if (_isRefreshing == value)
				{
					return;
				}
				_isRefreshing = value;
                RaisePropertyChanged("IsRefreshingProperty");
			}
		}

        /// <summary>
        /// A new Command is built on every read; the refresh flag is cleared when LoadData has
        /// finished.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await LoadData();
                    IsRefreshingProperty = false;
                });
            }
        }

		//// INIT
        public override void Init(object initData)
		{
			base.Init(initData);
            // The load starts without being awaited, so Init returns before the server calls
            // finish and the list fills in later.
            LoadData();
		}

        //// LOAD DATA
        async System.Threading.Tasks.Task LoadData()
        {
            // Rows go into a local collection that is assigned only at the end, so ItemsSource
            // never holds a half-built list.
            ObservableCollection<LabeledStringValue> balanceItems = new ObservableCollection<LabeledStringValue>();

            if (DataType.IsAllowed(SimpleStorage.Access, new AccessModel(FunctionAreaKey.BalanceVacancyListView.ToString(), new AccessFlag { ListView = true })))
            {
                ApiResultBalances result = await FreshIOC.Container.Resolve<IApi>().GetBalancesVacancy(SimpleStorage.CurrentUser.EmployeeID);
                HUD.DisplayServerResponse(result);
                // A non-Ok result adds no rows from this source, but the terminal section below
                // still runs.
                if (result.StatusCode == ApiStatusCode.Ok)
                {
                    foreach (LabeledStringValue item in result.Values)
                    {
                        // Values arrive in invariant culture and are shown with two decimals in
                        // the current culture. For example, "2.5" becomes "2.50", or "2,50" under
                        // a comma-decimal culture. The label gets " [Tg]" appended.
                        balanceItems.Add(new LabeledStringValue()
                        {
                            Label = item.Label + " [Tg]",
                            Value = string.Format("{0:#0.00}", double.Parse(item.Value, CultureInfo.InvariantCulture))
                        });
                    }
                }
            }

            if (DataType.IsAllowed(SimpleStorage.Access, new AccessModel(FunctionAreaKey.BalanceTerminalListView.ToString(), new AccessFlag { ListView = true })))
            {
                ApiResultBalances result = await FreshIOC.Container.Resolve<IApi>().GetBalancesTerminal(SimpleStorage.CurrentUser.EmployeeID);
                HUD.DisplayServerResponse(result);
                if (result.StatusCode == ApiStatusCode.Ok)
                {
                    foreach (LabeledStringValue item in result.Values)
                    {
                        // A value with a space is split into number and unit, and the unit moves
                        // into the label. Example: label "X" with "12:30 h" becomes "X [h]" and
                        // "12:30". Only the first two space-separated parts are used.
                        if (item.Value.Contains(" "))
                        {
                            balanceItems.Add(new LabeledStringValue()
                            {
                                Label = item.Label + " [" + item.Value.Split(' ')[1] + "]",
                                Value = item.Value.Split(' ')[0]
                            });
                        }
                        else
                        {
                            balanceItems.Add(new LabeledStringValue()
                            {
                                Label = item.Label,
                                Value = item.Value
                            });
                        }
                    }
                }
            }

            // Both rights are checked again. With neither list view allowed, one row with the
            // not-permitted text and an empty value is shown instead of an empty list.
            if (!DataType.IsAllowed(SimpleStorage.Access, new AccessModel(FunctionAreaKey.BalanceVacancyListView.ToString(), new AccessFlag { ListView = true })) && 
                !DataType.IsAllowed(SimpleStorage.Access, new AccessModel(FunctionAreaKey.BalanceTerminalListView.ToString(), new AccessFlag { ListView = true })))
            {
                balanceItems.Add(new LabeledStringValue()
                {
                    Label = AppResources.ERROR_FUNCTION_NOT_PERMITTED,
                    Value = ""
                });
            }

            ItemsSource = balanceItems;
        }
    }
}
