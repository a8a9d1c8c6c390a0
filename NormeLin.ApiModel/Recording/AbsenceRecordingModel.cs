using System.Web;
using NormeLin.ApiModel.Common;

namespace NormeLin.ApiModel.Recording
{
    /// <summary>
    /// One recorded absence entry with its reason and the part of the day it applies to.
    /// </summary>
    public class AbsenceRecordingModel
    {
        /// <summary>
        /// Eindeutige ID des Datensatzes
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Abwesenheitsgrund
        /// </summary>
        public AbsenceReasonModel Reason { get; set; }

        /// <summary>
        /// Tageszeit zum Abwesenheitsgrund
        /// </summary>
        public string PartOfDay { get; set; }

        /// <summary>
        /// Status der Datensätze
        /// </summary>
        public bool IsProcessed { get; set; }
    }
}
