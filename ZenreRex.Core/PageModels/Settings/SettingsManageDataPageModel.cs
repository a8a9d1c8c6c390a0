/*
 * Lets the user choose which groups of data (booking info, the employee list with optional images,
 * balances, calendar and projects) are downloaded for offline use, then downloads them or clears
 * them again. Init first sets each group's ...Visible flag from the user's access rights, then
 * restores the checkboxes from the stored offline settings. LoadOffline fetches a group only when
 * both its visible flag and its checkbox are true, so Init must have run before the command is
 * used. The requests run while the Api's offline-cache flag is on, and afterwards the groups that
 * were fetched are stored as the new offline settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FreshMvvm;
using Plugin.Messaging;
using Plugin.Permissions.Abstractions;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Projects;
using NormeLin.Net.Common.Contract.Enums;
using NormeLin.Net.Security.Contract.Enums;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Settings {
    internal class SettingsManageDataPageModel : NavigationBasePageModel {
        /// <summary>
        /// Each group pairs a checkbox field with a ...Visible field; the visible field comes only
        /// from access rights in Init and gates both the download and what LoadOffline stores
        /// afterwards.
        /// </summary>
        private bool _bookingInfo;
        private bool _bookingInfoVisible;
        private bool _employeeList;
        private bool _employeeListVisible;
        private bool _employeesImage;
        private bool _balances;
        private bool _balancesVisible;
        private bool _calendar;
        private bool _calendarVisible;
        private bool _projects;
        private bool _projectsVisible;

        //*********************************************************************
        // Properties
        public bool BookingInfo {
            get => _bookingInfo;
            set {
                if (_bookingInfo == value)
                    return;
                _bookingInfo = value;
                RaisePropertyChanged("BookingInfo");
            }
        }

        public bool BookingInfoVisible {
            get => _bookingInfoVisible;
            set {
                if (_bookingInfoVisible == value)
                    return;
                _bookingInfoVisible = value;
                RaisePropertyChanged("BookingInfoVisible");
            }
        }

        public bool EmployeeList {
            get => _employeeList;
            set {
                if (_employeeList == value)
                    return;
                _employeeList = value;
                RaisePropertyChanged("EmployeeList");
            }
        }

        public bool EmployeeListVisible {
            get => _employeeListVisible;
            set {
                if (_employeeListVisible == value)
                    return;
                _employeeListVisible = value;
                RaisePropertyChanged("EmployeeListVisible");
            }
        }

        /// <summary>
        /// EmployeesImage has no visible flag of its own; LoadOffline reads it only inside the
        /// employee-list download.
        /// </summary>
        public bool EmployeesImage {
            get => _employeesImage;
            set {
                if (_employeesImage == value)
                    return;
                _employeesImage = value;
                RaisePropertyChanged("EmployeesImage");
            }
        }

        public bool Balances {
            get => _balances;
            set {
                if (_balances == value)
                    return;
                _balances = value;
                RaisePropertyChanged("Balances");
            }
        }

        public bool BalancesVisible {
            get => _balancesVisible;
            set {
                if (_balancesVisible == value)
                    return;
                _balancesVisible = value;
                RaisePropertyChanged("BalancesVisible");
            }
        }

        public bool Calendar {
            get => _calendar;
            set {
                if (_calendar == value)
                    return;
                _calendar = value;
                RaisePropertyChanged("Calendar");
            }
        }

        public bool CalendarVisible {
            get => _calendarVisible;
            set {
                if (_calendarVisible == value)
                    return;
                _calendarVisible = value;
                RaisePropertyChanged("CalendarVisible");
            }
        }

        public bool Projects {
            get => _projects;
            set {
                if (_projects == value)
                    return;
                _projects = value;
                RaisePropertyChanged("Projects");
            }
        }

        public bool ProjectsVisible {
            get => _projectsVisible;
            set {
                if (_projectsVisible == value)
                    return;
                _projectsVisible = value;
                RaisePropertyChanged("ProjectsVisible");
            }
        }

        //*********************************************************************
        // Commands
        public Command LoadOffline => new Command(async () => {
            try {
                // Returning here still runs the finally block, which only switches off a cache
                // flag that has not been switched on yet.
                if (!SimpleStorage.CurrentUser.HasCredentials())
                    return;
                // Declining the confirmation leaves the cache and the stored settings unchanged.
                var message = await CoreMethods.DisplayAlert("Offlinedaten laden", "Sie sollten größere Datenmengen ausschließlich im Wi-Fi laden. Vorgang fortsetzen?", AppResources.YES, AppResources.NO);
                if (!message)
                    return;

                // Every request below runs with this flag on; the finally block switches it off
                // again even when a request throws, so later normal requests do not run with it.
                FreshIOC.Container.Resolve<IApi>().UseOfflineCache = true;

                HUD.DisplayProgress("Loading 0%", 0);
                if (BookingInfoVisible && BookingInfo) {
                    await FreshIOC.Container.Resolve<IApi>().GetTerminalAbsenceReasonsIn();
                    await FreshIOC.Container.Resolve<IApi>().GetTerminalAbsenceReasonsOut();
                    await FreshIOC.Container.Resolve<IApi>().GetLastBookings(SimpleStorage.CurrentUser.EmployeeID);
                }

                if (EmployeeListVisible && EmployeeList) {
                    // The status list drives a per-employee loop that fetches details and
                    // substitutes. The image is fetched only when requested and the employee
                    // request returned Ok, using the employee's picture timestamp or the default
                    // DateTime when there is none.
                    ApiResultStatusList employees = await FreshIOC.Container.Resolve<IApi>().GetStatusList("AK", 0, false);
                    var i = 0;
                    foreach (var employee in employees.StatusList) {
                        // Progress runs from 0 to under 80% across the employees: with 40 entries
                        // and i = 10, 80 / 40 * 10 = 20, shown as "Loading 20%". An empty list
                        // skips the loop, so the count is never used as a divisor.
                        HUD.DisplayProgress("Loading " + ((int)((double)80 / employees.StatusList.Count() * i)).ToString() + "%", (int)((double)80 / employees.StatusList.Count() * i));
                        ApiResultEmployee emp = await FreshIOC.Container.Resolve<IApi>().GetEmployee(employee.MitarbeiterID);
                        await FreshIOC.Container.Resolve<IApi>().GetSubstitutes(employee.MitarbeiterID);
                        if (EmployeesImage)
                            if (emp.StatusCode == ApiStatusCode.Ok)
                                await FreshIOC.Container.Resolve<IApi>().GetUserImage(employee.MitarbeiterID, emp.Employee.BildZeitpunkt.GetValueOrDefault());
                        i++;
                    }
                    // After the per-employee requests, a second status list with different
                    // arguments and the unit list are fetched as well.
                    await FreshIOC.Container.Resolve<IApi>().GetStatusList("", 0, true);
                    await FreshIOC.Container.Resolve<IApi>().GetUnitList("FUNC_SP");
                }
                if (BalancesVisible && Balances) {
                    // Both balance requests are for the logged-in user's own employee ID.
                    await FreshIOC.Container.Resolve<IApi>().GetBalancesTerminal(SimpleStorage.CurrentUser.EmployeeID);
                    await FreshIOC.Container.Resolve<IApi>().GetBalancesVacancy(SimpleStorage.CurrentUser.EmployeeID);
                }
                if (ProjectsVisible && Projects)
                    await FreshIOC.Container.Resolve<IApi>().GetFavoriteProjects();
                if (CalendarVisible && Calendar) {
                    // The same requests as the calendar pages make when they open: the month
                    // calendar of the current month and the calendar list around today.
                    var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    // The resolved Api must also implement IApiV2, or the cast throws
                    // InvalidCastException; the finally block still resets the cache flag in that
                    // case.
                    await ((IApiV2)FreshIOC.Container.Resolve<IApi>()).GetCalender(SimpleStorage.CurrentUser.EmployeeID, month, month.AddMonths(1).AddDays(-1),
                        new List<EintragsTyp>() { EintragsTyp.Urlaub, EintragsTyp.Fehlzeit, EintragsTyp.Arbeitszeit, EintragsTyp.Feiertag });
                    // The list range uses the day counts set on the settings page: with 7 days
                    // before and 14 after, it covers today minus 7 through today plus 14.
                    await ((IApiV2)FreshIOC.Container.Resolve<IApi>()).GetCalenderList(SimpleStorage.CurrentUser.EmployeeID, DateTime.Today.AddDays(-SimpleStorage.CalendarListDaysBefore), DateTime.Today.AddDays(SimpleStorage.CalendarListDaysAfter),
                        new List<EintragsTyp> { EintragsTyp.FehlzeitAntrag, EintragsTyp.Dienstplan, EintragsTyp.AntragDienstreise, EintragsTyp.NachtragArbeitszeit });
                }

                // Stores only the groups that were actually downloaded: a group hidden by access
                // rights is saved as false even if its checkbox was on, and the image flag is
                // saved together with the employee-list checkbox.
                SimpleStorage.OfflineSettings = new Models.Settings.OfflineSettings {
                    BookingInfo = BookingInfoVisible && BookingInfo,
                    EmployeeList = EmployeeListVisible && EmployeeList,
                    EmployeesImage = EmployeeList && EmployeesImage,
                    Balances = BalancesVisible && Balances,
                    Calendar = CalendarVisible && Calendar,
                    Projects = ProjectsVisible && Projects
                };
                // Reached only when every request above completed without throwing.
                HUD.DisplaySuccess(AppResources.MESSAGE_SYNCHRONIZED, 3000);
            }
            finally {
                FreshIOC.Container.Resolve<IApi>().UseOfflineCache = false;
            }
        });

        public Command ClearCache => new Command(async () => {
            // Declining keeps both the cached data and the stored settings.
            var message = await CoreMethods.DisplayAlert("Cache leeren", "Offlinedaten wirklich löschen?", AppResources.YES, AppResources.NO);
            if (!message)
                return;
            // The cache is cleared first, then the stored settings are replaced by a new default
            // object and read back, so the checkboxes show what is now stored; the visible flags
            // stay as Init set them.
            await OfflineCacheModel.ClearAll();
            SimpleStorage.OfflineSettings = new Models.Settings.OfflineSettings();
            var settings = SimpleStorage.OfflineSettings;
            BookingInfo = settings.BookingInfo;
            EmployeeList = settings.EmployeeList;
            EmployeesImage = settings.EmployeesImage;
            Balances = settings.Balances;
            Calendar = settings.Calendar;
            Projects = settings.Projects;
        });
        //*********************************************************************
        // Public Methodes
        public override void Init(object initData) {
            base.Init(initData);
            Title = AppResources.MANAGE_OFFLINE_DATA;
            // Booking info needs the Create right on FunctionAreaKey.ANWE.
            BookingInfoVisible = SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.ANWE.ToString(), new AccessFlag { Create = true }));
            // A group becomes visible when its mobile control grants Execute or ListView and its
            // function area grants the right checked last.
            EmployeeListVisible = (SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.MOBIL_STATUSDETAIL.ToString(), new AccessFlag { Execute = true })) || SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.MOBIL_STATUSDETAIL.ToString(), new AccessFlag { ListView = true }))) && SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.BASM.ToString(), new AccessFlag { ListView = true }));
            // Because && binds tighter than ||, ListView on HREZ alone makes balances visible
            // without the MOBIL_SALDEN and SALD checks.
            BalancesVisible = (SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.MOBIL_SALDEN.ToString(), new AccessFlag { Execute = true })) || SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.MOBIL_SALDEN.ToString(), new AccessFlag { ListView = true }))) && SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.SALD.ToString(), new AccessFlag { ListView = true })) || SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.HREZ.ToString(), new AccessFlag { ListView = true }));
            CalendarVisible = (SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.MOBIL_MONATSKALENDER.ToString(), new AccessFlag { Execute = true })) || SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.MOBIL_MONATSKALENDER.ToString(), new AccessFlag { ListView = true }))) && SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.CALE.ToString(), new AccessFlag { ListView = true }));
            // Projects need the Create right on PRJR rather than ListView.
            ProjectsVisible = (SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.MOBIL_PROJECTBOOKING.ToString(), new AccessFlag { Execute = true })) || SimpleStorage.Access.IsAllowed(new AccessModel(MAPControlsKey.MOBIL_PROJECTBOOKING.ToString(), new AccessFlag { ListView = true }))) && SimpleStorage.Access.IsAllowed(new AccessModel(FunctionAreaKey.PRJR.ToString(), new AccessFlag { Create = true }));
            // The checkboxes are restored after visibility is set; a stored true for a group that
            // is now hidden stays checked but is ignored by LoadOffline.
            var settings = SimpleStorage.OfflineSettings;
            BookingInfo = settings.BookingInfo;
            EmployeeList = settings.EmployeeList;
            EmployeesImage = settings.EmployeesImage;
            Balances = settings.Balances;
            Calendar = settings.Calendar;
            Projects = settings.Projects;
        }
    }
}
