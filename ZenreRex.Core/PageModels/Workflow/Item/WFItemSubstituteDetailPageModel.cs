/*
 * Lets the user choose a substitute from an employee list fetched from the API and tick roles from
 * the current user's responsibilities, then returns the choice to the calling page. Init shows the
 * HUD and starts two async loads. LoadSubstitutList fills ItemsSource for the picker and Employees
 * for the name lookup. LoadResponsibility fills Responsibility with unticked role wrappers.
 * SaveBooking reads SelectedValue and Responsibility, checks them, builds a SubstituteModel and
 * pops, while CancelBooking pops without a result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using FreshMvvm;
using Xamarin.Forms;

using NormeLin.ApiModel.Personal;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.Models.Workflow;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.SQL;

namespace ZenreRex.Core.PageModels.Workflow.Item
{
    /// <summary>
    /// Picker page where the user chooses one substitute and at least one role; the choice goes
    /// back to the calling page through PopPageModel.
    /// </summary>
    public class WFItemSubstituteDetailPageModel : NavigationBasePageModel
    {
        /// <summary>
        /// Holds EmployeeDataModel instances typed as object, so the picker can bind to them
        /// directly; SelectedValue is read back only through its string form.
        /// </summary>
        private ObservableCollection<object> _itemsSource;
        private List<EmployeeDataModel> _employees;
        private object _selectedValue;
        private ObservableCollection<Responsibility> _responsibility;

        #region Properties

        public ObservableCollection<object> ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (object.Equals(_itemsSource, value))
                    return;
                _itemsSource = value;
                RaisePropertyChanged("ItemsSource");
            }
        }

        private List<EmployeeDataModel> Employees
        {
            get { return _employees; }
            set
            {
                if (object.Equals(_employees, value))
                    return;
                _employees = value;
                // SaveBooking is notified as well, so bindings that depend on it are evaluated
                // again.
                RaisePropertyChanged("SaveBooking");
                RaisePropertyChanged("Employees");
            }
        }

        public object SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                if (object.Equals(_selectedValue, value))
                    return;
                _selectedValue = value;
                RaisePropertyChanged("SaveBooking");
                RaisePropertyChanged("SelectedValue");
            }
        }

        public ObservableCollection<Responsibility> Responsibility
        {
            get { return _responsibility; }
            set
            {
                if (object.Equals(_responsibility, value))
                    return;
                _responsibility = value;
                RaisePropertyChanged("SaveBooking");
                RaisePropertyChanged("Responsibility");
            }
        }

        public string Watermark
        {
            get { return _watermark; }
            set
            {
                if (string.Equals(_watermark, value, StringComparison.Ordinal))
                    return;
                _watermark = value;
                RaisePropertyChanged("Watermark");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// A new Command is built on every read, so raising a change for SaveBooking hands the
        /// binding a fresh command.
        /// </summary>
        public ICommand SaveBooking
        {
            get
            {
                return new Command(() =>
                {
                    // The selected value must parse as a positive integer employee ID. A value
                    // that isn't numeric makes Convert.ToInt32 throw.
                    if (SelectedValue != null && !string.IsNullOrEmpty(SelectedValue.ToString()) && Convert.ToInt32(SelectedValue.ToString()) > 0)
                    {
                        // Any with IsSelected == true requires at least one ticked role; an
                        // unloaded (null) Responsibility fails this test too.
                        if (Responsibility != null && Responsibility.Any(item => item.IsSelected == true))
                        {
                            // Example: SelectedValue "42" gives SubstituteID 42, Substitute the
                            // Employees name stored for ID 42, and Responsibility the Item of each
                            // ticked wrapper, in list order.
                            var selectedSubstitute = new SubstituteModel
                            {
                                SubstituteID = Convert.ToInt32(SelectedValue.ToString()),
                                Substitute = Employees.FirstOrDefault(x => x.EmployeeID == Convert.ToInt32(SelectedValue.ToString())).Name,
                                Responsibility = Responsibility.Where(item => item.IsSelected == true).Select(wrappedItem => wrappedItem.Item).ToList()
                            };
                            // Hands the new substitute to the caller's ReverseInit.
                            CoreMethods.PopPageModel(selectedSubstitute, false, true);
                        }
                        else
                        {
                            Dependencies.HUD.DisplayError(Resx.AppResources.NO_ROLE_SELECTED, 3000);
                        }
                    }
                    else
                    {
                        Dependencies.HUD.DisplayError(Resx.AppResources.NO_SUBSTITUTE_SELECTED, 3000);
                    }
                });
            }
        }

        public ICommand CancelBooking
        {
            get
            {
                return new Command(() =>
                {
                    // Pops without a result, so the caller receives no substitute and keeps
                    // whatever it had.
                    CoreMethods.PopPageModel(false, true);
                });
            }
        }

        #endregion

        #region Methods

        public override void Init(object initData)
        {
            base.Init(initData);

            Title = Resx.AppResources.SUBSTITUTE;

            // Both loads are started without being awaited and run at the same time; each one
            // reports its own server response on the HUD.
            Dependencies.HUD.Display();

            LoadSubstitutList();

            LoadResponsibility();
        }

        private async void LoadSubstitutList()
        {
            var status = "AK";

            var approvals = await FreshIOC.Container.Resolve<IApi>().GetStatusList(status, 0, false);

            // A failed call and an empty list both take the else branch, which leaves ItemsSource
            // and Employees as they were (null on the first load) and shows a no-substitutes
            // watermark.
            if (approvals.StatusCode == ApiStatusCode.Ok && approvals.StatusList?.Count() > 0)
            {
                var data = new ObservableCollection<object>();
                var filter = new List<EmployeeDataModel>();

                foreach (var item in approvals.StatusList)
                {
                    // Employees keeps "First Last" names for the result, while the picker shows
                    // "Last Affix, First".
                    filter.Add(new EmployeeDataModel(item.MitarbeiterID, item.Firstname + " " + item.Lastname));
                    data.Add(new EmployeeDataModel(item.MitarbeiterID, item.Lastname + (!string.IsNullOrEmpty(item.Name_Affix) ? " " + item.Name_Affix : "") + ", " + item.Firstname));
                }

                // Employees is assigned before ItemsSource, so the lookup list SaveBooking reads
                // is in place by the time the picker items appear.
                Employees = filter;
                ItemsSource = data;
                Watermark = "Wähle Vertreter";

                Dependencies.HUD.DisplayServerResponse(approvals, false);
            }
            else
            {
                Watermark = "Keine Vertreter geladen";
                Dependencies.HUD.DisplayServerResponse(approvals, false);
            }
        }

        private async void LoadResponsibility()
        {
            // Roles are fetched for the signed-in user's employee ID from SimpleStorage, not for
            // the chosen substitute, so they don't change when SelectedValue changes.
            var responsibilty = await FreshIOC.Container.Resolve<IApi>().GetResponsibility(SimpleStorage.CurrentUser.EmployeeID);
            // The response is shown before the status is checked, so a failed call is still
            // reported even though Responsibility stays unset.
            Dependencies.HUD.DisplayServerResponse(responsibilty, false);

            // With no roles returned, Responsibility stays null and SaveBooking reports that no
            // role is selected.
            if (responsibilty.StatusCode == ApiStatusCode.Ok && responsibilty.Responsibility?.Count() > 0)
            {
                // Each role is wrapped with IsSelected false, so the user has to tick at least one
                // before SaveBooking accepts; only the Item of each ticked wrapper goes into the
                // result.
                Responsibility = new ObservableCollection<Responsibility>(responsibilty.Responsibility.Select(item => new Responsibility()
                {
                    Item = item,
                    IsSelected = false
                }));
            }
        }
        #endregion

        /// <summary>
        /// Starts as the loading text; LoadSubstitutList replaces it with one of two fixed texts
        /// once the list call returns.
        /// </summary>
        private string _watermark = Resx.AppResources.LOAD_SUBSTITUTES;


    }
}
