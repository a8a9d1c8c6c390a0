using System;
using System.Linq;
using System.Threading.Tasks;
using SQLite;

namespace ZenreRex.Core.SQL.Models
{
    /// <summary>
    /// Model für das Caching
    /// </summary>
    public class OfflineCacheModel
        : BaseCRUD
    {
        private const string BASETABLE = "OfflineCacheModel";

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
        
        /// <summary>
        /// Binär-Daten, welche in den oben aufgeführten Value (string) konvertiert werden sollen.
        /// </summary>
        public byte[] bValue { get; set; }
        #endregion

        /// <inheritdoc />
        public OfflineCacheModel() : this(DateTime.MinValue, "", "") { }

        /// <inheritdoc />
        public OfflineCacheModel(
            DateTime cacheDate,
            string key,
            string value) : base(BASETABLE)
        {
            // String variant; bValue stays null.
            this.CacheDate = cacheDate;
            this.Key = key;
            this.Value = value;
        }

        /// <inheritdoc />
        public OfflineCacheModel(
            DateTime cacheDate,
            string key,
            byte[] value) : base(BASETABLE)
        {
            this.CacheDate = cacheDate;
            this.Key = key;
            // Binary variant; Value stays null.
            this.bValue = value;
        }

        /// <summary>
        /// Cache Eintrag suchen
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static async Task<OfflineCacheModel> Find(string key)
        {
            // A key lookup without an index or uniqueness: duplicates return an arbitrary matching
            // row and a miss returns null.
            return await DB.Database.Table<OfflineCacheModel>().Where(i => i.Key == key).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Alle Daten löschen
        /// </summary>
        public static async Task ClearAll()
        {
            await DB.Database.DeleteAllAsync<OfflineCacheModel>();
        }
    }
}
