/*
 * Describes a cost unit that can be matched against a date or a period, checked for booking and
 * filtered by mandant. The private MandantID, Beginn, Ende and Bebuchbar are set only by the
 * seven-argument constructor; the other constructors leave them at defaults, so MandantID is 0 and
 * Bebuchbar is false.
 */
using System;
using System.Linq;
using net.itexcellence.basic;

namespace NormeLin.ApiModel.Projects
{
    public class CostGenModel
    {
        public int ID { get; set; }

        public string Kuerzel { get; set; }

        public string Bezeichnung { get; set; }

        private int MandantID { get; set; }

        private DateTime? Beginn { get; set; }

        private DateTime? Ende { get; set; }

        private int? Folge { get; set; }

        private bool Bebuchbar { get; set; }


        public CostGenModel()
        {
        }

        public CostGenModel(int id, string kuerzel, string name)
        {
            this.ID = id;
            this.Kuerzel = kuerzel;
            this.Bezeichnung = name;
        }

        public CostGenModel(int id, int mandantID, string kuerzel, string bezeichnung, DateTime? beginn, DateTime? ende, bool bebuchbar)
        {
            this.ID = id;
            this.Kuerzel = kuerzel;
            this.Bezeichnung = bezeichnung;
            this.MandantID = mandantID;
            this.Beginn = beginn;
            this.Ende = ende;
            this.Bebuchbar = bebuchbar;
        }

        /// <summary>
        /// With neither bound set, the range starts today minus 50 years and has a null end; with
        /// either bound set, both are passed as they are.
        /// </summary>
        internal Timeframe Zeitraum
        {
            get
            {
                if (Beginn.HasValue || Ende.HasValue)
                    return new Timeframe(Beginn, Ende);
                return new Timeframe(DateTime.Today.AddYears(-50), Ende);
            }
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

        public bool IsBuchbar()
        {
            return Bebuchbar;
        }

        public bool IsOfMandant(int mandantID)
        {
            return this.MandantID == mandantID;
        }
    }
}
