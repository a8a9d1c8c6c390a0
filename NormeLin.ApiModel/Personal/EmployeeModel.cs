/*
 * Describes one employee for the API: identity and personal dates, three organisational
 * references, business and private contact strings, and two address groups. All dates are
 * nullable, so an unknown Birthday, Jubilaeum or BildZeitpunkt stays null instead of a default
 * date.
 */
using System;
using NormeLin.ApiModel.Units;

namespace NormeLin.ApiModel.Personal
{
    public class EmployeeModel
    {
        public int ID { get; set; }

        public string PNo { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public bool IsFemale { get; set; }

        public DateTime? Birthday { get; set; }

        public DateTime? Jubilaeum { get; set; }

        /// <summary>
        /// Department, Team and CostCenter share the OrgUnitModel shape; each is a reference that
        /// may be null, so check it before reading its ID or Name.
        /// </summary>
        public OrgUnitModel Department { get; set; }

        public OrgUnitModel Team { get; set; }

        public OrgUnitModel CostCenter { get; set; }

        public string BusinessPhone { get; set; }

        public string BusinessMobile { get; set; }

        public string BusinessEmail { get; set; }

        public string BusinessFax { get; set; }

        public string PrivatePhone { get; set; }

        public string PrivateMobile { get; set; }

        public string PrivateEmail { get; set; }

        /// <summary>
        /// The HauptWohnsitz and PostAdresse groups have the same six text fields plus a GiltAb and
        /// GiltBis pair of nullable dates, and either end of that pair may be missing.
        /// </summary>
        public string HauptWohnsitzStrasseNr { get; set; }

        public string HauptWohnsitzZusatz { get; set; }

        public string HauptWohnsitzPLZ { get; set; }

        public string HauptWohnsitzOrt { get; set; }

        public string HauptWohnsitzTelefon { get; set; }

        public string HauptWohnsitzFax { get; set; }

        public DateTime? HauptWohnsitzGiltAb { get; set; }

        public DateTime? HauptWohnsitzGiltBis { get; set; }

        public string PostAdresseStrasseNr { get; set; }

        public string PostAdresseZusatz { get; set; }

        public string PostAdressePLZ { get; set; }

        public string PostAdresseOrt { get; set; }

        public string PostAdresseTelefon { get; set; }

        public string PostAdresseFax { get; set; }

        public DateTime? PostAdresseGiltAb { get; set; }

        public DateTime? PostAdresseGiltBis { get; set; }

        public bool IsFavorite { get; set; }

        public DateTime? BildZeitpunkt { get; set; }
    }
}
