/*
 * Lists a card's attributes. Each entry pairs a display format, picked in the inspector from a
 * fixed dropdown, with a float value asset and a tech type. The format asset is loaded from
 * Resources by its id on first use and cached. Changing the id in the inspector reloads it at
 * once, so the cache never keeps a stale format. CardAtributeAsset loads the whole list for a card
 * id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Sirenix.OdinInspector;


[Serializable]
public class AttributeData
{
    [ValueDropdown("AttributesList")][OnValueChanged("UpdateFormat")][LabelText("Format")][SerializeField]
    [HorizontalGroup("Split", LabelWidth = 50)]private string formatId;
    [HorizontalGroup("Split")][LabelText(" ")][SuffixLabel("value", true)]
    public FloatValueAsset baseAssetValue;

    [ShowInInspector][DisplayAsString]
    public float baseValue
    {
        get
        {
            // Falls back to 0 when no value asset is assigned.
            if(baseAssetValue != null)
                return baseAssetValue.Value;
            return 0;
        }
    }

    public CardAttributeFormat Format
    {
        get
        {
            // Loads on first access and keeps the result. A missing format stays null and is
            // looked up again on each access.
            if(_format == null)
            {
                CardAttributeFormat format = Resources.Load<CardAttributeFormat>("AttributeFormat/" + formatId);
                _format = format;
            }
            return _format;
        }
    }

    private CardAttributeFormat _format;
    
    private static ValueDropdownList<string> AttributesList = new ValueDropdownList<string>()
    {
        {"Health", "AttributeFormat.Health"},
        {"Melee Attack", "AttributeFormat.MeleeAttack"},
        {"Ranged Attack", "AttributeFormat.RangedAttack"},
        {"Charge Attack", "AttributeFormat.ChargeAttack"},
        {"Attack Speed", "AttributeFormat.AttackSpeed"},
        {"Moving Speed", "AttributeFormat.MovingSpeed"},
        {"Character Size", "AttributeFormat.CharacterSize"},
        {"Skill Attack", "AttributeFormat.SkillAttack"},
        {"Skill Percent", "AttributeFormat.SkillPercent"},
        {"Shield", "AttributeFormat.Shield"}
    };
    public TechType techType;

    public bool CanGrow()
    {
        // An attribute grows only when its format's rate is above 1, so a rate of exactly 1 does
        // not count. A missing format makes this throw.
        return Format.grownRate > 1f;
    }

    /// <summary>
    /// Runs through OnValueChanged when formatId is edited. It replaces the cached format so Format
    /// does not keep the old one.
    /// </summary>
    private void UpdateFormat()
    {
        CardAttributeFormat format = Resources.Load<CardAttributeFormat>("AttributeFormat/" + formatId);
        _format = format;
    }
}

public class CardAttributeFormat : SerializedScriptableObject
{
    [HorizontalGroup("Split", 0.1f)][HideLabel][PreviewField]
    public Sprite icon;

    [BoxGroup("Split/Right", false)][HideLabel][SuffixLabel("name", true)]
    public string displayName;

    [BoxGroup("Split/Right", false)][HideLabel][SuffixLabel("phrase", true)]
    public string phrase;

    [BoxGroup("Split/Right", true)]
    public float grownRate;

    [BoxGroup("Split/Right", true)]
    public string suffix;
}

public class CardAtributeAsset : SerializedScriptableObject
{
    public List<AttributeData> attributes;

    public static CardAtributeAsset Load(string cardId)
    {
        // Returns null when no attribute asset exists for the card id.
        return Resources.Load<CardAtributeAsset>("CardAttribute/Attribute." + cardId);
    }
}
