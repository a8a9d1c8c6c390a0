namespace NormeLin.ApiModel.Common
{
    /// <summary>
    /// Anwesenheitsstatus eines Mitarbeiters mit seiner Farbe.
    /// </summary>
    public class StatusModel
    {
        public int MitarbeiterID { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Name_Affix { get; set; }
        /// <summary>
        /// Statustext, z.B. "Anwesend" oder der Abwesenheitsgrund.
        /// </summary>
        public string MergeText { get; set; }
        public string Hint { get; set; }
        public string Color { get; set; }
        public string BackgroundColor { get; set; }
        public bool IsFavorite { get; set; }
    }
}
