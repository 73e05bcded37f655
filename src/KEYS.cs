/*
 * Gathers the string keys used for server fields, player data, master data, rich-text tags, shops
 * and prefs into sealed holder classes of readonly instance fields. The static KEYS class builds
 * one instance of each holder, so callers read values such as KEYS.SERVER.RESULT or
 * KEYS.ICON.GOLD. Many values are dotted ids in the Class.Type form that BaseServerData splits. A
 * few values recur across holders and files, such as "Inf" in BattleKey and in the CasualtiesData
 * JSON headers, so a change to one of them should be checked against the others.
 */
using UnityEngine;
using BRIVETO;

public sealed class IconKey
{
    /// <summary>
    /// Each icon field wraps a sprite name in a rich-text sprite tag, so GOLD holds "&lt;sprite
    /// name=gold&gt;" and can be inserted straight into a text string.
    /// </summary>
    const string _format = "<sprite name={0}>";
    public readonly string GOLD = string.Format(_format, "gold");
    public readonly string FOOD = string.Format(_format, "food");
    public readonly string DIAMOND = string.Format(_format, "diamond");
    public readonly string TROPHY = string.Format(_format, "trophy");
    public readonly string TIME = string.Format(_format, "time");
    public readonly string WARN = string.Format(_format, "warn");
    public readonly string CROWN = string.Format(_format, "crown");
    public readonly string STAR = string.Format(_format, "star");
    public readonly string CARD = string.Format(_format, "card");
    public readonly string VIDEO = string.Format(_format, "video");
}

/// <summary>
/// Field names written to or read from server requests and replies. Changing any value changes the
/// key that is sent or looked up.
/// </summary>
public sealed class ServerKey
{
    public readonly string ID = "Id";
    public readonly string COMMAND = "Command";
    public readonly string TARGET = "Target";
    public readonly string RESULT = "Result";
    public readonly string ATK_ARMY = "AttackArmy";
    public readonly string DEF_ARMY = "DefenceArmy";
    public readonly string ATK_CASUALTIES = "AtkCasualties";
    public readonly string DEF_CASUALTIES = "DefCasualties";
    public readonly string METHOD = "Method";
    public readonly string RECIEPT = "Reciept";
    public readonly string PACK_ID = "PackId";
    public readonly string ITEM_ID = "ItemId";
    public readonly string QUANTITY = "Qty";
    public readonly string REPLAY_ID = "ReplayId";
    public readonly string BATTLE_STATS = "BattleStats";
    public readonly string TURN_COUNT = "TurnCount";
    public readonly string DAMAGE = "Damage";
    public readonly string CLAN_ID = "ClanId";
    public readonly string EVENT_CODE = "EventCode";
}

public sealed class TimeKey
{
    /// <summary>
    /// Durations in milliseconds: ONE_MINUTE is 1000 × 60 = 60,000, ONE_HOUR 3,600,000 and ONE_DAY
    /// 86,400,000. Each product is computed as an int and then stored as a float, and all three fit
    /// in an int and are exact as floats.
    /// </summary>
    public readonly float ONE_MINUTE = 1000 * 60;
    public readonly float ONE_HOUR = 1000 * 60 * 60;
    public readonly float ONE_DAY = 1000 * 60 * 60 * 24;
}

/// <summary>
/// Names of the player data sections.
/// </summary>
public sealed class PlayerDataKey
{
    public readonly string BUILDING = "Building";
    public readonly string INVENTORY = "Inventory";
    public readonly string HERO = "Hero";
    public readonly string TECH = "Tech";
    public readonly string RESOURCE = "Resource";
}

/// <summary>
/// Resource and point ids in Class.Type form. GOLD splits into class "Resource" and type "Gold",
/// while GLORY and EXP have class "Point".
/// </summary>
public sealed class ResourceKey
{
    public readonly string GOLD = "Resource.Gold";
    public readonly string DIAMOND = "Resource.Diamond";
    public readonly string GLORY = "Point.Glory";
    public readonly string EXP = "Point.Exp";
    public readonly string CROWN = "Resource.Crown";
}

/// <summary>
/// Field names used inside master-data records, for example level, completion and collection dates,
/// and position.
/// </summary>
public sealed class MasterdataKey
{
    public readonly string LEVEL = "Lvl";
    public readonly string COMPLETED_DATE = "CompletedDate";
    public readonly string COLLECT_DATE = "CollectDate";
    public readonly string FINISH_TRAIN_DATE = "FinishTrainDate";
    public readonly string TROOP_TYPE = "TroopType";
    public readonly string POSITION = "Pos";
    public readonly string EXP_GAIN = "ExpGain";
}

/// <summary>
/// Opening rich-text color tags only. No closing "&lt;/color&gt;" is included, so any text added
/// after one of these stays in that color until a closing tag appears.
/// </summary>
public sealed class TmpKey
{
    public readonly string RED = "<color=red>";
    public readonly string WHITE = "<color=white>";
}

/// <summary>
/// Names for the two battle sides, the unit groups and the advisor. The unit group names match the
/// CasualtiesData JSON headers Inf, Skr, Cav, Merc and General.
/// </summary>
public sealed class BattleKey
{
    public readonly string ATK = "Attack";
    public readonly string DEF = "Defence";
    public readonly string INF = "Inf";
    public readonly string SKR = "Skr";
    public readonly string CAV = "Cav";
    public readonly string MERC = "Merc";
    public readonly string GENERAL = "General";
    public readonly string ADVISOR = "Advisor";
}

/// <summary>
/// Army ids: three attack slots and one defence army. For "Army.Attack.1", GetClass gives "Army"
/// and GetType gives "Attack".
/// </summary>
public sealed class ArmyKey
{
    public readonly string ATK_1 = "Army.Attack.1";
    public readonly string ATK_2 = "Army.Attack.2";
    public readonly string ATK_3 = "Army.Attack.3";
    public readonly string DEF = "Army.Defence";
}

/// <summary>
/// Shop section ids. Each one has class "Shop", and its type is the section name, for example
/// "Daily".
/// </summary>
public sealed class ShopKey
{
    public readonly string SPECIAL = "Shop.Special";
    public readonly string DIAMOND = "Shop.Diamond";
    public readonly string GOLD = "Shop.Gold";
    public readonly string CHEST = "Shop.Chest";
    public readonly string CARD = "Shop.Card";
    public readonly string FREE = "Shop.Free";
    public readonly string DAILY = "Shop.Daily";
}

/// <summary>
/// Shop item type names. These are bare words with no dotted class prefix.
/// </summary>
public sealed class ShopItemType
{
    public readonly string SPECIAL = "Special";
    public readonly string RESOURCE = "Resource";
    public readonly string CHEST = "Chest";
    public readonly string CARD = "Card";
}

/// <summary>
/// A price is either cash or one of the resource ids. RESOURCE is a separate ResourceKey instance
/// that holds the same values as KEYS.RESOURCE.
/// </summary>
public sealed class PriceType
{
    public readonly string CASH = "Cash";
    public readonly ResourceKey RESOURCE = new ResourceKey();
}

/// <summary>
/// Keys of the player's own preferences (Player.Prefs).
/// </summary>
public sealed class PrefsKey
{
    public readonly string CHECK_POINT_GENERAL = "CheckPoint.General";
    public readonly string CHECK_POINT_CAMPAIGN_START = "CheckPoint.CampaignStart";
    public readonly string CHECK_POINT_CAMPAIGN_END = "CheckPoint.CampaignEnd";
    public readonly string LAST_CAMPAIGN_FOCUS = "Campaign.LastFocus";
    public readonly string LAST_STAGE_FOCUS = "Stage.LastFocus";
    public readonly string SCOUT_CHEST_FIRST_OPENED = "ScoutChest.FirstOpened";
}

/// <summary>
/// Static entry point for all the holders. The static readonly fields are initialized once, before
/// KEYS is first used, so every caller shares the same holder instances.
/// </summary>
public static class KEYS
{
    public static readonly PlayerDataKey PLAYER = new PlayerDataKey();
    public static readonly ArmyKey ARMY = new ArmyKey();
    public static readonly IconKey ICON = new IconKey();
    public static readonly ServerKey SERVER = new ServerKey();
    public static readonly TimeKey TIME = new TimeKey();
    public static readonly ResourceKey RESOURCE = new ResourceKey();
    public static readonly MasterdataKey MASTERDATA = new MasterdataKey();
    public static readonly BattleKey BATTLE = new BattleKey();
    public static readonly TmpKey TMP_TAG = new TmpKey();
    public static readonly ShopKey SHOP = new ShopKey();
    public static readonly ShopItemType SHOP_ITEM_TYPE = new ShopItemType();
    public static readonly PriceType PRICE_TYPE = new PriceType();
    public static readonly PrefsKey PREFS = new PrefsKey();

    /// <summary>
    /// A prefix that ends in a dot, so appending a value such as 5 gives "Player.Level.5".
    /// </summary>
    public static readonly string PLAYER_LEVEL_PREFIX = "Player.Level.";
}
