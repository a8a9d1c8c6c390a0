/*
 * Describes a bookable activity with code, label and flags for Menge1, Menge2 and Memo input.
 */
namespace NormeLin.ApiModel.Projects
{
    public class ActivityModel
    {
        private int? _MemoID;

        public int ID { get; set; }

        public string Kuerzel { get; set; }

        public string Bezeichnung { get; set; }

        public int? MemoID
        {
            get => _MemoID;
            // Only positive values are stored; null, zero or negative input is ignored, so setting
            // 5 then null leaves 5 and a stored ID can never be cleared.
            set { if ((value ?? 0) > 0) _MemoID = value; }
        }

        public bool Menge1 { get; set; }

        public bool Menge2 { get; set; }

        public bool Memo { get; set; }

        /// <summary>
        /// These two are internal, so only this assembly can set or read them.
        /// </summary>
        internal int ZeitArtID { get; set; }

        internal int ObjGrupID { get; set; }

        public ActivityModel()
        {
        }

        public ActivityModel(int id, string kuerzel, string bezeichnung)
        {
            this.ID = id;
            this.Kuerzel = kuerzel;
            this.Bezeichnung = bezeichnung;
        }
    }
}
