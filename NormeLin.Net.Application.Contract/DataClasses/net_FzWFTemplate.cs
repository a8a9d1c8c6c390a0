/*
 * Holds one workflow template relation record: an application type and FehlgrundID, a validity
 * window, and creation plus nullable deletion audit fields.
 */
using System;

namespace NormeLin.Net.Application.Contract.DataClasses
{
    public class net_FzWFTemplate
    {
        public int net_WFTemplateID { get; set; }

        /// <summary>
        /// Defaults to Unbestimmt (0) when not set.
        /// </summary>
        public Enums.AntragTyp AntragTyp { get; set; } = Enums.AntragTyp.Unbestimmt;

        public int FehlgrundID { get; set; }

        public int Verwendung { get; set; }

        public DateTime ValidFrom { get; set; }

        public DateTime ValidUntil { get; set; }

        public DateTime CreatedDate { get; set; }

        public int CreatedUser { get; set; }

        public DateTime? DeletedDate { get; set; }

        public int? DeletedUser { get; set; }
    }
}
