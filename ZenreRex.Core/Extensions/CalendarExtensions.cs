/*
 * Reduces a calendar keyed by day either to one entry of a chosen type per day, or to the same
 * days with that type stripped out. Both methods build a new dictionary and leave the input
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NormeLin.ApiModel.Calendar;
using NormeLin.Net.Common.Contract.Enums;

namespace ZenreRex.Core.Extensions
{
    public static class CalendarExtensions
    {
        /// <summary>The first entry of the given type of each day that has one.</summary>
        public static IDictionary<DateTime, CalendarDataModel> Filter(this IDictionary<DateTime, CalendarModel> calendar, EintragsTyp typ)
        {
            var result = new Dictionary<DateTime, CalendarDataModel>();
            // Keys are stored as day.Key.Date, so two source keys on the same day at different
            // times collapse into one result key, and the later one enumerated wins.
            foreach (var day in calendar)
            {
                // A null Calendar list, or one with no entry of the type, leaves the day out of
                // the result.
                var entry = day.Value.Calendar?.FirstOrDefault(e => e.Typ == typ);
                if (entry != null)
                    result[day.Key.Date] = entry;
            }
            return result;
        }

        /// <summary>The days without the entries of the given type; a day that held only such entries drops out.</summary>
        public static IDictionary<DateTime, CalendarModel> FilterExclude(this IDictionary<DateTime, CalendarModel> calendar, EintragsTyp typ)
        {
            var result = new Dictionary<DateTime, CalendarModel>();
            foreach (var day in calendar)
            {
                var entries = (day.Value.Calendar ?? Enumerable.Empty<CalendarDataModel>()).Where(e => e.Typ != typ).ToList();
                // A day whose list was null or empty stays, with an empty list. Only a day that
                // had entries, all of the excluded type, is dropped.
                if (entries.Count == 0 && day.Value.Calendar?.Any() == true)
                    continue;
                // A fresh CalendarModel carries the filtered list. Only the five flags listed here
                // are copied across.
                result[day.Key.Date] = new CalendarModel
                {
                    Calendar = entries,
                    TagesInfoBerechtigung = day.Value.TagesInfoBerechtigung,
                    FehlzeitAntragHinzufuegen = day.Value.FehlzeitAntragHinzufuegen,
                    FehlzeitLoeschbar = day.Value.FehlzeitLoeschbar,
                    NachtragArbeitszeit = day.Value.NachtragArbeitszeit,
                    DienstreiseAntrag = day.Value.DienstreiseAntrag
                };
            }
            return result;
        }
    }
}
