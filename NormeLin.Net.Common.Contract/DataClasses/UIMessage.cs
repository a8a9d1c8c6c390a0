namespace NormeLin.Net.Common.Contract.DataClasses
{
    /// <summary>
    /// Eine Meldung für die Oberfläche.
    /// </summary>
    public class UIMessage
    {
        public string Text { get; set; }
    }
}
