using System.Web;

namespace NormeLin.ApiModel.Units
{
    /// <summary>
    /// Repräsentiert ein Organisationselement
    /// </summary>
	public class OrgUnitModel
	{
        /// <summary>
        /// DB-ID des Organisationselementes
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// PersNr oder Kürzel
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Element ist noch/wieder Aktiv
        /// </summary>
        public bool Active { get; set; }
    }
}
