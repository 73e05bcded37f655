/*
 * A character's battle stats at one level, from its card's attributes: each attribute's base value
 * grows by its format's rate once per level above 1, the way the card screen shows it (base 100,
 * rate 1.1, level 3 gives 121). Health and shield go to the unit's Health; the attack of a skill's
 * range (melee, ranged, charge) replaces that skill's damage when the card has it.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroModel
{
    const string HEALTH = "AttributeFormat.Health";
    const string SHIELD = "AttributeFormat.Shield";
    const string MELEE_ATTACK = "AttributeFormat.MeleeAttack";
    const string RANGED_ATTACK = "AttributeFormat.RangedAttack";
    const string CHARGE_ATTACK = "AttributeFormat.ChargeAttack";

    public string _charId;
    public int _level;
    public int _hp;
    public int _shield;
    public int _meleeAttack;
    public int _rangedAttack;
    public int _chargeAttack;

    public HeroModel(string charId, int level, List<AttributeData> attributes)
    {
        _charId = charId;
        _level = level;

        if (attributes == null)
        {
            return;
        }

        for (int i = 0; i < attributes.Count; i++)
        {
            AttributeData attribute = attributes[i];
            CardAttributeFormat format = attribute.Format;
            if (format == null)
            {
                continue;
            }

            float rate = format.grownRate > 0 ? format.grownRate : 1f;
            int value = Mathf.FloorToInt(0.5f + attribute.baseValue * Mathf.Pow(rate, Mathf.Max(0, level - 1)));

            switch (format.name)
            {
                case HEALTH:
                    _hp = value;
                    break;
                case SHIELD:
                    _shield = value;
                    break;
                case MELEE_ATTACK:
                    _meleeAttack = value;
                    break;
                case RANGED_ATTACK:
                    _rangedAttack = value;
                    break;
                case CHARGE_ATTACK:
                    _chargeAttack = value;
                    break;
            }
        }
    }

    /// <summary>
    /// The attack for a skill of this range, 0 when the card has none.
    /// </summary>
    public int GetAttack(SkillRange skillRange)
    {
        switch (skillRange)
        {
            case SkillRange.Melee:
                return _meleeAttack;
            case SkillRange.Ranged:
                return _rangedAttack;
            case SkillRange.Charge:
                return _chargeAttack;
        }
        return 0;
    }
}
