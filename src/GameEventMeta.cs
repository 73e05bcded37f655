/*
 * Typed settings blocks for each kind of game event, each built from a JsonReader by a static
 * Create factory. Most factories parse the reader's whole Data through JsonParser. The card and
 * shop-discount metas instead walk object keys by hand. RushEventProgress and ShopDiscountData are
 * small records parsed as part of these settings or stored in player data.
 */
using System;
using BRIVETO.Json;
using System.Collections.Generic;

[Serializable]
public class RushResourceEventMeta : IGameEventMeta
{
    public int MaxReward;
    public string TitlePhrase;
    public string RewardFormat;
    public string Desc;

    public string EventCode;

    /// <summary>
    /// Reads the player's progress record stored under EventCode. Returns 0 when no record exists.
    /// </summary>
    public int Progress
    {
        get
        {
            var progress = Player.GetData<RushEventProgress>(EventCode);
            return progress == null ? 0 : progress.Reward;
        }
    }

    public static RushResourceEventMeta Create(JsonReader jsonReader)
    {
        RushResourceEventMeta meta = JsonParser.Parse<RushResourceEventMeta>(jsonReader.Data);
        return meta;
    }
}

[Serializable]
public class CardInChestEventMeta : IGameEventMeta
{
    public List<string> cardIds;

    public static CardInChestEventMeta Create(JsonReader jsonReader)
    {
        CardInChestEventMeta id = new CardInChestEventMeta();
        id.cardIds = new List<string>();

        // Only the keys of the "Card" object are kept and its values are ignored. For example,
        // {"Card":{"c1":1,"c2":1}} gives ["c1","c2"].
        jsonReader = jsonReader.Get("Card");
        foreach (var cardId in jsonReader.Keys)
        {
            id.cardIds.Add(cardId);
        }

        return id;
    }
}

[Serializable]
public class ResourceInChestEventMeta : IGameEventMeta
{
    public string Resource;
    public float RateVsGold;

    public static ResourceInChestEventMeta Create(JsonReader jsonReader)
    {
        ResourceInChestEventMeta meta = JsonParser.Parse<ResourceInChestEventMeta>(jsonReader.Data);
        return meta;
    }
}

[Serializable]
public class ShopDiscountEventMeta : IGameEventMeta
{
    public Dictionary<string, ShopDiscountData> DiscountDict { get; private set; }

    public ShopDiscountEventMeta()
    {
        DiscountDict = new Dictionary<string, ShopDiscountData>();
    }

    public static ShopDiscountEventMeta Create(JsonReader jsonReader)
    {
        ShopDiscountEventMeta meta = new ShopDiscountEventMeta();

        // Reads the top-level keys of the reader passed in, not a nested field. Each key becomes
        // one discount entry deserialized from its own value.
        foreach(var key in jsonReader.Keys)
        {
            meta.DiscountDict.Add(key, jsonReader.Deserialize<ShopDiscountData>(key));
        }
        
        return meta;
    }
}

[Serializable]
public class HasRewardEventMeta : IGameEventMeta
{
    public string RewardCode;

    /// <summary>
    /// Ranges is read as a list of strings through the JsonHeader mapping; the same applies to
    /// GoldRewards below.
    /// </summary>
    [JsonHeader("Ranges", JsType.ListString)]
    public List<string> Ranges;
}

/// <summary>
/// Adds only a factory; RewardCode and Ranges come from HasRewardEventMeta and are filled by the
/// same parse.
/// </summary>
[Serializable]
public class BattleEventMeta : HasRewardEventMeta
{
    public static BattleEventMeta Create(JsonReader jsonReader)
    {
        BattleEventMeta meta = JsonParser.Parse<BattleEventMeta>(jsonReader.Data);
        return meta;
    }
}

[Serializable]
public class ArcheryContestMeta : IGameEventMeta
{
    [JsonHeader("GoldRewards", JsType.ListString)]
    public List<string> GoldRewards;

    public RewardItemData StarReward;

    public float RandomSpeed;
    public float FirstSpeed;
    public float SecondSpeed;

    public int TicketCost;
    public int TicketToDiamond;

    public static ArcheryContestMeta Create(JsonReader jsonReader)
    {
        ArcheryContestMeta meta = JsonParser.Parse<ArcheryContestMeta>(jsonReader.Data);
        return meta;
    }
}

/// <summary>
/// Stored in player data under an event's EventCode and read by RushResourceEventMeta.Progress.
/// </summary>
[Serializable]
public class RushEventProgress
{
    public int Reward;
}

[Serializable]
public class ShopDiscountData
{
    public string Display;
    public int Value;
}
