/*
 * Checks three client-side rules without navigating any pages: picking an API version from the
 * server's list of names, building a ColorSet from the server's theme JSON, and granting a right
 * from a list of AccessModel entries. The constructor reads AppHost.Instance so the shared host
 * exists before any assertion runs.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NormeLin.ApiModel.Access;
using Xamarin.Forms;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Models.Base;

namespace ZenreRex.Tests
{
    /// <summary>The rules of the client layer that the jobs rest on.</summary>
    public class CoreRulesTests
    {
        public CoreRulesTests() => _ = AppHost.Instance;

        [Fact]
        public void VersionNegotiationPicksTheHighestCommonVersion()
        {
            // HighestMatching returns the highest SUPPORTED_API member whose name appears in the
            // list. V2 and V3 both exist, so V3 wins.
            Assert.Equal(SUPPORTED_API.V3, Enum<SUPPORTED_API>.HighestMatching(new[] { "V2", "V3" }));
            // The lowercase "v6" still selects V6 over V2, so name matching ignores case.
            Assert.Equal(SUPPORTED_API.V6, Enum<SUPPORTED_API>.HighestMatching(new[] { "V2", "v6" }));
            // When no name matches, the result is the Unkonwn member.
            Assert.Equal(SUPPORTED_API.Unkonwn, Enum<SUPPORTED_API>.HighestMatching(new[] { "V7", "Legacy" }));
        }

        [Fact]
        public void ServerThemeColoursReplaceTheColourSet()
        {
            // Each theme group sets a background and a text colour, except ButtonHighlight, which
            // sets only a background. The Standard text colour has no leading '#', and the
            // assertion below shows it still yields white.
            var theme = JObject.Parse(@"{""Standard"":{""BackgroundColor"":""#102030"",""Color"":""FFFFFF""},""Menu"":{""BackgroundColor"":""#000000"",""Color"":""#111111""},
                ""Highlight"":{""BackgroundColor"":""#222222"",""Color"":""#333333""},""Button"":{""BackgroundColor"":""#444444"",""Color"":""#555555""},
                ""ButtonHighlight"":{""BackgroundColor"":""#666666""},""MessageNegativ"":{""BackgroundColor"":""#770000"",""Color"":""#FFFFFF""},""MessagePositiv"":{""BackgroundColor"":""#007700"",""Color"":""#FFFFFF""}}");
            var set = ColorSet.DefaultSet().FromHomeModel(new HomeModel { ThemeColors = theme });
            Assert.Equal(Color.FromHex("#102030"), set.Background);
            Assert.Equal(Color.White, set.Text);
            Assert.Equal(Color.FromHex("#007700"), set.MessagePositive);
            // An empty theme object makes FromHomeModel throw a RuntimeBinderException. That
            // exception comes from dynamic member access, so every group the mapping reads must be
            // present.
            Assert.Throws<Microsoft.CSharp.RuntimeBinder.RuntimeBinderException>(() => ColorSet.DefaultSet().FromHomeModel(new HomeModel { ThemeColors = new JObject() }));
        }

        [Fact]
        public void RightsAreGrantedWhereAFlagIsShared()
        {
            var access = new List<AccessModel> { new AccessModel("FA_BOOKING", new AccessFlag { Create = true }) };
            // IsAllowed grants a request when an entry with the same key holds at least one flag
            // the request also sets. The first request shares Create, the second shares no flag,
            // and the third uses a key that is not in the list.
            Assert.True(access.IsAllowed(new AccessModel("FA_BOOKING", new AccessFlag { Create = true, Delete = true })));
            Assert.False(access.IsAllowed(new AccessModel("FA_BOOKING", new AccessFlag { Delete = true })));
            Assert.False(access.IsAllowed(new AccessModel("FA_BALANCES", new AccessFlag { Create = true })));
        }
    }
}
