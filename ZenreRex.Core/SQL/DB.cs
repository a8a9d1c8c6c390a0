/*
 * Opens one shared async SQLite connection the first time DB is touched, using the connection
 * value that the ISQLite dependency returns for SimpleStorage.DB_NAME, then creates the tables for
 * the six models.
 */
using ZenreRex.Core.Dependencies.Interfaces;
using ZenreRex.Core.SQL.Models;
using SQLite;
using Xamarin.Forms;

namespace ZenreRex.Core.SQL
{
    public static class DB
    {
        public static SQLiteAsyncConnection Database { get; private set; }

        static DB()
        {
            Database = new SQLiteAsyncConnection(DependencyService.Get<ISQLite>().GetConnection(SimpleStorage.DB_NAME));
            // Each Wait blocks the static constructor, so the tables exist before any caller can
            // use Database.
            Database.CreateTableAsync<ApplicationOfflineModel>().Wait();
            Database.CreateTableAsync<BookingOfflineModel>().Wait();
            Database.CreateTableAsync<CacheModel>().Wait();
            Database.CreateTableAsync<OfflineCacheModel>().Wait();
            Database.CreateTableAsync<ProjectBookingOfflineModel>().Wait();
            Database.CreateTableAsync<SettingModel>().Wait();
        }
    }
}
