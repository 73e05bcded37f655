/*
 * Small rules shared across the game. A char id is "Type.Class.Name", e.g. "Troop.Inf.Swordsman"
 * or "General.Inf.Hanzo"; ParseCharId splits it, leaving a ref as it was when its part is missing
 * or unknown. A class maps to the formation group of Define (Inf 1, Skr 2, Cav 3, none 0).
 * UpdateBattleHero keeps one entry per char id in a battle list and adds a signed quantity to it,
 * never below zero; an entry that drops to zero stays in the list. Card upgrade steps are keyed
 * "CardUpgrade.Rarity.Level" by the level they lead to.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Data;
using DG.Tweening;
using UnityEngine;

public static class GameUtils
{
    const string CARD_UPGRADE_PREFIX = "CardUpgrade.";
    const char NAME_SUFFIX_SEPARATOR = '#';
    const int FRAME_RATE_BATTLE = 60;
    const int FRAME_RATE_CITY = 30;

    public static void ParseCharId(string charId, ref CharType charType, ref CharClass charClass, ref string name)
    {
        if (string.IsNullOrEmpty(charId))
        {
            return;
        }

        string[] parts = charId.Split('.');
        TryParse(parts[0], ref charType);
        if (parts.Length > 1)
        {
            TryParse(parts[1], ref charClass);
        }

        if (parts.Length > 2)
        {
            name = string.Join(".", parts, 2, parts.Length - 2);
        }
    }

    public static void ParseCharId(string charId, ref CharClass charClass)
    {
        CharType charType = CharType.Troop;
        string name = string.Empty;
        ParseCharId(charId, ref charType, ref charClass, ref name);
    }

    public static int GetGroupId(CharClass charClass)
    {
        switch (charClass)
        {
            case CharClass.Inf:
                return Define.GroupId_Infantry;
            case CharClass.Skr:
                return Define.GroupId_Skirmisher;
            case CharClass.Cav:
                return Define.GroupId_Calvary;
            default:
                return 0;
        }
    }

    public static Team GetOpponentTeam(Team team)
    {
        return team == Team.Player ? Team.Enemy : Team.Player;
    }

    /// <summary>
    /// Adds quantity (negative to remove) to the entry for charId, creating it at the given level
    /// when it is missing and quantity is positive. addedQuantity gets the change actually made:
    /// removing 5 from an entry of 3 gives -3.
    /// </summary>
    public static void UpdateBattleHero(string charId, CharType charType, CharClass charClass, int level, int quantity, ref List<CharData_Battle> charDatas, ref int addedQuantity)
    {
        CharData_Battle charData = charDatas.Find(data => data._charId == charId);
        if (charData == null)
        {
            if (quantity <= 0)
            {
                addedQuantity = 0;
                return;
            }

            CharType parsedType = charType;
            CharClass parsedClass = charClass;
            string name = string.Empty;
            ParseCharId(charId, ref parsedType, ref parsedClass, ref name);

            charData = new CharData_Battle();
            charData._charId = charId;
            charData._charType = charType;
            charData._charClass = charClass;
            charData._charName = name;
            charData._sortValue = GetSortValue(charType);
            charDatas.Add(charData);
        }

        if (quantity > 0)
        {
            charData._level = level;
        }

        int oldQuantity = charData._quantity;
        charData._quantity = Math.Max(0, oldQuantity + quantity);
        addedQuantity = charData._quantity - oldQuantity;
    }

    /// <summary>
    /// Shows a battle entry in a preview army: its quantity of units (one for a general) in its
    /// class's group, each taking the cells of its character's formation unit.
    /// </summary>
    public static void AddBattlePreviewChar(CharData_Battle charData, ArmyPreview armyPreview)
    {
        CharacterAsset charAsset = CharacterAsset.LoadCharacter(charData._charId);
        if (charAsset == null)
        {
            Debug.LogWarning("Null asset: " + charData._charId);
            return;
        }

        int amount = charData._charType == CharType.General ? 1 : charData._quantity;
        int groupId = GetGroupId(charData._charClass);
        armyPreview.AddChar(groupId, amount, charAsset._formUnit, charData._charId, charAsset);
    }

    /// <summary>
    /// Sets the quantity of the three troop slots to zero; the general and advisor keep theirs.
    /// </summary>
    public static void ClearArmyTroopsQuantity(ArmyData_Server army)
    {
        ClearQuantity(army.Inf);
        ClearQuantity(army.Skr);
        ClearQuantity(army.Cav);
    }

    /// <summary>
    /// The card ids of an army's slots, in the deck screen's order: infantry, skirmisher,
    /// cavalry, general, advisor, and a sixth slot the army has none for. An empty slot, or no
    /// army at all, gives an empty id.
    /// </summary>
    public static string[] GetCardDeck(ArmyData_Server army)
    {
        string[] ids = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        if (army == null)
        {
            return ids;
        }

        ICharData[] slots = { army.Inf, army.Skr, army.Cav, army.Gen, army.Adv };
        CardAsset[] cards = Resources.LoadAll<CardAsset>(Define.CardAssetFolder);
        for (int i = 0; i < slots.Length; i++)
        {
            CardAsset card = slots[i] == null || slots[i].IsEmpty() ? null : Array.Find(cards, c => c.CharId == slots[i].CharId);
            if (card != null)
            {
                ids[i] = card.CardId;
            }
        }
        return ids;
    }

    /// <summary>
    /// The id of the upgrade step that brings a card of this rarity to level, e.g.
    /// "CardUpgrade.Rare.3"; empty below level 1.
    /// </summary>
    public static string GetCardUpgradeId(CardRarity rarity, int level)
    {
        if (level < 1)
        {
            return string.Empty;
        }

        return CARD_UPGRADE_PREFIX + rarity + "." + level;
    }

    /// <summary>
    /// The tech of the list that raises techType; null when none does, and always for None.
    /// </summary>
    public static TechModel GetPlayer_TechModel(List<TechModel> techModels, TechType techType)
    {
        if (techType == TechType.None)
        {
            return null;
        }
        return techModels.Find(model => model.Type == techType);
    }

    /// <summary>
    /// Adds to result the techs a battle takes: those researched at least once (level above 0).
    /// </summary>
    public static void Fill_TechData_Valid(IList<TechData> techDatas, ref List<TechData> result)
    {
        for (int i = 0; i < techDatas.Count; i++)
        {
            if (techDatas[i] != null && techDatas[i].Level > 0)
            {
                result.Add(techDatas[i]);
            }
        }
    }

    /// <summary>
    /// Sums each side's casualties by the unit groups of CasualtiesData; a general counts under
    /// General, troops under their class.
    /// </summary>
    public static void Fill_CasualtiesData(BattleResultData resultData, ref CasualtiesData atkCasualties, ref CasualtiesData defCasualties)
    {
        Fill_CasualtiesData(resultData._atkCasualtyModels, atkCasualties);
        Fill_CasualtiesData(resultData._defCasualtyModels, defCasualties);
    }

    private static void Fill_CasualtiesData(List<CasualtyModel> models, CasualtiesData casualties)
    {
        foreach (CasualtyModel model in models)
        {
            CharType charType = CharType.Troop;
            CharClass charClass = CharClass.None;
            string name = null;
            ParseCharId(model.CharId, ref charType, ref charClass, ref name);
            if (charType == CharType.General)
                casualties.General += model.Quantity;
            else if (charClass == CharClass.Inf)
                casualties.Inf += model.Quantity;
            else if (charClass == CharClass.Skr)
                casualties.Skr += model.Quantity;
            else if (charClass == CharClass.Cav)
                casualties.Cav += model.Quantity;
        }
    }

    /// <summary>
    /// The player's techs that apply to a card of this type and class.
    /// </summary>
    public static List<TechModel> GetPlayer_TechModels(CharType charType, CharClass charClass)
    {
        ResearchManager research = DataManagement.Instance.ResearchManager;
        List<string> techIds = new List<string>();
        if (charType == CharType.General)
            techIds = research.Player_TechIds_Gen;
        else if (charType == CharType.Advisor)
            techIds = research.Player_TechIds_Adv;
        else if (charClass == CharClass.Inf)
            techIds = research.Player_TechIds_Inf;
        else if (charClass == CharClass.Skr)
            techIds = research.Player_TechIds_Skr;
        else if (charClass == CharClass.Cav)
            techIds = research.Player_TechIds_Cav;
        return research.Player_GetTechModels(techIds);
    }

    /// <summary>
    /// A display name may carry a suffix after '#' that keeps it unique; this gives the name
    /// without it: "Tom#X1Y2" gives "Tom".
    /// </summary>
    public static string GetRealDisplayName(string displayName)
    {
        int index = displayName.LastIndexOf(NAME_SUFFIX_SEPARATOR);
        return index > 0 ? displayName.Substring(0, index) : displayName;
    }

    /// <summary>
    /// The TextMeshPro sprite tag of a resource id; empty for a resource without an icon.
    /// </summary>
    public static string GetResource_IconFontString(string resourceId)
    {
        if (resourceId == KEYS.RESOURCE.GOLD)
        {
            return KEYS.ICON.GOLD;
        }

        if (resourceId == KEYS.RESOURCE.DIAMOND)
        {
            return KEYS.ICON.DIAMOND;
        }

        if (resourceId == KEYS.RESOURCE.CROWN)
        {
            return KEYS.ICON.CROWN;
        }

        if (resourceId == KEYS.RESOURCE.GLORY)
        {
            return KEYS.ICON.TROPHY;
        }

        return string.Empty;
    }

    /// <summary>
    /// The band of ascending upper bounds that holds level: with bounds {5, 10, 13}, level 3 gives
    /// "1-5", level 12 gives "11-13" and level 20 gives "14+".
    /// </summary>
    public static string Get_LevelRange(int level, int[] upperBounds)
    {
        int lower = 1;
        for (int i = 0; i < upperBounds.Length; i++)
        {
            if (level <= upperBounds[i])
            {
                return lower + "-" + upperBounds[i];
            }

            lower = upperBounds[i] + 1;
        }

        return lower + "+";
    }

    /// <summary>
    /// Plays again from the start the tweens of target that carry id (its DOTweenAnimations).
    /// </summary>
    public static void PlayDOTween(GameObject target, string id)
    {
        DOTween.Restart(target, id);
    }

    public static void SetFrameRate_Battle()
    {
        Application.targetFrameRate = FRAME_RATE_BATTLE;
    }

    public static void SetFrameRate_City()
    {
        Application.targetFrameRate = FRAME_RATE_CITY;
    }

    /// <summary>
    /// Marks a card the player has just got as new, kept on this device under "NewCard." + its id.
    /// </summary>
    public static void FlagNewCard_Add(string cardId)
    {
        PlayerPrefs.SetInt("NewCard." + cardId, 1);
    }

    static void TryParse<T>(string text, ref T value) where T : struct
    {
        T parsed;
        if (Enum.TryParse(text, true, out parsed) && Enum.IsDefined(typeof(T), parsed))
        {
            value = parsed;
        }
    }

    static int GetSortValue(CharType charType)
    {
        switch (charType)
        {
            case CharType.General:
                return CharData_Battle.SORT_VALUE_GENERAL;
            case CharType.Advisor:
                return CharData_Battle.SORT_VALUE_ADVISOR;
            default:
                return CharData_Battle.SORT_VALUE_TROOP;
        }
    }

    static void ClearQuantity(ICharData charData)
    {
        if (charData != null)
        {
            charData.Quantity = 0;
        }
    }
}
