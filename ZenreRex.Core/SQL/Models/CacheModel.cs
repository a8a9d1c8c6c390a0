using System;
using System.Linq;
using System.Threading.Tasks;
using SQLite;

namespace ZenreRex.Core.SQL.Models
{
    /// <summary>
    /// Model für das Caching
    /// </summary>
    public class CacheModel
        : BaseCRUD
    {
        private const string BASETABLE = "CacheModel";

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
        public CacheModel() : this(DateTime.MinValue, "", "") { }

        /// <inheritdoc />
        public CacheModel(
            DateTime cacheDate,
            string key,
            string value) : base(BASETABLE)
        {
            // Only the string value is set here; bValue stays null.
            this.CacheDate = cacheDate;
            this.Key = key;
            this.Value = value;
        }

        /// <inheritdoc />
        public CacheModel(
            DateTime cacheDate,
            string key,
            byte[] value) : base(BASETABLE)
        {
            this.CacheDate = cacheDate;
            this.Key = key;
            // Only the binary value is set here; Value stays null, so readers must know which
            // field a key uses.
            this.bValue = value;
        }

        /// <summary>
        /// Cache Eintrag suchen
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static async Task<CacheModel> FindAsync(string key)
        {
            // Key is not indexed or unique; with duplicate keys, whichever row comes first is
            // returned.
            return await DB.Database.Table<CacheModel>().Where(i => i.Key == key).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Alle Daten löschen
        /// </summary>
        public static async Task ClearAll()
        {
            await DB.Database.DeleteAllAsync<CacheModel>();
        }
    }
}
