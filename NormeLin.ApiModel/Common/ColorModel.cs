namespace NormeLin.ApiModel.Common
{
    /// <summary>
    /// Schrift- und Hintergrundfarbe als Hex-Text.
    /// </summary>
    public class ColorModel
    {
        public string Color { get; set; }
        public string BackgroundColor { get; set; }
    }
}
