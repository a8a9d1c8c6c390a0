using System.Web;

namespace NormeLin.ApiModel.Units
{
    /// <summary>
    /// Repräsentiert ein Organisationselement
    /// </summary>
    public class UnitModel
	{
        /// <summary>
        /// Mitarbeiter/Kostenstellen/Kosteträger-ID des Organisationselementes (Träger-ID)
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// ID des Organisationselementes
        /// </summary>
        public int UnitID { get; set; }

        /// <summary>
        /// Kostengenerierend/Kosten tragend
        /// </summary>
        public int UnitTyp { get; set; }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string Name { get; set; }
    }
}
