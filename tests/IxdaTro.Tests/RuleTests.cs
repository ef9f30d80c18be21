using System.IO;
using DORVILIX;
using IxdaTro.BL;
using RalreLixApp.Utils;
using Xunit;

namespace IxdaTro.Tests
{
    public class RuleTests
    {
        [Fact]
        public void ImeiLuhnCheckAndLastDigit()
        {
            Assert.True(BL_IMEI.PassesTheLuhnCheck("490154203237518"));
            Assert.False(BL_IMEI.PassesTheLuhnCheck("490154203237519"));
            // Doubled digits give 30 and the others 22, so 52 leads to check digit 8.
            Assert.Equal(8, BL_IMEI.LuhnCalculateLastDigit("49015420323751"));
        }

        [Fact]
        public void TextToDataSetNamesDuplicateHeadersAndKeepsShortLines()
        {
            var file = Path.GetTempFileName();
            // Names that differ only in case get _1 and _2 in order, "#" is dropped, and "4,5" is
            // a short line.
            File.WriteAllLines(file, new[] { "Id,ID,id,Na#me", "1,2,3,x", "4,5" });
            var table = TextToDataSet.Convert(file, "T", ",").Tables["T"];
            Assert.Equal(new[] { "Id", "ID_1", "id_2", "Name" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName, table.Columns[3].ColumnName });
            // The header line is not a row.
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("5", table.Rows[1][1]);
            // Cells a short line lacks are DBNull, not empty strings.
            Assert.Equal(System.DBNull.Value, table.Rows[1][2]);
        }

        [Fact]
        public void ValidationRules()
        {
            Assert.Equal("Mobile number is not valid !", Validation.MobielValidation("98100", true).message);
            Assert.True(Validation.MobielValidation("9810012345", true).flag);
            Assert.Equal("Value Required", Validation.MobielValidation("", true).message);
            Assert.True(Validation.Emailvalidation("officer@police.example", true).flag);
            Assert.Equal("Email is not valid !", Validation.Emailvalidation("officer@", true).message);
            Assert.Equal("Enter at least 3 characters.", Validation.UserNamevalidation("Al", true).message);
            // When the value is not required, null and empty both pass.
            Assert.True(Validation.UserNamevalidation(null, false).flag);
            Assert.True(Validation.UserNamevalidation("", false).flag);
            Assert.True(Validation.GSTvalidation("22AAAAA0000A1Z5", true).flag);
            // Extra characters around a valid GST number fail, so the whole value must match.
            Assert.False(Validation.GSTvalidation("122AAAAA0000A1Z56", true).flag);
            Assert.True(Validation.PANvalidation("ABCDE1234F", true).flag);
            // The same holds for PAN, where ten characters pass and twelve fail.
            Assert.False(Validation.PANvalidation("XABCDE1234FY", true).flag);
        }
    }
}
