/// <summary>
/// Shared constants: asset names and folders, short lower-case keys for character kinds and troop
/// classes, a card id prefix, and numeric group ids for three troop classes.
/// </summary>
public class Define {
    public static readonly string LEAGUE_CONTAINER_ASSET = "League_Container";
    public static readonly string CAMPAIGN_ASSET = "CampaignData_Container";
    public static readonly string SCENE_ASSET = "Scenes/SceneAsset.Main";
    public static readonly string CSVFolder = "CSV";
    public static readonly string CardAssetFolder = "CardAsset";
    public static readonly string HeroesAssetFolder = "Heroes/Assets";
    public static readonly string SkillsPrefabFolder = "Skills";
    public static readonly string ShopAssetFolder = "Shop";
    public static readonly string SkillAssetFolder = "Skills";
    public static readonly string CharIdAssetFolder = "CharIds";
    public static readonly string TroopLC = "troop";
    public static readonly string MercLC = "merc";
    public static readonly string GeneralLC = "general";
    public static readonly string AdvisorLC = "advisor";
    public static readonly string InfLC = "inf";
    public static readonly string SkrLC = "skr";
    public static readonly string CavLC = "cav";
    public static readonly string PrefixCardId = "Card";
    /// <summary>
    /// Group ids start at 1, and each constant's name ties its number to one troop class.
    /// </summary>
    public const int GroupId_Infantry = 1;
    public const int GroupId_Skirmisher = 2;
    public const int GroupId_Calvary = 3;
}
