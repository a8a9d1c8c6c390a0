using System;
using System.Web;
using NormeLin.Net.Common.Contract.Enums;
using NormeLin.Net.Common.Contract.Interfaces;

namespace NormeLin.ApiModel.Systems
{
    /// <summary>
    /// Repräsentiert eine Systemaktivität
    /// </summary>
    public class SystemActivityModel : ISystemActivity
    {
        /// <summary>
        /// Id des Kontexte
        /// </summary>
        public string AppContext { get; set; }

        /// <summary>
        /// Zeitpunkt zu en die Activity gestartet wurde
        /// </summary>
        public DateTimeOffset ExecutionStart { get; set; }

        /// <summary>
        /// Activitiy-Id
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Art der Activity
        /// </summary>
        public int Type { get; set; }
    }
}
