using System;
using System.Linq;
using System.Threading.Tasks;
using SQLite;

namespace ZenreRex.Core.SQL.Models
{
    /// <summary>
    /// Model für die Settings
    /// </summary>
    public class SettingModel
        : BaseCRUD
    {
        private const string BASETABLE = "SettingModel";

        #region Lokale Daten des Models, welche auf Datenträger des mobilen Endgeräts gespeichert werden. (Offline)
        /// <summary>
        /// Datum, wann der Eintrag gecachet wurde.
        /// </summary>
        [Indexed]
        public DateTime CacheDate { get; set; }

        /// <summary>
        /// Key (Urschlüssel, anhand der später das Element wieder ausgelesen werden kann.)
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Value (Zugehörigen Wert bzw. die Daten selber)
        /// </summary>
        public string Value { get; set; }
        #endregion

        /// <inheritdoc />
        public SettingModel() : this(DateTime.MinValue, "", "") { }

        /// <inheritdoc />
        public SettingModel(
            DateTime cacheDate, 
            string key, 
            string value) : base(BASETABLE)
        {
            // CacheDate records when the value was written.
            this.CacheDate = cacheDate;
            this.Key = key;
            this.Value = value;
        }

        /// <summary>
        /// Key suchen
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static async Task<SettingModel> Find(string key)
        {
            // Key has no unique constraint, so writers must update the existing row rather than
            // insert a new one, or lookups may return an older row; a missing key returns null.
            return await DB.Database.Table<SettingModel>().Where(i => i.Key == key).FirstOrDefaultAsync();
        }
    }
}
