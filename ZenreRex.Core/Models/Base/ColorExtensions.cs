/*
 * Fills an existing ColorSet from the theme colors of an API HomeModel, reading each section's
 * background and text entries and passing each string through Helper.FromHexApi. The set is
 * changed in place and the same instance is returned, so calls can chain.
 */
using ZenreRex.Core.Extensions;
using NormeLin.ApiModel.Common;

namespace ZenreRex.Core.Models.Base
{
    public static class ColorExtensions
    {
        public static ColorSet FromHomeModel(this ColorSet originalSet, HomeModel apiHomeModel)
        {
            // Indexing through dynamic binds at runtime, so a section or key missing from the
            // expected shape fails only when its line runs; assignments made before that line stay
            // applied.
            dynamic themeColors = apiHomeModel.ThemeColors;

            originalSet.Background = Helper.FromHexApi((string)themeColors["Standard"]["BackgroundColor"]);
            originalSet.Text = Helper.FromHexApi((string)themeColors["Standard"]["Color"]);

            originalSet.MenuBackground = Helper.FromHexApi((string)themeColors["Menu"]["BackgroundColor"]);
            originalSet.MenuText = Helper.FromHexApi((string)themeColors["Menu"]["Color"]);
            originalSet.Highlight = Helper.FromHexApi((string)themeColors["Highlight"]["BackgroundColor"]);
            originalSet.HighlightText = Helper.FromHexApi((string)themeColors["Highlight"]["Color"]);

            originalSet.ButtonBackground = Helper.FromHexApi((string)themeColors["Button"]["BackgroundColor"]);
            originalSet.ButtonText = Helper.FromHexApi((string)themeColors["Button"]["Color"]);
            // Only the background entry is read for this section; no text color is taken from it.
            originalSet.ButtonHighlight = Helper.FromHexApi((string)themeColors["ButtonHighlight"]["BackgroundColor"]);

            // Section keys must match these strings exactly.
            originalSet.MessageNegative = Helper.FromHexApi((string)themeColors["MessageNegativ"]["BackgroundColor"]);
            originalSet.MessageNegativeText = Helper.FromHexApi((string)themeColors["MessageNegativ"]["Color"]);
            originalSet.MessagePositive = Helper.FromHexApi((string)themeColors["MessagePositiv"]["BackgroundColor"]);
            originalSet.MessagePositiveText = Helper.FromHexApi((string)themeColors["MessagePositiv"]["Color"]);

            // The argument itself is returned, not a copy.
            return originalSet;
        }
    }
}
