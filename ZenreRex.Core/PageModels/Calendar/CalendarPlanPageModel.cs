/*
 * Shows one employee's planned times as one line of text per day of a month, with month stepping
 * and switches to the other calendar views. Init picks either the employee passed in or the
 * current user, then loads. Each month change reloads from the server.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using FreshMvvm;
using Xamarin.Forms;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.SQL;

namespace ZenreRex.Core.PageModels.Calendar
{
    /// <summary>
    /// The plan calendar of an employee: the planned times of each day of the month.
    /// </summary>
    internal class CalendarPlanPageModel : MasterDetailBasePageModel
    {
        /// <summary>
        /// Always the first of a month, so AddMonths keeps it on the first.
        /// </summary>
        DateTime _month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        ObservableCollection<string> _itemsSource = new ObservableCollection<string>();

        public int EmployeeID { get; private set; }
        public ObservableCollection<string> ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (Equals(_itemsSource, value)) return;

                _itemsSource = value;

                RaisePropertyChanged();
            }
        }

        public ICommand PreviousMonth => new Command(() => { _month = _month.AddMonths(-1); LoadData(); });
        public ICommand NextMonth => new Command(() => { _month = _month.AddMonths(1); LoadData(); });
        public ICommand PushCalendar => new Command(() => Switch(CalendarType.Default));
        public ICommand PushCalendarList => new Command(() => Switch(CalendarType.List));

        public override void Init(object initData)
        {
            base.Init(initData);
            // A colleague's calendar arrives as EmployeeDataModel and takes its name as the title.
            // Without one, the title stays as the menu container sets it.
            if (initData is EmployeeDataModel employee)
            {
                Title = employee.Name;
                EmployeeID = employee.EmployeeID;
            }
            else
                EmployeeID = SimpleStorage.CurrentUser.EmployeeID;
            LoadData();
        }

        /// <summary>The own calendar changes in the menu; a colleague's is replaced on the stack.</summary>
        async void Switch(CalendarType type)
        {
            // Stored first, so the menu container's Resolve builds the chosen calendar page.
            SimpleStorage.CalenderType = type;
            if (EmployeeID == SimpleStorage.CurrentUser.EmployeeID)
            {
                Messaging.ChangePage(AppPage.Calendar);
                return;
            }
            // Any type other than List pushes CalendarPageModel, and the colleague and title carry
            // over.
            if (type == CalendarType.List)
                await CoreMethods.PushPageModel<CalendarListPageModel>(new EmployeeDataModel(EmployeeID, Title));
            else
                await CoreMethods.PushPageModel<CalendarPageModel>(new EmployeeDataModel(EmployeeID, Title));
            // The new page is pushed before this one is removed from the stack, so it replaces
            // this page.
            CoreMethods.RemoveFromNavigation<CalendarPlanPageModel>();
        }

        async void LoadData()
        {
            HUD.Display();
            // The range runs from the first day to the last. For example, the first of a 31-day
            // month gives AddMonths(1).AddDays(-1), the 31st.
            var result = await FreshIOC.Container.Resolve<IApi>().GetPlanCalender(EmployeeID, _month, _month.AddMonths(1).AddDays(-1));
            HUD.DisplayServerResponse(result);
            // A non-Ok result keeps the previous list. Days are sorted by date, and TrimEnd
            // removes the trailing space of a day with no entries.
            if (result.StatusCode == ApiStatusCode.Ok)
                ItemsSource = new ObservableCollection<string>(result.Calendar.OrderBy(d => d.Key)
                    .Select(d => $"{d.Key:ddd dd.MM.yyyy} {string.Join(", ", d.Value.Calendar.Select(e => e.Text))}".TrimEnd()));
        }
    }
}
