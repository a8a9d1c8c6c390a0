/*
 * Holds the app's fourteen colours. A nested JSON converter stores each one as a hex string
 * instead of Color's own structure. DefaultSet supplies a complete starting set.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using ZenreRex.Core.Extensions;

namespace ZenreRex.Core.Models.Base
{
    /// <summary>
    /// The colours of the app; kept in SimpleStorage as JSON with the colours as hex text.
    /// </summary>
    public class ColorSet
    {
        /// <summary>
        /// Every property carries the same converter attribute, so a new colour property needs it
        /// too, or it will serialise as Color's fields.
        /// </summary>
        [JsonConverter(typeof(HexColorConverter))] public Color Background { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color Text { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color Field { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color Highlight { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color HighlightText { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color MenuBackground { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color MenuText { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color ButtonBackground { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color ButtonText { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color ButtonHighlight { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color MessageNegative { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color MessageNegativeText { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color MessagePositive { get; set; }
        [JsonConverter(typeof(HexColorConverter))] public Color MessagePositiveText { get; set; }

        /// <summary>
        /// Each call returns a new instance, so a caller may change it without affecting other
        /// holders.
        /// </summary>
        public static ColorSet DefaultSet()
        {
            return new ColorSet
            {
                Background = Color.White,
                Text = Color.Black,
                Field = Color.FromHex("#F0F0F0"),
                Highlight = Color.FromHex("#0067B1"),
                HighlightText = Color.White,
                MenuBackground = Color.White,
                MenuText = Color.FromHex("#333333"),
                ButtonBackground = Color.FromHex("#0067B1"),
                ButtonText = Color.White,
                ButtonHighlight = Color.FromHex("#CCCCCC"),
                MessageNegative = Color.FromHex("#C0392B"),
                MessageNegativeText = Color.White,
                MessagePositive = Color.FromHex("#27AE60"),
                MessagePositiveText = Color.White
            };
        }

        /// <summary>
        /// Reading goes through Helper.FromHexApi and writing through Color.ToHex, so a stored
        /// colour reads back as whatever FromHexApi makes of ToHex's text.
        /// </summary>
        class HexColorConverter : JsonConverter<Color>
        {
            public override Color ReadJson(JsonReader reader, Type objectType, Color existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                // The token must be a JSON string or null. A JSON null passes a null string to
                // FromHexApi, and any other token type makes the cast throw.
                return Helper.FromHexApi((string)reader.Value);
            }

            public override void WriteJson(JsonWriter writer, Color value, JsonSerializer serializer)
            {
                writer.WriteValue(value.ToHex());
            }
        }
    }
}
