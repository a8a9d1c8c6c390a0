/*
 * Describes a cost center with code, label, input flags and a Buchbar flag that IsBuchbar returns
 * unchanged.
 */
namespace NormeLin.ApiModel.Projects
{
    public class CostCenterModel
    {
        /// <summary>
        /// MemoID is a public field, not a property; neither constructor sets it, so it stays null
        /// until assigned.
        /// </summary>
        public int? MemoID;

        public int ID { get; set; }

        public string Kuerzel { get; set; }

        public string Bezeichnung { get; set; }

        public bool Menge1 { get; set; }

        public bool Menge2 { get; set; }

        public bool Memo { get; set; }

        public bool Buchbar { get; set; }

        public CostCenterModel()
        {
        }

        public CostCenterModel(int id, string kuerzel, string bezeichnung)
        {
            this.ID = id;
            this.Kuerzel = kuerzel;
            this.Bezeichnung = bezeichnung;
        }

        public bool IsBuchbar()
        {
            return Buchbar;
        }
    }
}
