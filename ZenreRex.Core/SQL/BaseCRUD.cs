/*
 * Base for SQLite records: each instance inserts, updates or deletes itself through the shared DB
 * connection, with ID as its auto-incremented primary key.
 */
using SQLite;
using System.Threading.Tasks;

namespace ZenreRex.Core.SQL
{
    public class BaseCRUD
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        private string _baseTable { get; set; }

        public BaseCRUD(string baseTable)
        {
            _baseTable = baseTable;
        }

        public Task<int> Insert()
        {
            return DB.Database.InsertAsync(this);
        }

        /// <summary>
        /// Update and Delete find the row by ID, so ID must match a stored row; each task yields
        /// the affected row count.
        /// </summary>
        public Task<int> Update()
        {
            return DB.Database.UpdateAsync(this);
        }

        public Task<int> Delete()
        {
            return DB.Database.DeleteAsync(this);
        }
    }
}
