/*
 * Editor-side army data. It defines inspector forms of the five slots, an asset version of an
 * army, a keyed container of army lists, and battle environments loaded from Resources. Each
 * CharData_Editor keeps a head count in _total and a quantity in Qty, and converts between them
 * using a per-character size. That size comes from ArmyEditorSettings, whose static caches map
 * char ids to card icons and sizes. Picking an id refreshes the sprite and quantity, while the +/-
 * buttons and the quantity field change one count and recompute the other. General and advisor
 * slots hold quantity 1 when an id is set and 0 otherwise.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using BRIVETO.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ArmyData_Editor : IArmyData
{
    /// <summary>
    /// Each slot is built with its own type and class, which decide its dropdown contents and
    /// whether it follows the hero quantity rule.
    /// </summary>
    [HideLabel] [SerializeField]
    public CharData_Editor Inf = new CharData_Editor(CharType.Troop, CharClass.Inf);

    [HideLabel] [SerializeField]
    public CharData_Editor Skr = new CharData_Editor(CharType.Troop, CharClass.Skr);

    [HideLabel] [SerializeField]
    public CharData_Editor Cav = new CharData_Editor(CharType.Troop, CharClass.Cav);

    [HideLabel] [SerializeField]
    public CharData_Editor Gen = new CharData_Editor(CharType.General, CharClass.None);

    [HideLabel] [SerializeField]
    public CharData_Editor Adv = new CharData_Editor(CharType.Advisor, CharClass.None);

    public ICharData Infantry => Inf;

    public ICharData Skirmisher => Skr;

    public ICharData Cavalry => Cav;

    public ICharData General => Gen;

    public ICharData Advisor => Adv;

    [ShowInInspector]
    [DisplayAsString]
    [Title("")]
    public int ArmySize
    {
        get
        {
            return Inf.Total + Skr.Total + Cav.Total;
        }
    }

    /// <summary>
    /// Adds the tag "Server" to the strategy's ignore tags. Members in these files marked
    /// JsonIgnore("Server"), such as _total, carry that same tag.
    /// </summary>
    public string ToServerJson()
    {
        BRIVETOJsonSerializerStrategy strategy = new BRIVETOJsonSerializerStrategy();
        strategy.IgnoreTags.Add("Server");
        return JsonWriter.Serialize(this, strategy);
    }

    public bool Equals(IArmyData other, CharDataCompareType compareType = CharDataCompareType.Exactly)
    {
        return true;
    }

    public bool IsEmpty()
    {
        return false;
    }
}

[Serializable]
[ExecuteInEditMode]
public class ArmyEditorSettings : MonoBehaviour
{
    /// <summary>
    /// Set by whichever instance was enabled last. It stays null until one is enabled and is not
    /// cleared when that instance is disabled.
    /// </summary>
    static ArmyEditorSettings __default;
    public static ArmyEditorSettings Default => __default;

    /// <summary>
    /// Static caches keyed by char id, shared by every caller including all CharData_Editor slots.
    /// Entries are only ever added or overwritten, never removed.
    /// </summary>
    static Dictionary<string, Sprite> _iconDict = new Dictionary<string, Sprite>();
    static Dictionary<string, int> _charSizeDict = new Dictionary<string, int>();




    private void OnEnable()
    {
        __default = this;
    }

    /// <summary>
    /// Resolves the character asset first to find its card id, falling back to the char id itself
    /// when no character asset exists. It caches the size as a side effect. A null charId returns
    /// null. A missing card also returns null without caching, so the lookup is tried again on the
    /// next call.
    /// </summary>
    public static Sprite GetCharIcon(string charId)
    {
        if (charId == null)
        {
            return null;
        }

        if(!_iconDict.ContainsKey(charId))
        {
            var charData = CharacterAsset.LoadCharacter(charId);
            string cardId;
            if(charData == null)
            {
                cardId = charId;
            }
            else
            {
                cardId = charData._cardId;
                _charSizeDict[charId] = (int)charData._charSize;
            }

            var cardAsset = CardAsset.Load(cardId);
            if(cardAsset != null)
            {
                _iconDict[charId] = cardAsset.cardIcon;
            }
            else
            {
                return null;
            }
        }

        return _iconDict[charId];
    }

    /// <summary>
    /// Same lookup as GetCharIcon, filling both caches, but it returns the cached size. The size
    /// entry is written only when a character asset is found.
    /// </summary>
    public static int GetCharSize(string charId)
    {
        if (!_charSizeDict.ContainsKey(charId))
        {
            var charData = CharacterAsset.LoadCharacter(charId);
            string cardId;
            if (charData == null)
            {
                cardId = charId;
            }
            else
            {
                cardId = charData._cardId;
                _charSizeDict[charId] = (int)charData._charSize;
            }

            var cardAsset = CardAsset.Load(cardId);
            if (cardAsset != null)
            {
                _iconDict[charId] = cardAsset.cardIcon;
            }
        }

        return _charSizeDict[charId];
    }
}

/// <summary>
/// Standalone asset holding the same five pre-typed slots as ArmyData_Editor.
/// </summary>
public class ArmyData_Asset : SerializedScriptableObject
{
    [HideLabel]
    [SerializeField]
    public CharData_Editor Inf = new CharData_Editor(CharType.Troop, CharClass.Inf);

    [HideLabel]
    [SerializeField]
    public CharData_Editor Skr = new CharData_Editor(CharType.Troop, CharClass.Skr);

    [HideLabel]
    [SerializeField]
    public CharData_Editor Cav = new CharData_Editor(CharType.Troop, CharClass.Cav);

    [HideLabel]
    [SerializeField]
    public CharData_Editor Gen = new CharData_Editor(CharType.General, CharClass.None);

    [HideLabel]
    [SerializeField]
    public CharData_Editor Adv = new CharData_Editor(CharType.Advisor, CharClass.None);
}

public class NoobArmyContainer_Asset : SerializedScriptableObject, ISyncMasterdata
{
    /// <summary>
    /// Each key maps to a list of army assets, and GetDataObject returns this same dictionary
    /// instance.
    /// </summary>
    public Dictionary<string, List<ArmyData_Asset>> Data;

    public object GetDataObject() => Data;

    public SyncMasterdataController Controller = new SyncMasterdataController();
}

[Serializable]
public class BattleEnvironment : ScriptableObject
{
    [SerializeField]
    string _name = string.Empty;
    public string Name => _name;

    [SerializeField]
    Sprite _background;
    public Sprite Background => _background;

    [SerializeField]
    GameObject _weather;
    public GameObject Weather => _weather;

    /// <summary>
    /// Pairs of inspector label and environment id for dropdowns. StageData_Editor reuses this
    /// list.
    /// </summary>
    public static ValueDropdownList<string> EnvironmentsMap = new ValueDropdownList<string>()
    {
        { "Forest Default", "Environment.Forest.Default" },
        { "Desert Default", "Environment.Desert.Default" },
        { "Japan Default", "Environment.Spring.Default" },
        { "Winter Default", "Environment.Winter.Default" },
        { "Bamboo Default", "Environment.Bamboo.Default" },
        { "Swamp Default", "Environment.Swamp.Default" }
    };

    /// <summary>
    /// Loads the asset at "Environments/" plus id from Resources. If that asset is missing it falls
    /// back to the forest default, and the result is null if that asset is also absent.
    /// </summary>
    public static BattleEnvironment Create(string id)
    {
        var environment = Resources.Load<BattleEnvironment>("Environments/" + id);
        if(environment != null)
        {
            return environment;
        }

        var defaultName = "Environment.Forest.Default";
        return Resources.Load<BattleEnvironment>("Environments/" + defaultName);
    }
}

[Serializable]
public class CharData_Editor : ICharData
{
    /// <summary>
    /// Inspector form of one slot. Qty is the unit quantity, while _total holds the head count used
    /// by ArmySize and the +/- buttons.
    /// </summary>
    [Space(20)]
    [JsonIgnore("")]
    [PreviewField(40, ObjectFieldAlignment.Right)]
    [LabelText("$TroopName")]
    [LabelWidth(40)]
    public Sprite sprite;

    [ValueDropdown("troopIds")]
    [HorizontalGroup("Split")]
    [OnValueChanged("UpdateSprite")]
    [HideLabel]
    public string Id;

    [ValueDropdown("levelIds")]
    [HorizontalGroup("Split", Width = 60)]
    [HideLabel]
    [MinValue(1)]
    public int Lvl;

    [LabelText("   x")]
    [LabelWidth(40)]
    [InlineButton("Plus", "+")]
    [InlineButton("Minus", "-")]
    [OnValueChanged("UpdateTotal")]
    public int Qty;

    [JsonIgnore("Server")]
    [HideInInspector]
    public int _total;

    /// <summary>
    /// Set only in the constructor, and true for general and advisor slots.
    /// </summary>
    private bool IsHero;

    [JsonIgnore("")]
    [Title("$TroopName", null)]
    [HideInInspector]
    string TroopName;

    /// <summary>
    /// TroopName selects which list troopIds builds. A troop slot whose class is not Inf, Skr or
    /// Cav leaves TroopName null, so its dropdown holds only "None".
    /// </summary>
    public CharData_Editor(CharType charType, CharClass charClass)
    {
        if (charType == CharType.Advisor || charType == CharType.General)
        {
            TroopName = charType == CharType.Advisor ? "Adv" : "Gen";
            IsHero = true;
        }
        else
        {
            switch (charClass)
            {
                case CharClass.Inf:
                    TroopName = "Inf";
                    break;
                case CharClass.Skr:
                    TroopName = "Skr";
                    break;
                case CharClass.Cav:
                    TroopName = "Cav";
                    break;
            }

            IsHero = false;
        }
    }

    /// <summary>
    /// Built on the first read of troopIds and then kept, so assets added later are missing until
    /// the object is recreated.
    /// </summary>
    ValueDropdownList<string> _troopIds;

    static readonly ValueDropdownList<int> levelIds = new ValueDropdownList<int>
    {
        { "   Lv.1", 1 }, { "   Lv.2", 2 }, { "   Lv.3", 3 }, { "   Lv.4", 4 }, { "   Lv.5", 5 },
        { "   Lv.6", 6 }, { "   Lv.7", 7 }, { "   Lv.8", 8 }, { "   Lv.9", 9 }, { "   Lv.10", 10 },
        { "   Lv.11", 11 }, { "   Lv.12", 12 }, { "   Lv.13", 13 },
    };

    /// <summary>
    /// Adds 4 to the head count when an id is chosen, then recomputes Qty from it. For example,
    /// with a size of 2, _total 8 becomes 12 and Qty becomes 6. For heroes, UpdateQuantity sets Qty
    /// back to 1 whatever _total is.
    /// </summary>
    void Plus()
    {
        if (!string.IsNullOrEmpty(Id))
        {
            _total += 4;
        }
        UpdateQuantity();
    }

    /// <summary>
    /// Lowers the head count by 4 and clamps it at 0; for example, _total 3 drops to 0 rather than
    /// -1.
    /// </summary>
    void Minus()
    {
        if (!string.IsNullOrEmpty(Id))
        {
            if (_total >= 4)
            {
                _total -= 4;
            }
            else
            {
                _total = 0;
            }
        }
        UpdateQuantity();
    }


    /// <summary>
    /// Runs after the quantity field changes. Heroes snap Qty back to 1 or 0 depending on whether
    /// an id is set. Troops recompute _total as Qty times the character's size, and a troop with no
    /// id keeps its old _total.
    /// </summary>
    public void UpdateTotal()
    {
        if(IsHero)
        {
            if(string.IsNullOrEmpty(Id))
            {
                Qty = 0;
            }
            else
            {
                Qty = 1;
            }
            return;
        }

        if(!string.IsNullOrEmpty(Id))
        {
            _total = Qty * TroopSize;
        }
        return;
    }

    /// <summary>
    /// Inverse of UpdateTotal, using integer division, so any remainder is dropped. For example,
    /// with a size of 3, _total 10 gives Qty 3. A troop with no id gets Qty 0.
    /// </summary>
    public void UpdateQuantity()
    {
        if(IsHero)
        {
            if (string.IsNullOrEmpty(Id))
            {
                Qty = 0;
            }
            else
            {
                Qty = 1;
            }

            return;
        }

        if (string.IsNullOrEmpty(Id))
        {
            Qty = 0;
            return;
        }

        Qty = _total / TroopSize;
    }

    /// <summary>
    /// Reports 0 for an empty slot even when _total still holds an earlier value, such as after the
    /// id is cleared.
    /// </summary>
    public int Total
    {
        get
        {
            if(IsEmpty())
            {
                return 0;
            }

            return _total;
        }
    }

    /// <summary>
    /// Each read goes through ArmyEditorSettings.GetCharSize, so the first read for an id loads the
    /// character and card assets.
    /// </summary>
    int TroopSize { get => ArmyEditorSettings.GetCharSize(Id); }

    public int Quantity { get => Qty; set => Qty = value; }
    public int Level { get => Lvl; set => Lvl = value; }
    public string CharId { get => Id; set => Id = value; }

    /// <summary>
    /// Unlike CharData_Server, a slot with quantity 0 also counts as empty here.
    /// </summary>
    public bool IsEmpty()
    {
        return string.IsNullOrEmpty(Id) || Quantity == 0;
    }

    public bool Compare(ICharData other, CharDataCompareType compareType = CharDataCompareType.Exactly)
    {
        return true;
    }

    /// <summary>
    /// The first entry, "None", maps to an empty id. Troop slots list the troop assets filtered by
    /// class, and general and advisor slots list every asset in their own folder.
    /// </summary>
    public ValueDropdownList<string> troopIds
    {
        get
        {
            if (_troopIds == null)
            {
                _troopIds = new ValueDropdownList<string>();
                _troopIds.Add("None", string.Empty);
                if (TroopName == "Inf")
                {
                    AddChars(CharClass.Inf, "Heroes/EditorAssets/Troop", ref _troopIds);
                }
                else if (TroopName == "Skr")
                {
                    AddChars(CharClass.Skr, "Heroes/EditorAssets/Troop", ref _troopIds);
                }
                else if (TroopName == "Cav")
                {
                    AddChars(CharClass.Cav, "Heroes/EditorAssets/Troop", ref _troopIds);
                }
                else if (TroopName == "Gen")
                {
                    AddChars(CharClass.None, "Heroes/EditorAssets/General", ref _troopIds);
                }
                else if (TroopName == "Adv")
                {
                    AddChars(CharClass.None, "Heroes/EditorAssets/Advisor", ref _troopIds);
                }
            }

            return _troopIds;
        }
    }

    // add char data with character resource asset we defined.
    void AddChars(CharClass charClass, string folderPath, ref ValueDropdownList<string> troopIds)
    {
        // Assets with no id asset or an empty id are skipped. With CharClass.None every remaining
        // asset is added. Otherwise the class is parsed from the id and only matching assets are
        // added, each labelled with its asset name.
        var obj = Resources.LoadAll<CharacterResourceAsset>(folderPath);
        foreach (var item in obj)
        {
            string name = item.name;
            string charId = string.Empty;
            if (item._charIdAsset != null)
            {
                charId = item._charIdAsset.Value;
            }
            if (!string.IsNullOrEmpty(charId))
            {
                if (charClass == CharClass.None)
                {
                    troopIds.Add(name, charId);
                }
                else
                {
                    CharClass newClass = CharClass.None;
                    GameUtils.ParseCharId(charId, ref newClass);
                    if (charClass == newClass)
                    {
                        troopIds.Add(name, charId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs when an id is picked. For heroes, Qty may first be set from IsEmpty, which reads the
    /// old quantity, but UpdateQuantity then sets Qty to 1 whenever an id is set. For troops, Qty
    /// is recomputed from the current _total using the new character's size.
    /// </summary>
    public void UpdateSprite()
    {
        sprite = ArmyEditorSettings.GetCharIcon(Id);

        if(IsHero)
        {
            if(!IsEmpty())
            {
                Qty = 1;
            }
            else
            {
                Qty = 0;
            }
        }

        UpdateQuantity();
    }
}
