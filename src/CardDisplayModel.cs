/*
 * What a card view shows of one card: the card asset's names, rarity, class, type and icons, and
 * the player's progress on it (level and copies held). A card the player has no progress on, or
 * holds at level 0, is locked. A view may override level (to show another level) and canSelect
 * (whether its use button works); Create starts canSelect at Unlocked.
 */
using UnityEngine;

public class CardDisplayModel
{
    public string id;
    public string charId;
    public string name;
    public string desc;
    public CardRarity rarity;
    public CharType charType;
    public CharClass charClass;
    public Sprite cardIcon;
    public Sprite charIcon;

    public int level;
    public int cardCount;
    public bool canSelect;

    public bool Unlocked
    {
        get { return level > 0; }
    }

    /// <summary>
    /// Null when no card asset has this id.
    /// </summary>
    public static CardDisplayModel Create(string cardId)
    {
        CardAsset asset = CardAsset.Load(cardId);
        if (asset == null)
        {
            Debug.LogWarning("No card asset: " + cardId);
            return null;
        }

        CardDisplayModel model = new CardDisplayModel();
        model.id = asset.CardId;
        model.charId = asset.CharId;
        model.name = asset.displayName;
        model.desc = asset.Description;
        model.rarity = asset.Rarity;
        model.charType = asset.CharType;
        model.charClass = asset.CharClass;
        model.cardIcon = asset.cardIcon;
        model.charIcon = asset.charIcon;

        CardProgressData progress = Player.GetData<CardProgressData>(cardId);
        if (progress != null)
        {
            model.level = progress.Lvl;
            model.cardCount = progress.Qty;
        }
        model.canSelect = model.Unlocked;
        return model;
    }

    /// <summary>
    /// The step that raises the card from its level to the next; null past the last step.
    /// </summary>
    public CardUpgradeData GetNextLevelData()
    {
        string upgradeId = GameUtils.GetCardUpgradeId(rarity, level + 1);
        return DataManagement.Instance.DatabaseManager.GetCardUpgradeData(upgradeId);
    }

    /// <summary>
    /// Puts this card's character at its level into an army slot; the slot's troop quantity is
    /// left for the army setup to give.
    /// </summary>
    public void FillCharData(CharData_Server charData)
    {
        charData.Id = charId;
        charData.Lvl = level;
    }
}
