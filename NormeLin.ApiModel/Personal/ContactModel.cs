/*
 * Holds one contact record keyed by an integer ContactID; every address and communication field is
 * a plain string, so an absent value arrives as null rather than empty.
 */
using System.Web;

namespace NormeLin.ApiModel.Personal
{
    public class ContactModel
    {
        public int ContactID { get; set; }

        public string FormOfAdress { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string StreetNo { get; set; }

        public string Additional { get; set; }

        public string Plz { get; set; }

        public string City { get; set; }

        public string Phone { get; set; }

        public string Fax { get; set; }

        public string Mobile { get; set; }

        public string Email { get; set; }

        public string Bemerkung { get; set; }
    }
}
