using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Recording;
using Xamarin.Forms;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Models.Base;
using ZenreRex.Core.Models.Booking;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;

namespace ZenreRex.Tests
{
    /// <summary>The rules of the client layer that the jobs rest on.</summary>
    public class CoreRulesTests
    {
        public CoreRulesTests() => _ = AppHost.Instance;

        [Fact]
        public void VersionNegotiationPicksTheHighestCommonVersion()
        {
            Assert.Equal(SUPPORTED_API.V3, Enum<SUPPORTED_API>.HighestMatching(new[] { "V2", "V3" }));
            Assert.Equal(SUPPORTED_API.V6, Enum<SUPPORTED_API>.HighestMatching(new[] { "V2", "v6" }));
            Assert.Equal(SUPPORTED_API.Unkonwn, Enum<SUPPORTED_API>.HighestMatching(new[] { "V7", "Legacy" }));
        }

        [Fact]
        public void ServerThemeColoursReplaceTheColourSet()
        {
            var theme = JObject.Parse(@"{""Standard"":{""BackgroundColor"":""#102030"",""Color"":""FFFFFF""},""Menu"":{""BackgroundColor"":""#000000"",""Color"":""#111111""},
                ""Highlight"":{""BackgroundColor"":""#222222"",""Color"":""#333333""},""Button"":{""BackgroundColor"":""#444444"",""Color"":""#555555""},
                ""ButtonHighlight"":{""BackgroundColor"":""#666666""},""MessageNegativ"":{""BackgroundColor"":""#770000"",""Color"":""#FFFFFF""},""MessagePositiv"":{""BackgroundColor"":""#007700"",""Color"":""#FFFFFF""}}");
            var set = ColorSet.DefaultSet().FromHomeModel(new HomeModel { ThemeColors = theme });
            Assert.Equal(Color.FromHex("#102030"), set.Background);
            Assert.Equal(Color.White, set.Text);
            Assert.Equal(Color.FromHex("#007700"), set.MessagePositive);
            Assert.Throws<Microsoft.CSharp.RuntimeBinder.RuntimeBinderException>(() => ColorSet.DefaultSet().FromHomeModel(new HomeModel { ThemeColors = new JObject() }));
        }

        [Fact]
        public void SettingsAreKeptInSqliteAcrossReads()
        {
            var before = SimpleStorage.SortParameter;
            AppHost.Instance.WaitFor(() => SettingModel.Find("sortparameter").Result != null, 3000);
            SimpleStorage.SortParameter = "Vorname";
            AppHost.Instance.WaitFor(() => SettingModel.Find("sortparameter").Result?.Value == "\"Vorname\"", 3000);
            Assert.Equal("\"Vorname\"", SettingModel.Find("sortparameter").Result.Value);
            SimpleStorage.ColorSet = ColorSet.DefaultSet();
            AppHost.Instance.WaitFor(() => SettingModel.Find("colorset").Result != null, 3000);
            var stored = Newtonsoft.Json.JsonConvert.DeserializeObject<ColorSet>(SettingModel.Find("colorset").Result.Value);
            Assert.Equal(ColorSet.DefaultSet().Highlight, stored.Highlight);
            SimpleStorage.SortParameter = before;
        }

        [Fact]
        public void OfflineBookingsKeepKindReasonAndTime()
        {
            var when = new DateTimeOffset(2026, 12, 14, 7, 45, 0, TimeSpan.Zero);
            var withReason = new BookingOfflineModel(new TimeRecordingModel { EmployeeID = 1, KG = "G", DateAndTime = when, FehlgrundID = 21, SyncID = Guid.NewGuid() },
                new TerminalAbsenceReason { ID = 21, Title = "Dienstgang", ColorBackground = "#2980B9" });
            var row = withReason.ToTimeRecordingItem();
            Assert.Contains("Dienstgang", row.Title);
            Assert.Equal("G#2980B9", row.Status);
            Assert.False(row.IsKG);
            Assert.True(row.IsOffline);
            var back = withReason.ToTimeRecordingModel();
            Assert.Equal("G", back.KG);
            Assert.Equal(when, back.DateAndTime);
            Assert.True(new BookingOfflineModel(new TimeRecordingModel { KG = "K", DateAndTime = when }).ToTimeRecordingItem().IsKG);
        }

        [Fact]
        public void RightsAreGrantedWhereAFlagIsShared()
        {
            var access = new List<AccessModel> { new AccessModel("FA_BOOKING", new AccessFlag { Create = true }) };
            Assert.True(access.IsAllowed(new AccessModel("FA_BOOKING", new AccessFlag { Create = true, Delete = true })));
            Assert.False(access.IsAllowed(new AccessModel("FA_BOOKING", new AccessFlag { Delete = true })));
            Assert.False(access.IsAllowed(new AccessModel("FA_BALANCES", new AccessFlag { Create = true })));
        }
    }
}
