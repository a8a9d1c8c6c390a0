using System.Collections.Generic;
using Newtonsoft.Json;
using NormeLin.ApiModel.Access;

namespace NormeLin.ApiModel.Personal
{
    /// <summary>
    /// Ein Vertreter: als Vertretung eines Mitarbeiters (ID, Name, Rollen) oder als Auswahl in
    /// einem Antrag (SubstituteID, Substitute, Responsibility).
    /// </summary>
    public class SubstituteModel
    {
        public int ID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Roles { get; set; }
        public int SubstituteID { get; set; }
        public string Substitute { get; set; }
        public List<RoleModel> Responsibility { get; set; }
    }

    /// <summary>
    /// Die in einem Antrag gewählten Vertreter; als Text ihr JSON.
    /// </summary>
    public class SubstitutesModel
    {
        public List<SubstituteModel> List { get; } = new List<SubstituteModel>();

        public static explicit operator string(SubstitutesModel model)
        {
            return JsonConvert.SerializeObject(model.List);
        }
    }
}
