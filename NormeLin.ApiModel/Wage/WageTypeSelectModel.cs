using System.Web;

namespace NormeLin.ApiModel.Wage
{
    /// <summary>
    /// Repräsentiert einen Lohnart
    /// </summary>
    public class WageTypeSelectModel
    {
        /// <summary>
        /// Database identifier of the wage type shown in a selection list; only the ID and title
        /// are carried.
        /// </summary>
        public int ID { get; set; }

        public string Title { get; set; }
    }
}
