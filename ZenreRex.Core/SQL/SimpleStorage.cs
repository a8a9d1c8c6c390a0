/*
 * Keeps the app's settings in static properties, each loaded on first read from a SettingModel row
 * and then served from a nullable or reference field. Every property except User works the same
 * way: its getter calls StoreGetOrCreate, which blocks on SettingModel.Find and either
 * deserializes the stored JSON or inserts the given default, and its setter calls StorePut to
 * serialize and upsert the row before updating the field. A key string links a getter, its setter
 * and Logout, so it must be spelled the same in all three. Logout calls StoreDelete for the
 * per-user keys and resets their fields to null, so the next read falls back to the defaults and
 * stores them again.
 */
using Newtonsoft.Json;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Units;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Dependencies.Interfaces;
using ZenreRex.Core.Models.Authentication;
using ZenreRex.Core.Models.Base;
using ZenreRex.Core.Models.Booking;
using ZenreRex.Core.Models.Settings;
using ZenreRex.Core.SQL.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZenreRex.Core.SQL
{
    /// <summary>
    /// Settings cached in static fields and persisted as JSON strings in SettingModel rows keyed by
    /// name.
    /// </summary>
    public static class SimpleStorage
    {
        /// <summary>
        /// A null field means the value has not been loaded yet; Logout sets selected fields back
        /// to null to force a fresh read.
        /// </summary>
        private static List<AccessModel> _access;
        private static string _appManufacturer;
        private static CalendarType? _calenderType;
        private static ColorSet _colorSet;
        private static AppPage? _currentPage;
        private static ServerModel _currentServer;
        private static SUPPORTED_API? _currentApi;
        private static UserModel _currentUser;
        private static bool? _imagesWiFiOnly;
        private static bool? _isLoggedIn;
        private static OrgUnitModel _lastUnitFilter;
        private static bool? _sortAscending;
        private static string _sortParameter;
        private static bool? _loadImages;
        private static bool? _offlineModus;
        private static OfflineSettings _offlineSettings;
        private static TerminalAbsenceReason[] _terminalAbsenceReasonsIn;
        private static TerminalAbsenceReason[] _terminalAbsenceReasonsOut;
        private static int? _calendarListDaysBefore;
        private static int? _calendarListDaysAfter;
        private static DateTimeOffset? _serverDateTime;

        /// <summary>
        /// Falls back to the device clock when nothing is stored, and that value is persisted as
        /// well.
        /// </summary>
        public static DateTimeOffset ServerDateTime
        {
            get
            {
                // The field is filled at most once per load, so later reads return the cached time
                // and not a new device time.
                if (_serverDateTime == null)
                    _serverDateTime = StoreGetOrCreate<DateTimeOffset>("serverDateTime", DateTimeOffset.Now);
                return (DateTimeOffset)_serverDateTime;
            }
            set
            {
                // The row is written before the field changes, and the field is set without
                // waiting for the write to finish.
                StorePut("serverDateTime", value);
                _serverDateTime = value;
            }
        }

        /// <summary>
        /// These are public mutable statics, so any code that assigns them changes the value for
        /// all later readers.
        /// </summary>
        public static string DB_NAME = "DB.Database.sqlite";
        /// <summary>
        /// The arguments are hours, minutes and seconds, so this is 20 seconds.
        /// </summary>
        public static TimeSpan API_TIMEOUT = new TimeSpan(0, 0, 20);

        /// <summary>
        /// Reads a stored setting, or inserts the default and returns it when the key is absent.
        /// Blocks on the lookup with Result.
        /// </summary>
        private static T StoreGetOrCreate<T>(string key, T defaultValue)
        {
            // Both branches below overwrite this, so default(T) is never what gets returned.
            T result = default(T);

            // Blocking with Result means a failed lookup surfaces here as an exception wrapped in
            // an AggregateException.
            SettingModel setting = SettingModel.Find(key).Result;
            if (setting == null)
            {
                // The default is stored in the same JSON form that the else branch reads back, so
                // later reads see the same value.
                setting = new SettingModel(DateTime.Now, key, JsonConvert.SerializeObject(defaultValue));
                // The insert is not awaited, so the row may not exist yet when the value is
                // returned.
                setting.Insert();
                result = defaultValue;
            }
            else
            {
                // Deserialization must match the type the value was stored as; a changed type can
                // make stored values unreadable.
                result = JsonConvert.DeserializeObject<T>(setting.Value);
            }

            return result;
        }

        /// <summary>
        /// Upsert of one setting; async void, so callers cannot await completion or observe
        /// failures.
        /// </summary>
        private static async void StorePut<T>(string key, T value)
        {
            // The body contains no await, so the lookup runs to completion on the caller's thread.
            // An exception thrown here is raised on the synchronization context and never reaches
            // the setter's caller.
            SettingModel setting = SettingModel.Find(key).Result;
            if (setting != null)
            {
                // CacheDate is refreshed on every write, so it records the last time the value
                // changed, not when the row was created.
                setting.CacheDate = DateTime.Now;
                setting.Value = JsonConvert.SerializeObject(value);
                // Update and Insert are not awaited; the cached field is set by the caller before
                // the write finishes.
                setting.Update();
            }
            else
            {
                setting = new SettingModel(DateTime.Now, key, JsonConvert.SerializeObject(value));
                setting.Insert();
            }
        }

        /// <summary>
        /// Removes the setting row if present; like StorePut, the caller does not wait for it.
        /// </summary>
        private static async void StoreDelete(string key)
        {
            // A missing row is a no-op, so Logout can delete keys that were never written.
            SettingModel setting = SettingModel.Find(key).Result;
            if (setting != null)
            {
                setting.Delete();
            }
        }

        /// <summary>
        /// The getter returns the cached list itself. Adding to or removing from it changes what
        /// later reads see but is not persisted until the setter is called again.
        /// </summary>
        public static List<AccessModel> Access
        {
            get
            {
                {
                    // Loaded once from storage, then served from the field until Logout clears it.
                    if (_access == null)
                        _access = StoreGetOrCreate<List<AccessModel>>("access", new List<AccessModel>());

                    return _access;
                }
            }
            set
            {
                StorePut("access", value);
                _access = value;
            }
        }

        public static string AppManufacturer
        {
            get
            {
                {
                    // An empty string is treated as unloaded, so an empty value is re-read from
                    // storage on each access.
                    if (string.IsNullOrEmpty(_appManufacturer))
                        _appManufacturer = StoreGetOrCreate<string>("appmanufacturer", "");
                    return _appManufacturer;
                }
            }
            set
            {
                {
                    // Storing an empty string persists it, but the IsNullOrEmpty check above still
                    // makes every later read go back to storage.
                    StorePut("appmanufacturer", value);
                    _appManufacturer = value;
                }
            }
        }

        /// <summary>
        /// The default is CalendarType.Default, stored under the key "calendertype".
        /// </summary>
        public static CalendarType CalenderType
        {
            get
            {
                // Nullable backing fields let a stored default be told apart from not yet loaded.
                if (_calenderType == null)
                    _calenderType = StoreGetOrCreate<CalendarType>("calendertype", CalendarType.Default);
                return (CalendarType)_calenderType;
            }
            set
            {
                StorePut("calendertype", value);
                _calenderType = value;
            }
        }

        /// <summary>
        /// ColorSet.DefaultSet() is only evaluated when the field is null, so it runs once per
        /// load.
        /// </summary>
        public static ColorSet ColorSet
        {
            get
            {
                if (_colorSet == null)
                    _colorSet = StoreGetOrCreate<ColorSet>("colorset", ColorSet.DefaultSet());
                return _colorSet;
            }
            set
            {
                StorePut("colorset", value);
                _colorSet = value;
            }
        }

        /// <summary>
        /// The default is AppPage.Welcome. Logout removes the key, so the next read after logout
        /// returns Welcome again.
        /// </summary>
        public static AppPage CurrentPage
        {
            get
            {
                {
                    if (_currentPage == null)
                        _currentPage = StoreGetOrCreate<AppPage>("currentpage", AppPage.Welcome);
                    return (AppPage)_currentPage;
                }
            }
            set
            {
                {
                    StorePut("currentpage", value);
                    _currentPage = value;
                }
            }
        }

        /// <summary>
        /// A fresh ServerModel is the default. This key is not deleted by Logout, so the server
        /// choice survives a logout.
        /// </summary>
        public static ServerModel CurrentServer
        {
            get
            {
                {
                    if (_currentServer == null)
                        _currentServer = StoreGetOrCreate<ServerModel>("currentserver", new ServerModel());

                    return _currentServer;
                }
            }
            set
            {
                {
                    StorePut("currentserver", value);
                    _currentServer = value;
                }
            }
        }

        /// <summary>
        /// The default is SUPPORTED_API.Unkonwn, stored under "currentapi".
        /// </summary>
        public static SUPPORTED_API CurrentApi
        {
            get
            {
                {
                    if (_currentApi == null)
                        _currentApi = StoreGetOrCreate<SUPPORTED_API>("currentapi", SUPPORTED_API.Unkonwn);

                    return (SUPPORTED_API)_currentApi;
                }
            }
            set
            {
                {
                    StorePut("currentapi", value);
                    _currentApi = value;
                }
            }
        }

        public static UserModel CurrentUser
        {
            get
            {
                {
                    // The default is a new UserModel, which LastUnitFilter also reads for its
                    // department key and name.
                    if (_currentUser == null)
                        _currentUser = StoreGetOrCreate<UserModel>("currentuser", new UserModel());
                    return _currentUser;
                }
            }
            set
            {
                {
                    StorePut("currentuser", value);
                    _currentUser = value;
                }
            }
        }

        /// <summary>
        /// This is an auto-property with no storage key, so it is neither persisted nor cleared by
        /// Logout and starts empty on each launch.
        /// </summary>
        public static string User { get; set; }

        /// <summary>
        /// Defaults to true when no row exists.
        /// </summary>
        public static bool ImagesWiFiOnly
        {
            get
            {
                {
                    if (_imagesWiFiOnly == null)
                        _imagesWiFiOnly = StoreGetOrCreate<bool>("imageswifionly", true);

                    return (bool)_imagesWiFiOnly;
                }
            }
            set
            {
                {
                    StorePut("imageswifionly", value);
                    _imagesWiFiOnly = value;
                }
            }
        }

        /// <summary>
        /// Defaults to false. Because Logout deletes the row and nulls the field, the next read
        /// inserts false again.
        /// </summary>
        public static bool IsLoggedIn
        {
            get
            {
                {
                    if (_isLoggedIn == null)
                        _isLoggedIn = StoreGetOrCreate<bool>("isloggedin", false);

                    return (bool)_isLoggedIn;
                }
            }
            set
            {
                {
                    StorePut("isloggedin", value);
                    _isLoggedIn = value;
                }
            }
        }

        public static OrgUnitModel LastUnitFilter
        {
            get
            {
                {
                    // The default department comes from CurrentUser, so reading this also loads
                    // the user setting.
                    if (_lastUnitFilter == null)
                        _lastUnitFilter = StoreGetOrCreate<OrgUnitModel>("lastunitfilter", new OrgUnitModel { Key = CurrentUser.DepartmentKey, Name = CurrentUser.DepartmentName });
                    return _lastUnitFilter;
                }
            }
            set
            {
                {
                    StorePut("lastunitfilter", value);
                    _lastUnitFilter = value;
                }
            }

        }

        /// <summary>
        /// Defaults to true and is kept across logout.
        /// </summary>
        public static bool SortAscending
        {
            get
            {
                {
                    if (_sortAscending == null)
                        _sortAscending = StoreGetOrCreate<bool>("sortascending", true);

                    return (bool)_sortAscending;
                }
            }
            set
            {
                {
                    StorePut("sortascending", value);
                    _sortAscending = value;
                }
            }
        }

        public static string SortParameter
        {
            get
            {
                {

                    // An empty sort parameter is re-read each time and falls back to "Nachname"
                    // when the key is missing.
                    if (string.IsNullOrEmpty(_sortParameter))
                        _sortParameter = StoreGetOrCreate<string>("sortparameter", "Nachname");
                    return _sortParameter;
                }
            }
            set
            {
                {
                    StorePut("sortparameter", value);
                    _sortParameter = value;
                }
            }
        }

        /// <summary>
        /// Defaults to true. Logout removes it, so a later user starts with images enabled.
        /// </summary>
        public static bool LoadImages
        {
            get
            {
                {
                    if (_loadImages == null)
                        _loadImages = StoreGetOrCreate<bool>("loadimages", true);

                    return (bool)_loadImages;
                }
            }
            set
            {
                {
                    StorePut("loadimages", value);
                    _loadImages = value;
                }
            }
        }

        /// <summary>
        /// Defaults to false and is cleared by Logout.
        /// </summary>
        public static bool OfflineModus
        {
            get
            {
                {
                    if (_offlineModus == null)
                        _offlineModus = StoreGetOrCreate<bool>("offlinemodus", false);

                    return (bool)_offlineModus;
                }
            }
            set
            {
                {
                    StorePut("offlinemodus", value);
                    _offlineModus = value;
                }
            }
        }

        /// <summary>
        /// The key uses mixed case, "offlineSettings", unlike the other keys. Logout deletes it
        /// with the same spelling.
        /// </summary>
        public static OfflineSettings OfflineSettings
        {
            get
            {
                if (_offlineSettings == null)
                    _offlineSettings = StoreGetOrCreate<OfflineSettings>("offlineSettings", new OfflineSettings());
                return _offlineSettings;
            }
            set
            {
                StorePut("offlineSettings", value);
                _offlineSettings = value;
            }
        }

        public static TerminalAbsenceReason[] TerminalAbsenceReasonsIn
        {
            get
            {
                {
                    // Defaults to an empty array rather than null, so callers can iterate without
                    // a check.
                    if (_terminalAbsenceReasonsIn == null)
                        _terminalAbsenceReasonsIn = StoreGetOrCreate<TerminalAbsenceReason[]>("absencereasonsin", new TerminalAbsenceReason[] { });
                    return _terminalAbsenceReasonsIn;
                }
            }
            set
            {
                {
                    StorePut("absencereasonsin", value);
                    _terminalAbsenceReasonsIn = value;
                }
            }
        }

        /// <summary>
        /// Like TerminalAbsenceReasonsIn, this defaults to an empty array and is stored under its
        /// own key, "absencereasonsout".
        /// </summary>
        public static TerminalAbsenceReason[] TerminalAbsenceReasonsOut
        {
            get
            {
                if (_terminalAbsenceReasonsOut == null)
                    _terminalAbsenceReasonsOut = StoreGetOrCreate<TerminalAbsenceReason[]>("absencereasonsout", new TerminalAbsenceReason[] { });
                return _terminalAbsenceReasonsOut;
            }
            set
            {
                StorePut("absencereasonsout", value);
                _terminalAbsenceReasonsOut = value;
            }
        }

        public static int CalendarListDaysBefore
        {
            get
            {
                {
                    // The list window defaults to 20 days before and 40 days after.
                    if (_calendarListDaysBefore == null)
                        _calendarListDaysBefore = StoreGetOrCreate<int>("calendarlistdaysbefore", 20);
                    return (int)_calendarListDaysBefore;
                }
            }
            set
            {
                {
                    StorePut("calendarlistdaysbefore", value);
                    _calendarListDaysBefore = value;
                }
            }
        }

        /// <summary>
        /// Defaults to 40. With the 20 days before, the default window spans 60 days around the
        /// current date.
        /// </summary>
        public static int CalendarListDaysAfter
        {
            get
            {
                {
                    if (_calendarListDaysAfter == null)
                        _calendarListDaysAfter = StoreGetOrCreate<int>("calendarlistdaysafter", 40);
                    return (int)_calendarListDaysAfter;
                }
            }
            set
            {
                {
                    StorePut("calendarlistdaysafter", value);
                    _calendarListDaysAfter = value;
                }
            }
        }

        /// <summary>
        /// Deletes per-user settings and resets their cached fields, so the next user reads the
        /// defaults.
        /// </summary>
        public static void Logout()
        {
            // Each key is deleted and its field is nulled right afterwards; without the reset, the
            // getter would keep serving the old user's cached value. Besides the settings listed
            // below, serverDateTime and appmanufacturer are also left untouched.
            StoreDelete("access");
            _access = null;
            // Server, API, colour set, sort and calendar type settings are not deleted here and
            // survive logout.
            StoreDelete("currentpage");
            _currentPage = null;
            StoreDelete("currentuser");
            // _currentUser is cleared before _lastUnitFilter. A later LastUnitFilter read
            // therefore takes its default department from a newly loaded or default CurrentUser.
            _currentUser = null;
            StoreDelete("imageswifionly");
            _imagesWiFiOnly = null;
            StoreDelete("isloggedin");
            _isLoggedIn = null;
            // "geoposition" has no property or cached field here, so only the row is removed.
            StoreDelete("geoposition");
            StoreDelete("lastunitfilter");
            _lastUnitFilter = null;
            StoreDelete("loadimages");
            _loadImages = null;
            StoreDelete("offlinemodus");
            _offlineModus = null;
            StoreDelete("offlineSettings");
            _offlineSettings = null;
            StoreDelete("absencereasonsin");
            _terminalAbsenceReasonsIn = null;
            StoreDelete("absencereasonsout");
            _terminalAbsenceReasonsOut = null;
            StoreDelete("calendarlistdaysbefore");
            _calendarListDaysBefore = null;
            StoreDelete("calendarlistdaysafter");
            _calendarListDaysAfter = null;
        }
    }
}
