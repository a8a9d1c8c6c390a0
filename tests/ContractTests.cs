/*
 * Unit tests for data-contract types, run without the app host. They cover FileLoad's text
 * conversion, FieldData parsing and dirty tracking, equality by ID, message prefixing and rights
 * evaluation.
 */
using System;
using System.Linq;
using NormeLin.ApiModel.Documents;
using NormeLin.Net.Common.Contract.DataClasses;
using NormeLin.Net.Security.Contract.DataClasses;
using NormeLin.Net.Security.Contract.Enums;
using NormeLin.Net.Users.Contract.DataClasses;
using NormeLin.Net.Workflow.Contract.DataClasses;
using Xunit;

namespace ZenreRex.Tests
{
    public class ContractTests
    {
        [Fact]
        public void FileLoadTravelsAsContentTypeNameAndBase64()
        {
            var file = new FileLoad { ContentType = "image/jpeg", FileName = "au.jpg", Data = new byte[] { 1, 2, 3 } };
            // Implicit conversion joins content type, file name and Base64 data with '|', so the
            // bytes 1,2,3 become AQID. Converting back restores the bytes.
            string text = file;
            Assert.Equal("image/jpeg|au.jpg|AQID", text);
            FileLoad back = text;
            Assert.Equal(new byte[] { 1, 2, 3 }, back.Data);
            // Text with four parts instead of three is not parsed, so Data stays null.
            Assert.Null(new FileLoad("a|b|c|AQID").Data);
        }

        [Fact]
        public void FieldDataNormalizesTextAndMarksOnlyRealChanges()
        {
            // Text is parsed into the field's type, so "007" becomes 7. Setting "7" keeps the
            // value and IsDirty false, while "8" changes the value and sets IsDirty.
            var field = new FieldData<int>("Menge", "007");
            Assert.Equal(7, field.Value);
            Assert.False(field.IsDirty);
            field.SetValue("7", true);
            Assert.False(field.IsDirty);
            field.SetValue("8", true);
            Assert.True(field.IsDirty);
            // Text that does not parse throws FormatException instead of being stored.
            Assert.Throws<FormatException>(() => field.SetValue("acht"));
        }

        [Fact]
        public void FieldDataReadsBackWhatItStores()
        {
            // Values round-trip for arrays, FileLoad, plain strings, dates and Guids given as
            // text, enums by name, and nullable ints.
            Assert.Equal(new[] { 1, 2, 3 }, new FieldData<int[]>("Tage", new[] { 1, 2, 3 }).Value);
            var file = new FieldData<FileLoad>("AU", new FileLoad { ContentType = "image/jpeg", FileName = "au.jpg", Data = new byte[] { 1, 2 } });
            Assert.Equal(new byte[] { 1, 2 }, file.Value.Data);
            Assert.Equal("Urlaub", new FieldData<string>("Grund", "Urlaub").Value);
            Assert.Equal(new DateTime(2027, 1, 11), new FieldData<DateTime>("Von", new DateTime(2027, 1, 11).ToString()).Value);
            var id = Guid.NewGuid();
            Assert.Equal(id, new FieldData<Guid>("Sync", id.ToString()).Value);
            Assert.Equal(RightsCode.Modify, new FieldData<RightsCode>("Recht", "Modify").Value);
            Assert.Equal(5, new FieldData<int?>("Menge", "5").Value);
            var cleared = new FieldData<string>("Grund", "Urlaub");
            // Setting null clears the value without marking the field dirty.
            cleared.Value = null;
            Assert.Null(cleared.Value);
            Assert.False(cleared.IsDirty);
        }

        [Fact]
        public void IdentitiesCompareByTheirIds()
        {
            // Equality uses the ID only, so two DocumentInfo objects with ID 4 collapse to one in
            // Distinct.
            Assert.Single(new[] { new DocumentInfo { ID = 4 }, new DocumentInfo { ID = 4, Description = "Kopie" } }.Distinct());
            Assert.True(new DocumentInfo { ID = 4 }.Equals((object)new DocumentInfo { ID = 4 }));
            // IdData is valid for 12 but not for -5 or 1000000000.
            Assert.True(new IdData(12, 1, null).IsValid);
            Assert.False(new IdData(-5, 1, null).IsValid);
            Assert.False(new IdData(1000000000, 1, null).IsValid);
        }

        [Fact]
        public void ContainerPrefixNeedsAMessage()
        {
            // Without a UI message the prefix is not applied and UIMessage stays null. With one,
            // the prefix and a space go before its text.
            var args = new ExecuteEventArgs(null);
            args.AddContainerPrefix("Antrag:");
            Assert.Null(args.UIMessage);
            args = new ExecuteEventArgs(null, new UIMessage { Text = "genehmigt" });
            args.AddContainerPrefix("Antrag:");
            Assert.Equal("Antrag: genehmigt", args.UIMessage.Text);
        }

        [Fact]
        public void DeniedRightsWinOverAllowedOnes()
        {
            // Denied codes override allowed ones, so Create|Delete allowed with Delete denied
            // leaves only Create. Asking about two codes at once throws ArgumentException.
            var rights = new Rights(RightsCode.Create | RightsCode.Delete, RightsCode.Delete);
            Assert.True(rights.CanDo(RightsCode.Create));
            Assert.False(rights.CanDo(RightsCode.Delete));
            Assert.True(rights.IsDenied(RightsCode.Delete));
            Assert.Throws<ArgumentException>(() => rights.CanDo(RightsCode.Create | RightsCode.Delete));
            // DenyList(true) removes listing but keeps reading.
            var noList = new Rights(RightsCode.Read).DenyList(true);
            Assert.False(noList.CanList());
            Assert.True(noList.CanRead());
        }
    }
}
