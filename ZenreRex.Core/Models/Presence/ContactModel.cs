namespace ZenreRex.Core.Models.Presence
{
    public class ContactModel : NormeLin.ApiModel.Personal.ContactModel
    {
        /// <summary>
        /// Returns "$FORM$ $Firstname$ $Lastname$"
        /// </summary>
        public string Name => FormOfAdress + " " + Firstname + " " + Lastname;

        /// <summary>
        /// Returns "$Plz$ $City$"
        /// </summary>
        public string PlzCity => Plz + " " + City;
    }
}
