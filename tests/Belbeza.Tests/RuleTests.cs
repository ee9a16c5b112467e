/*
 * Unit checks of helper rules: loose conversions in Tools, choice keys, RFID prefix matching and
 * bale naming, the cell template selector, merging exceptions and the Guid hex form. RfidTagPrefix
 * holds its list in static state, so each reload affects what runs afterwards.
 */
using Belbeza.Repository;
using Belbeza.Repository.Exceptions;
using Belbeza.Utils;
using Belbeza.Views;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Belbeza.Tests;

[Collection("server")]
public class RuleTests
{
    [Fact]
    public void ToolsConvertLooselyAndFallBackToDefaults()
    {
        // toInt truncates a decimal string, falls back to 0 for text that is not a number and maps
        // true to 1.
        Assert.Equal(12, Tools.toInt("12.9"));
        Assert.Equal(0, Tools.toInt("twelve"));
        Assert.Equal(1, Tools.toInt(true));
        Assert.Equal(7L, Tools.toLong("7.5"));
        // toBoolean accepts Yes and any non-zero number, gives false for unknown text and returns
        // the given default for an empty string.
        Assert.True(Tools.toBoolean("Yes"));
        Assert.True(Tools.toBoolean(2));
        Assert.True(Tools.toBoolean(100000L));
        Assert.False(Tools.toBoolean("maybe"));
        Assert.True(Tools.toBoolean("", true));
        Assert.Equal(0.0, Tools.toDouble(double.NaN));
        Assert.Equal(2.5m, Tools.toDecimal("2.5"));
        Assert.Throws<FormatException>(() => Tools.toDecimalE("x"));
        // toString pads a long to the given width, rounds a double to the given decimals, writes
        // arrays as JSON and turns DBNull into an empty string.
        Assert.Equal("0042", Tools.toString(42L, 4));
        Assert.Equal("[1,2]", Tools.toString(new[] { 1, 2 }));
        Assert.Equal("", Tools.toString((object)DBNull.Value));
        Assert.Equal("3.14", Tools.toString(3.14159, 2));
    }

    [Fact]
    public void ToolsFindTheKeyOfAChoice()
    {
        // The key is the text before the colon, so an empty key or a missing colon gives null.
        Assert.Equal("QU", Tools.getKeyOfText("QU : Queensland"));
        Assert.Null(Tools.getKeyOfText(": no key"));
        Assert.Null(Tools.getKeyOfText("no colon"));
        var choices = new List<string> { "QU : Queensland", "NS : New South Wales" };
        Assert.Equal(1, Tools.findIndexOfKeyInList("NS", choices));
        Assert.Equal(-1, Tools.findIndexOfKeyInList("", choices));
    }

    [Fact]
    public void PrefixesMatchTagIdsAndNameTheBales()
    {
        // The entry with an empty prefix is dropped, leaving two, and prefixes are stored in upper
        // case.
        RfidTagPrefix.reloadPrefixList(JArray.Parse(
            "[{prefix:'e280',name:'Wool',default:true},{prefix:'',name:'Blank',default:false},{prefix:'E200',name:'Cotton',default:false}]"));
        Assert.Equal(2, RfidTagPrefix.rfidPrefixList.Count);
        Assert.Equal("E280", RfidTagPrefix.defaultRfidTagPrefix.Code);
        Assert.True(RfidTagPrefix.isTagIdMatchPrefix("E2001002"));
        // Matching is at the start of the id: 3008E280 holds E280 only at its end.
        Assert.False(RfidTagPrefix.isTagIdMatchPrefix("3008E280"));
        Assert.False(RfidTagPrefix.isTagIdMatchPrefix(" "));

        var rows = JArray.Parse("[{bd_ebid:'E2801001',bd_no:'B1',bd_rgrkg:204.5,bd_rtare:2,lh_rnetkg:0,lh_rtare:0}]");
        var bale = BaleData.findBaleDataByTagId("E2801001", BaleData.loadBaleDataFromJsonArray(rows));
        Assert.True(bale.isValid);
        // The name is the prefix's name followed by the rest of the id, so E2801001 becomes Wool
        // 1001.
        Assert.Equal("Wool 1001", bale.baleTypeAndId);
        var unknown = new BaleData("X99", "No data match bale Id X99");
        Assert.False(unknown.isValid);
        Assert.Equal("X99", unknown.baleTypeAndId);
        Assert.Null(BaleData.findBaleDataByTagId("E2801002", [bale, unknown]));
    }

    [Fact]
    public void SelectorShowsOnlyValidBalesAsValid()
    {
        var selector = new RfidTagListCellSelector { ValidTag = new DataTemplate(typeof(Label)), InvalidTag = new DataTemplate(typeof(Label)) };
        // With the prefix list emptied, the valid result comes from the bale row alone.
        RfidTagPrefix.reloadPrefixList(new JArray());
        var valid = new BaleData(JObject.Parse("{bd_ebid:'A1',bd_rgrkg:1,bd_rtare:0,lh_rnetkg:0,lh_rtare:0}"));
        Assert.Same(selector.ValidTag, selector.SelectTemplate(valid, null));
        Assert.Same(selector.InvalidTag, selector.SelectTemplate(new BaleData("A2", "error"), null));
        Assert.Same(selector.InvalidTag, selector.SelectTemplate("not a bale", null));
    }

    [Fact]
    public void ExceptionsMergeTheirMessages()
    {
        // Messages join with line breaks, and the empty one stays as a blank line.
        var error = new ErrorMessageException(["first", "", "second"]);
        Assert.Equal("first\n\nsecond", error.errorMsg);
        Assert.True(error.errors);
        Assert.False(new ErrorMessageException(true, ["done"]).errors);

        var validation = new ValidationErrorException();
        validation.AddValidationError("Month", "out of range");
        var more = new ValidationErrorException();
        more.AddValidationError("Date", "missing");
        // Add merges by property name, so the later Month error replaces the earlier one. The
        // result is sorted before comparing.
        more.AddValidationError("Month", "too late");
        validation.Add(more);
        Assert.Equal(["Date: missing", "Month: too late"], validation.GetValidationErrors().Select(e => e.propertyName + ": " + e.errorMessage).Order());
    }

    [Fact]
    public void GuidsBecomeHexOfTheirBytes()
    {
        var id = Guid.Parse("00112233-4455-6677-8899-aabbccddeeff");
        // The hex follows Guid.ToByteArray, which stores the first three groups little-endian, so
        // 00112233 becomes 33221100. The string overload gives the same result.
        Assert.Equal("33221100554477668899aabbccddeeff", SqliteDatabaseExtensions.FromGuidToString(id));
        Assert.Equal(SqliteDatabaseExtensions.FromGuidToString(id), SqliteDatabaseExtensions.FromGuidToString(id.ToString()));
    }
}
