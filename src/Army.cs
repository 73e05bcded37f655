/*
 * Holds an army's five slots (infantry, skirmisher, cavalry, general, advisor) in a server form
 * and a per-character battle form, and converts between the two. ArmyData_Server can be built from
 * any IArmyData by copying each non-null slot. It can also be built from a list of CharData_Battle
 * entries, which Parse routes into slots by character type and class. CharData_Battle splits its
 * char id into type, class and name through GameUtils.ParseCharId, and writes id, quantity and
 * level back into any ICharData through Fill_ICharData. Emptiness and equality are decided slot by
 * slot, and CharData_Server.Compare checks level and quantity only when the compare flags ask for
 * them.
 */
using Sirenix.OdinInspector;
using BRIVETO.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ArmyData_Server : BaseServerData, IArmyData
{
    [JsonHeader("Inf", JsType.AutoDetect)]
    public CharData_Server Inf;

    [JsonHeader("Skr", JsType.AutoDetect)]
    public CharData_Server Skr;

    [JsonHeader("Cav", JsType.AutoDetect)]
    public CharData_Server Cav;

    [JsonHeader("Gen", JsType.AutoDetect)]
    public CharData_Server Gen;

    [JsonHeader("Adv", JsType.AutoDetect)]
    public CharData_Server Adv;

    public ArmyData_Server() { }

    /// <summary>
    /// Copies only the slots that are non-null in the source. A null source slot stays null here,
    /// and both IsEmpty and CompareCharData accept a null slot.
    /// </summary>
    public ArmyData_Server(IArmyData iArmy)
    {
        if (iArmy.Infantry != null)
        {
            Inf = new CharData_Server(iArmy.Infantry);
        }

        if (iArmy.Skirmisher != null)
        {
            Skr = new CharData_Server(iArmy.Skirmisher);
        }

        if (iArmy.Cavalry != null)
        {
            Cav = new CharData_Server(iArmy.Cavalry);
        }

        if (iArmy.General != null)
        {
            Gen = new CharData_Server(iArmy.General);
        }

        if (iArmy.Advisor != null)
        {
            Adv = new CharData_Server(iArmy.Advisor);
        }
    }

    /// <summary>
    /// armyBattle must be non-null; its charDatas list and advisorData are handed to Parse.
    /// </summary>
    public ArmyData_Server(ArmyData_Battle armyBattle)
    {
        Parse(armyBattle.charDatas, armyBattle.advisorData);
    }

    public ArmyData_Server(List<CharData_Battle> charDatas, CharData_Battle advisorData)
    {
        Parse(charDatas, advisorData);
    }

    /// <summary>
    /// Entries go into slots by their stored _charType and _charClass, not by list position. If two
    /// entries map to the same slot, the later one replaces the earlier. An entry whose type is
    /// neither General nor Troop is dropped, and so is a Troop whose class is not Inf, Skr or Cav.
    /// charDatas must be non-null, and an empty list leaves every troop and general slot null.
    /// </summary>
    void Parse(List<CharData_Battle> charDatas, CharData_Battle advisorData)
    {
        for (int i = 0; i < charDatas.Count; i++)
        {
            CharData_Battle charData = charDatas[i];
            CharType charType = charData._charType;
            switch (charType)
            {
                case CharType.General:
                    Gen = new CharData_Server();
                    charData.Fill_ICharData(Gen);
                    break;
                case CharType.Troop:
                    {
                        switch (charData._charClass)
                        {
                            case CharClass.Inf:
                                Inf = new CharData_Server();
                                charData.Fill_ICharData(Inf);
                                break;
                            case CharClass.Skr:
                                Skr = new CharData_Server();
                                charData.Fill_ICharData(Skr);
                                break;
                            case CharClass.Cav:
                                Cav = new CharData_Server();
                                charData.Fill_ICharData(Cav);
                                break;
                        }
                    }
                    break;
            }
        }

        // The advisor comes only from this separate argument. A null advisor, or one with an empty
        // id, leaves Adv null rather than creating an empty slot.
        if (advisorData != null && !string.IsNullOrEmpty(advisorData._charId))
        {
            Adv = new CharData_Server();
            advisorData.Fill_ICharData(Adv);
        }
    }

    public ICharData Infantry => Inf;

    public ICharData Skirmisher => Skr;

    public ICharData Cavalry => Cav;

    public ICharData General => Gen;

    public ICharData Advisor => Adv;

    /// <summary>
    /// Returns false at the first slot that holds an id, otherwise true. Because
    /// CharData_Server.IsEmpty looks only at the id, a slot with an id and zero quantity counts as
    /// filled.
    /// </summary>
    public bool IsEmpty()
    {
        if(Inf != null)
        {
            if (!Inf.IsEmpty())
            {
                return false;
            }
        }

        if (Skr != null)
        {
            if (!Skr.IsEmpty())
            {
                return false;
            }
        }

        if(Cav != null)
        {
            if (!Cav.IsEmpty())
            {
                return false;
            }
        }

        if(Gen != null)
        {
            if (!Gen.IsEmpty())
            {
                return false;
            }
        }

        if(Adv != null)
        {
            if (!Adv.IsEmpty())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// All five slots are compared even after a mismatch, since &amp;= does not short-circuit, and
    /// the result is true only if every slot matches. other must be non-null.
    /// </summary>
    public bool Equals(IArmyData other, CharDataCompareType compareType = CharDataCompareType.Exactly)
    {
        bool result = true;
        result &= CompareCharData(Infantry, other.Infantry, compareType);
        result &= CompareCharData(Skirmisher, other.Skirmisher, compareType);
        result &= CompareCharData(Cavalry, other.Cavalry, compareType);
        result &= CompareCharData(General, other.General, compareType);
        result &= CompareCharData(Advisor, other.Advisor, compareType);
        return result;
    }

    /// <summary>
    /// Two nulls match, and a null against a non-null never matches. Otherwise the result comes
    /// from a's Compare, so the rules of a's concrete type apply.
    /// </summary>
    bool CompareCharData(ICharData a, ICharData b, CharDataCompareType compareType = CharDataCompareType.Exactly) {
        if (a == null && b == null) {
            return true;
        }
        else if(a == null && b != null || a != null && b == null) {
            return false;
        }

        return a.Compare(b, compareType);
    }
}

[Serializable]
public class CharData_Battle
{
    /// <summary>
    /// Battle-side entry for one character. The hidden fields below are meant to come from the id,
    /// not from the inspector.
    /// </summary>
    public string _charId;
    public int _level;
    public int _quantity;

    [HideInInspector]
    public CharType _charType;
    [HideInInspector]
    public CharClass _charClass;
    [HideInInspector]
    public string _charName;
    [HideInInspector]
    public int _sortValue;
    [HideInInspector]
    public int _formUnit;

    /// <summary>
    /// Fixed sort ranks: troop 3, general 2, advisor 1. The constructors below leave _sortValue and
    /// _formUnit at zero.
    /// </summary>
    public const int SORT_VALUE_TROOP = 3;
    public const int SORT_VALUE_GENERAL = 2;
    public const int SORT_VALUE_ADVISOR = 1;

    public CharData_Battle() { }

    public CharData_Battle(ICharData troopData)
    {
        // These defaults remain if ParseCharId leaves the refs unchanged: Troop type, no class and
        // an empty name.
        CharType charType = CharType.Troop;
        CharClass charClass = CharClass.None;
        string name = string.Empty;

        var charId = troopData.CharId;
        var quantity = troopData.Quantity;
        var lv = troopData.Level;
        GameUtils.ParseCharId(charId, ref charType, ref charClass, ref name);

        _charId = charId;
        _level = lv;
        _quantity = quantity;
        _charType = charType;
        _charClass = charClass;
        _charName = name;
    }

    /// <summary>
    /// Writes only id, quantity and level into target; type, class, name and sort fields are not
    /// copied.
    /// </summary>
    public void Fill_ICharData(ICharData target)
    {
        target.CharId = _charId;
        target.Quantity = _quantity;
        target.Level = _level;
    }
}



[Serializable]
public class CharData_Server : ICharData
{
    /// <summary>
    /// Server form of one slot. The ICharData properties below are plain aliases over these short
    /// public fields.
    /// </summary>
    [LabelWidth(50)]
    public string Id;

    [HorizontalGroup("", LabelWidth = 40)]
    public int Lvl;

    [HorizontalGroup("")]
    public int Qty;

    public CharData_Server() { }

    public CharData_Server(ICharData iChar)
    {
        Id = iChar.CharId;
        Qty = iChar.Quantity;
        Level = iChar.Level;
    }

    public string CharId { get => Id; set => Id = value; }
    public int Level { get => Lvl; set => Lvl = value; }
    public int Quantity { get => Qty; set => Qty = value; }


    /// <summary>
    /// Emptiness depends only on the id; quantity and level are ignored.
    /// </summary>
    public bool IsEmpty() => string.IsNullOrEmpty(Id);

    /// <summary>
    /// Ids must be equal unless both sides are empty, so a null id and an empty id still match.
    /// other.IsEmpty follows other's own type, and CharData_Editor also treats zero quantity as
    /// empty. Level and quantity are checked only when their flag bits are set in compareType. For
    /// example, ids both "a" with levels 2 and 3 still compare true when only CheckQuantity is set
    /// and the quantities agree.
    /// </summary>
    public bool Compare(ICharData other, CharDataCompareType compareType = CharDataCompareType.Exactly)
    {
        bool result = true;
        if(IsEmpty() && other.IsEmpty())
        {
            result &= true;
        }
        else
        {
            result &= CharId == other.CharId;
        }

        if((compareType & CharDataCompareType.CheckLevel) > 0)
        {
            result &= Level == other.Level;
        }

        if((compareType & CharDataCompareType.CheckQuantity) > 0)
        {
            result &= Quantity == other.Quantity;
        }

        return result;
    }
}
