/*
 * Describes a project with a required begin, optional end and optional quantities, and tests
 * activity against a date or a period through a Timeframe built from those bounds.
 */
using System;
using System.Linq;
using net.itexcellence.basic;

namespace NormeLin.ApiModel.Projects
{
    public class ProjectModel
    {
        public int ID { get; set; }

        public string Kuerzel { get; set; }

        public string Bezeichnung { get; set; }

        public DateTime Beginn { get; set; }

        public DateTime? Ende { get; set; }

        public double? Menge1 { get; set; }

        public double? Menge2 { get; set; }

        /// <summary>
        /// The parameterless and three-argument constructors leave Beginn at DateTime.MinValue, so
        /// Zeitraum then starts at that value.
        /// </summary>
        public ProjectModel()
        {
        }

        public ProjectModel(int id, string kuerzel, string bezeichnung)
        {
            this.ID = id;
            this.Kuerzel = kuerzel;
            this.Bezeichnung = bezeichnung;
        }

        public ProjectModel(int id, string kuerzel, string bezeichnung, DateTime beginn, DateTime? ende)
        {
            this.ID = id;
            this.Kuerzel = kuerzel;
            this.Bezeichnung = bezeichnung;
            this.Beginn = beginn;
            // Ende is kept only when later than beginn; an end equal to or before the begin is
            // dropped and Ende stays null.
            if (ende.HasValue)
                if (ende.Value > beginn)
                    this.Ende = ende;
        }

        /// <summary>
        /// Nummer is an alias for Kuerzel.
        /// </summary>
        public string Nummer => this.Kuerzel;
        
        internal Timeframe Zeitraum
        {
            get { return new Timeframe(this.Beginn, this.Ende); }
        }

        public bool IsActive(DateTime stichtag)
        {
            return this.Zeitraum.Contains(stichtag);
        }

        /// <summary>
        /// Counts any non-null result from SharedTimeframe as active.
        /// </summary>
        public bool IsActive(Timeframe periode)
        {
            return this.Zeitraum.SharedTimeframe(periode) != null;
        }

        /// <summary>
        /// Returns Bezeichnung, which may be null.
        /// </summary>
        public override string ToString()
        {
            return this.Bezeichnung;
        }
    }
}
