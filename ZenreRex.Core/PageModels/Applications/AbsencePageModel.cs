/*
 * Shows the absence reasons available to one employee on one calendar date and opens the detail
 * page for the reason picked. Init takes a CalendarModel and starts LoadData, which fills
 * ItemsSource from the server. A tap or a left swipe on a reason pushes AbsenceDetailPageModel
 * with an AbsenceModel built from the employee, the date and that reason.
 */
using FreshMvvm;
using NormeLin.ApiModel.Common;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Models.Calendar;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Applications
{
    class AbsencePageModel : NavigationBasePageModel
    {
        #region Variables

        private CalendarModel dataModel;
        private ObservableCollection<AbsenceReasonModel> itemsSource;

        #endregion

        #region Properties

        public CalendarModel DataModel
        {
            get { return dataModel; }
            private set
            {
                if (object.Equals(dataModel, value)) return;
                dataModel = value;
                // Notifying the two command properties makes bindings read them again once the
                // data model is set.
                RaisePropertyChanged("TappedCommand");
                RaisePropertyChanged("SwipedCommand");
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<AbsenceReasonModel> ItemsSource
        {
            get { return itemsSource; }
            set
            {
                if (object.Equals(itemsSource, value)) return;
                itemsSource = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Commands

        public ICommand TappedCommand
        {
            get
            {
                return new Command(obj =>
                {
                    // A null parameter is ignored; the returned navigation task is discarded, and
                    // its errors go to ErrorHandling.ContinuationAction.
                    if (obj != null)
                    {
                        var selected = (AbsenceReasonModel)obj;
                        _ = CoreMethods.PushPageModel<AbsenceDetailPageModel>(new AbsenceModel(DataModel.EmployeeID, DataModel.Date, selected)).ContinueWith(ErrorHandling.ContinuationAction);
                    }
                });
            }
        }

        public ICommand SwipedCommand
        {
            get
            {
                return new Command(obj =>
                {
                    // Only a left swipe opens the detail page, and the reason comes from the
                    // BindingContext of the swiped cell, not from the list selection.
                    var swipeEvent = (MR.Gestures.SwipeEventArgs)obj;

                    if (swipeEvent.Direction == MR.Gestures.Direction.Left)
                    {
                        var selected = (AbsenceReasonModel)((MR.Gestures.ViewCell)swipeEvent.Sender).BindingContext;
                        _ = CoreMethods.PushPageModel<AbsenceDetailPageModel>(new AbsenceModel(DataModel.EmployeeID, DataModel.Date, selected)).ContinueWith(ErrorHandling.ContinuationAction);
                    }
                });
            }
        }

        #endregion

        #region Methods

        public override void Init(object initData)
        {
            base.Init(initData);
            // The title is set before the type check, so it shows even when initData is not a
            // CalendarModel.
            Title = AppResources.APPLICATION_OF_ABSENCE;

            if (initData is CalendarModel)
            {
                DataModel = initData as CalendarModel;
                LoadData();
            }
        }

        /// <summary>
        /// When a page pushed from here pops with data, this page pops as well and passes the data
        /// on; the detail page pops with true, so a finished application closes both pages.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            CoreMethods.PopPageModel(returnedData, false, false);
        }

        /// <summary>
        /// On an Ok response, a null or empty list shows a combined error for 3000 ms and leaves
        /// ItemsSource unchanged; a failed response shows the server result instead.
        /// </summary>
        public async void LoadData()
        {
            var response = await FreshIOC.Container.Resolve<IApi>().GetAbsenceList(DataModel.EmployeeID, DataModel.Date);
            if (response.StatusCode == ApiStatusCode.Ok)
            {
                if (response.AbsenceList == null || response.AbsenceList.Count() == 0)
                    HUD.DisplayError(AppResources.PROBLEM_WITH_SERVER + "\r\n" + AppResources.NO_UNITS_AVAILABLE, 3000);
                else
                    ItemsSource = new ObservableCollection<AbsenceReasonModel>(response.AbsenceList);
            }
            else
                HUD.DisplayServerResponse(response, false);
        }

        #endregion
    }
}
