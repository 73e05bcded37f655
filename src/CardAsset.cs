/*
 * Describes one card. It holds its card and character ids, rarity, names and description. It
 * derives the character's class and type from the segments of CharId, split on dots. The card and
 * character icons are loaded lazily from Resources using the card id and kept once found. Load
 * fetches a card by id from the card asset folder. Odin attributes arrange the fields in Source
 * and Info tabs and make the derived values visible in the inspector.
 */
using System;
using UnityEngine;

using Sirenix.OdinInspector;
using BRIVETO.Json;
using BRIVETO.ReferenceValue;

[Serializable]
public class CardAsset : ScriptableObject
{
    [TabGroup("Source")][LabelWidth(80)][OnValueChanged("Refresh")][JsonIgnore("Server")]public StringAsset CardIdRef;
    [TabGroup("Info")][LabelWidth(80)][ReadOnly]public string CardId;
    [TabGroup("Source")][LabelWidth(50)][EnumToggleButtons][Space(5)]public CardRarity Rarity;
    public bool Hidden;

    [TabGroup("Source")][LabelWidth(80)][ReadOnly][JsonIgnore("Server")]public StringAsset CharIdRef;
    [TabGroup("Info")][LabelWidth(80)][ReadOnly]public string CharId;
    [TabGroup("Source")][LabelWidth(80)][JsonIgnore("Server")][Space(5)]public string displayName;
    [TabGroup("Source")][LabelWidth(80)][JsonIgnore("Server")][Space(5)]public string shortName;

    [TabGroup("Info")][LabelWidth(80)][ShowInInspector]
    public CharClass CharClass
    {
        get
        {
            // An empty CharId skips parsing and returns None. A CharId with no dot makes Split
            // return one segment, so index 1 throws.
            if(!string.IsNullOrEmpty(CharId))
            {
                // The second dot-separated segment picks the class and must match exactly and
                // case-sensitively. For example, a middle segment "Cav" gives Cav and "cav" gives
                // None.
                string charClass = CharId.Split('.')[1];
                switch(charClass)
                {
                    case "Inf":
                    {
                        return global::CharClass.Inf;
                    }
                    case "Skr":
                    {
                        return global::CharClass.Skr;
                    }
                    case "Cav":
                    {
                        return global::CharClass.Cav;
                    }
                }
            }
            return global::CharClass.None;
        }
    }

    [TabGroup("Info")][LabelWidth(80)][ShowInInspector]
    public CharType CharType
    {
        get
        {
            if(!string.IsNullOrEmpty(CharId))
            {
                // The first segment is lowercased before it is compared with the lowercase
                // constants in Define, so case in CharId does not matter here.
                string charType = CharId.Split('.')[0].ToLower();
                if(charType == Define.GeneralLC)
                {
                    return global::CharType.General;
                }
                else if(charType == Define.AdvisorLC)
                {
                    return global::CharType.Advisor;
                }
                else if(charType == Define.TroopLC)
                {
                    return global::CharType.Troop;
                }
            }
            // An empty CharId or an unmatched first segment falls back to Troop, never to a
            // separate none value.
            return global::CharType.Troop;
        }
    }

    [TabGroup("Info")][PreviewField][ShowInInspector]public Sprite cardIcon
    {
        get
        {
            // The sprite is cached only when the asset exists. A missing icon is looked up again
            // on every access and returns null.
            if(_cardIcon == null)
            {
                SpriteAsset asset = Resources.Load<SpriteAsset>("CardIcons/CardIcon." + CardId);
                if(asset != null)
                {
                    _cardIcon = asset.Value;
                }
            }
            return _cardIcon;
        }
    }

    [TabGroup("Info")][PreviewField][ShowInInspector]public Sprite charIcon
    {
        get
        {
            if(_charIcon == null)
            {
                // This path is built from CardId, the same as the card icon, with a CharIcons
                // folder and CharIcon prefix.
                SpriteAsset asset = Resources.Load<SpriteAsset>("CharIcons/CharIcon." + CardId);
                if(asset != null)
                {
                    _charIcon = asset.Value;
                }
            }
            return _charIcon;
        }
    }

    private Sprite _cardIcon;
    private Sprite _charIcon;

    [TabGroup("Info")][LabelWidth(80)][JsonIgnore("Server")]
    public string Description;

    public static CardAsset Load(string cardId)
    {
        // Returns null when no card asset exists at the folder path plus cardId.
        string path = Define.CardAssetFolder + "/" + cardId;
        CardAsset cardAsset = Resources.Load<CardAsset>(path);
        return cardAsset;
    }
}
