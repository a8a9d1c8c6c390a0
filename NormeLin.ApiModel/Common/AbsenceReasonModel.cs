namespace NormeLin.ApiModel.Common
{
    /// <summary>
    /// Abwesenheitsgrund mit seiner Farbe.
    /// </summary>
    public class AbsenceReasonModel
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public ColorModel Color { get; set; }
        /// <summary>
        /// Der Grund darf auch für halbe Tage beantragt werden.
        /// </summary>
        public bool IsHalberTag { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }
}
