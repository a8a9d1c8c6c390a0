/*
 * Holds one calendar entry for a single day; only date, text and color come through the
 * constructor, and the other properties are set afterwards.
 */
using System;
using NormeLin.ApiModel.Common;
using NormeLin.Net.Common.Contract.Enums;

namespace NormeLin.ApiModel.Calendar
{
    /// <summary>
    /// Ein Eintrag im Kalender an einem Tag.
    /// </summary>
    public class CalendarDataModel
    {
        public CalendarDataModel(DateTime date, string text, ColorModel color)
        {
            Date = date;
            Text = text;
            Color = color;
        }

        public DateTime Date { get; set; }
        public string Text { get; set; }
        public ColorModel Color { get; set; }
        /// <summary>
        /// Left at the enum's default value until it is assigned after construction.
        /// </summary>
        public EintragsTyp Typ { get; set; }
        public bool Genehmigt { get; set; }
        public string Kuerzel { get; set; }
    }
}
