using System;
using NormeLin.Net.Common.Contract.DataClasses;
using NormeLin.Net.Security.Contract.DataClasses;
using NormeLin.Net.Security.Contract.Enums;
using Xunit;

namespace ZenreRex.Tests
{
    public class ContractTests
    {
        [Fact]
        public void FileLoadTravelsAsContentTypeNameAndBase64()
        {
            var file = new FileLoad { ContentType = "image/jpeg", FileName = "au.jpg", Data = new byte[] { 1, 2, 3 } };
            string text = file;
            Assert.Equal("image/jpeg|au.jpg|AQID", text);
            FileLoad back = text;
            Assert.Equal(new byte[] { 1, 2, 3 }, back.Data);
            Assert.Null(new FileLoad("a|b|c|AQID").Data);
        }

        [Fact]
        public void FieldDataNormalizesTextAndMarksOnlyRealChanges()
        {
            var field = new FieldData<int>("Menge", "007");
            Assert.Equal(7, field.Value);
            Assert.False(field.IsDirty);
            field.SetValue("7", true);
            Assert.False(field.IsDirty);
            field.SetValue("8", true);
            Assert.True(field.IsDirty);
            Assert.Throws<FormatException>(() => field.SetValue("acht"));
        }

        [Fact]
        public void DeniedRightsWinOverAllowedOnes()
        {
            var rights = new Rights(RightsCode.Create | RightsCode.Delete, RightsCode.Delete);
            Assert.True(rights.CanDo(RightsCode.Create));
            Assert.False(rights.CanDo(RightsCode.Delete));
            Assert.True(rights.IsDenied(RightsCode.Delete));
            Assert.Throws<ArgumentException>(() => rights.CanDo(RightsCode.Create | RightsCode.Delete));
        }
    }
}
