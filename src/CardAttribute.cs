/*
 * Pairs a float base value with a format asset picked by id from a fixed inspector dropdown. The
 * format is loaded from Resources under "AttributeFormat/" plus the id, cached on first read of
 * Format, and reloaded when the id changes in the inspector.
 */
using System;
using System.ComponentModel.Design;
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class CardAttribute
{
    [SerializeField, ValueDropdown(nameof(AttributesList)),OnValueChanged(nameof(UpdateFormat)), LabelText("Format"),
     HorizontalGroup("Split", LabelWidth = 50)]
    private string formatId;

    [HorizontalGroup("Split"), LabelText(" "), SuffixLabel("value", true)]
    public float baseValue;

    
    /// <summary>
    /// Keys are display names and values are the stored ids, so a load path reads, for example,
    /// "AttributeFormat/AttributeFormat.Health".
    /// </summary>
    private static ValueDropdownList<string> AttributesList = new ValueDropdownList<string>()
    {
        { "Health", "AttributeFormat.Health"},
        { "Melee Attack", "AttributeFormat.MeleeAttack"},
        { "Ranged Attack", "AttributeFormat.RangedAttack"},
        { "Charge Attack", "AttributeFormat.ChargeAttack"},
        { "Attack Speed", "AttributeFormat.AttackSpeed"},
        { "Character Size", "AttributeFormat.CharacterSize"},
        { "Skill Attack", "AttributeFormat.SkillAttack"},
        { "Shield", "AttributeFormat.Shield"}
    };


    #region Actual Valaues

    [ShowInInspector, HideLabel]
    public CardAttributeFormat Format
    {
        get
        {
            // If the load finds nothing, _format stays null and the next read tries again.
            if (_format == null) {
                var data = Resources.Load<CardAttributeFormat>("AttributeFormat/" + formatId);
                _format = data;
            }
            return _format;
        }
    }
    private CardAttributeFormat _format = null;
    #endregion

  



    public bool CanGrow()
    {
        // A rate of 1.2 passes, while exactly 1 does not.
        return (Format.grownRate > 1f);
    }
    /// <summary>
    /// Run through OnValueChanged so that the cache follows a newly picked id rather than keeping
    /// the old asset.
    /// </summary>
    private void UpdateFormat()
    {
        var data = Resources.Load<CardAttributeFormat>("AttributeFormat/" + formatId);
        _format = data;
    }
}
