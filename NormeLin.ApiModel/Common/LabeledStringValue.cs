namespace NormeLin.ApiModel.Common
{
    /// <summary>
    /// Ein Wert mit seiner Beschriftung, z.B. ein Saldo.
    /// </summary>
    public class LabeledStringValue
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }
}
