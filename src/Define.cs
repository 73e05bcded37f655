/// <summary>
/// Global debug switches and shared string and number constants. DebugConfigs holds mutable static
/// flags, all false by default, plus the scene used for debugging. Define holds asset names,
/// resource folder paths, unit tokens, id prefixes, slot ids, replay tags, event keys and limits.
/// </summary>
public static class DebugConfigs
{
    public static bool BreakFlow = false;
    public static bool ShowLog = false;
    public static bool DownloadMasterData = false;
    public static bool ValueFromAsset = false;

    public static SceneType DebugScene = SceneType.City;
}

public class Define
{
    public static readonly string LEAGUE_CONTAINER_ASSET = "League_Container";
    public static readonly string CAMPAIGN_ASSET = "CampaignData_Container";
    public static readonly string ACHIEVEMENT_CONTAINER_ASSET = "AchievementData_Container";
    public static readonly string SCENE_ASSET = "Scenes/SceneAsset.Main";
    public static readonly string SCENE_ASSET_KR = "Scenes/KR_SceneAsset.Main";
    public static readonly string CSVFolder = "CSV";
    public static readonly string CardAssetFolder = "CardAsset";
    public static readonly string HeroesAssetFolder = "Heroes/Assets";
    public static readonly string SkillsPrefabFolder = "Skills";
    public static readonly string ShopAssetFolder = "Shop";
    public static readonly string SkillAssetFolder = "Skills";
    public static readonly string CharIdAssetFolder = "CharIds";

    /// <summary>
    /// Several fields share one declaration here, but each is still a separate static readonly
    /// field.
    /// </summary>
    public static readonly string TroopLC = "troop", MercLC = "merc", GeneralLC = "general", AdvisorLC = "advisor";
    public static readonly string AdvLC = "adv", GenLC = "gen";
    public static readonly string InfLC = "inf", SkrLC = "skr", CavLC = "cav";

    /// <summary>
    /// These are const, so their values are compiled into every place that uses them, and a change
    /// needs that code rebuilt.
    /// </summary>
    public const int GroupId_Infantry = 1, GroupId_Skirmisher = 2, GroupId_Calvary = 3;

    public static readonly string PrefixCardId = "Card";

    /// <summary>
    /// Scout_Slot_Ids below lists these four ids in order, so a new scout slot must be added both
    /// here and to that array.
    /// </summary>
    public static readonly string Scout_Slot_Id_1 = "Slot.Loot.1";
    public static readonly string Scout_Slot_Id_2 = "Slot.Loot.2";
    public static readonly string Scout_Slot_Id_3 = "Slot.Loot.3";
    public static readonly string Scout_Slot_Id_4 = "Slot.Loot.4";

    public static readonly string Research_Slot_Id_1 = "Slot.Research.1";
    public static readonly string Research_Slot_Id_2 = "Slot.Research.2";

    /// <summary>
    /// Static field initializers run in text order, so the four ids must stay declared above this
    /// array; otherwise the array would capture nulls.
    /// </summary>
    public static readonly string[] Scout_Slot_Ids = new[]
    {
        Scout_Slot_Id_1,
        Scout_Slot_Id_2,
        Scout_Slot_Id_3,
        Scout_Slot_Id_4,
    };

    public static readonly string CLAN_BOSS_STAGE_1 = "boss_stage_1";
    public static readonly string CLAN_BOSS_STAGE_2 = "boss_stage_2";
    public static readonly string CLAN_BOSS_STAGE_3 = "boss_stage_3";

    public static readonly string BattleTag_Replay_Attack = "ReplayAttack";
    public static readonly string BattleTag_Replay_Defend = "ReplayDefend";

    public static readonly string EventKey_BattleEvent = "BATTLE_EVENT";
    public static readonly string EventKey_ShopDiscountEvent = "SHOP_DISCOUNT_EVENT";
    public static readonly string EventKey_RushEvent = "RUSH_EVENT";
    public static readonly string EventKey_ArcheryEvent = "ARCHERY_EVENT";
    public static readonly string EventKey_ClanBossEvent = "CLAN_BOSS_EVENT";

    public const int Max_Crown_For_Campaign_Stage = 3;

    /// <summary>
    /// These are const rather than static readonly, so they can be used in switch cases and
    /// attribute arguments.
    /// </summary>
    public const string Campaign_ChestId_Prefix_Silver = "Package.Silver.";
    public const string Campaign_ChestId_Prefix_Gold = "Package.Gold.";

}
