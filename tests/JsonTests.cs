/*
 * Checks the BRIVETO.Json layer: ServerDataReader builds typed records from a keyed JSON object by
 * way of a format table, and JsonParser and JsonWriter fill and write members under their
 * JsonHeader names, including nested dotted paths, comma-separated lists and private readonly
 * fields, with JsonIgnore-tagged members left out of output when a strategy names their tag.
 */
using System.Collections.Generic;
using BRIVETO.Json;
using Xunit;

public class JsonTests
{
    [Fact]
    public void LoadToDictFillsHeaderFieldsAndJsonWriterRoundTrips()
    {
        // LoadFormat must run first: it tells LoadToDict which class to build for each entry of a
        // section, here ShopInfoData for "Shop" and MasterdataInfo for "Files".
        ServerDataReader.LoadFormat("{\"Shop\": {\"Default\": \"ShopInfoData\"}, \"Files\": {\"Default\": \"MasterdataInfo\"}}");
        var shops = ServerDataReader.LoadToDict("Shop",
            "{\"Shop.Main\": {\"DiscountDate\": \"2021-01-01T00:00:00Z\", \"DiscountInterval\": 3, \"Discount\": 0.5, \"RefreshDate\": 1609459260000}}");
        var shop = (ShopInfoData)shops["Shop.Main"];
        // The date string is read as milliseconds since the Unix epoch, the same unit as the
        // numeric RefreshDate, which lies 60000 ms later.
        Assert.Equal(1609459200000d, shop.DiscountDate);
        Assert.Equal(1609459260000d, shop.RefreshDate);
        Assert.Equal(3, shop.DiscountInterval);

        var info = (MasterdataInfo)ServerDataReader.LoadToDict("Files", "{\"Card\": {\"Id\": \"Card\", \"Req\": true, \"Date\": 5, \"Type\": \"Csv\"}}")["Card"];
        // Header names differ from member names here: Req fills Required and Type fills DataType.
        Assert.True(info.Required);
        Assert.Equal("Csv", info.DataType);

        // Writing and parsing again keeps both dates and the float discount of 0.5.
        var again = JsonParser.Parse<ShopInfoData>(JsonWriter.Serialize(shop));
        Assert.Equal(shop.DiscountDate, again.DiscountDate);
        Assert.Equal(shop.RefreshDate, again.RefreshDate);
        Assert.Equal(0.5f, again.Discount);
    }

#pragma warning disable CS0649
    class Sample
    {
        /// <summary>
        /// The "none" initializer does not survive parsing: the parser still writes "Ann" into this
        /// private readonly field.
        /// </summary>
        [JsonHeader("Name")] private readonly string _name = "none";
        /// <summary>
        /// The dotted header reads Gold inside the Resource object, and the string "12" becomes the
        /// int 12.
        /// </summary>
        [JsonHeader("Resource.Gold")] public int Gold;
        /// <summary>
        /// ListString splits "1-5,6-10" at the comma into two entries.
        /// </summary>
        [JsonHeader("Ranges", JsType.ListString)] public List<string> Ranges;
        /// <summary>
        /// The tag does not stop reading, so Local still parses as 4; it only drops the member when
        /// writing with a strategy whose IgnoreTags holds "Server".
        /// </summary>
        [JsonIgnore("Server")] public int Local;

        public string Name => _name;
    }
#pragma warning restore CS0649

    [Fact]
    public void ParserFillsPrivateReadonlyDottedAndListStringMembers()
    {
        var sample = JsonParser.Parse<Sample>(new JsonReader(
            "{\"Name\": \"Ann\", \"Resource\": {\"Gold\": \"12\"}, \"Ranges\": \"1-5,6-10\", \"Local\": 4}").Data);
        Assert.Equal("Ann", sample.Name);
        Assert.Equal(12, sample.Gold);
        Assert.Equal(new List<string> { "1-5", "6-10" }, sample.Ranges);
        Assert.Equal(4, sample.Local);

        var strategy = new BRIVETOJsonSerializerStrategy();
        strategy.IgnoreTags.Add("Server");
        // Writing with that strategy leaves Local out while keeping Gold nested under Resource and
        // Ranges as a list.
        var reader = new JsonReader(JsonWriter.Serialize(sample, strategy));
        Assert.False(reader.ContainsKey("Local"));
        Assert.Equal(12, reader.Get("Resource").GetInt("Gold"));
        Assert.Equal("6-10", reader.Get("Ranges").GetString(1));
        Assert.Equal("Ann", JsonParser.Parse<Sample>(reader.ToString()).Name);
    }
}
