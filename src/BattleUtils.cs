/*
 * Rules shared by the battle's characters, AIs and projectiles. A class's formation group is the
 * same as on the pre-battle screen (GameUtils.GetGroupId). Damage: a hit from an ally heals; a hit
 * from the class that counters the target's (infantry over cavalry, cavalry over skirmishers,
 * skirmishers over infantry) is raised by the counter modifier and shakes the target.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BattleUtils
{
    public static int GetGroupId(CharClass charClass)
    {
        return GameUtils.GetGroupId(charClass);
    }

    public static float GetSkillRange(SkillRange skillRange)
    {
        switch (skillRange)
        {
            case SkillRange.Ranged:
                return Skill.RangeRanged;
            case SkillRange.Charge:
                return Skill.RangeCharge;
            default:
                return Skill.RangeMelee;
        }
    }

    /// <summary>
    /// Applies the damage to the target and returns the change made: the hp and shield taken, or
    /// minus the hp healed. willShake is set when the hit was a counter hit.
    /// </summary>
    public static int ApplyDamage(Damage damage, Character target, float counterModifier, float damageModifier, ref bool willShake)
    {
        if (target == null || damage == null)
        {
            return 0;
        }

        float value = damage._value * (1f + damageModifier);

        Battle battle = Battle.Instance;
        CharBattleModel owner = battle != null ? battle.GetCharBattle(damage._ownerId) : null;
        if (owner != null && owner._team == target.Team)
        {
            return -target.Health.Heal(damage, Mathf.FloorToInt(0.5f + value));
        }

        if (IsCounter(damage._ownerClass, target.CharClass))
        {
            value *= 1f + counterModifier;
            willShake = true;
        }

        return target.Health.TakeDamage(damage, Mathf.FloorToInt(0.5f + value));
    }

    public static bool IsCounter(CharClass attackerClass, CharClass targetClass)
    {
        return (attackerClass == CharClass.Inf && targetClass == CharClass.Cav)
            || (attackerClass == CharClass.Cav && targetClass == CharClass.Skr)
            || (attackerClass == CharClass.Skr && targetClass == CharClass.Inf);
    }

    /// <summary>
    /// The damage the unit's buffs add to an attack of base damage in the role: damage buffs whose
    /// filter takes the role add their value or their percent of the base.
    /// </summary>
    public static int GetBuffDamage(List<Buffstat> buffStats, SkillModel skillModel, AttackRole attackRole, int damage)
    {
        float bonus = 0f;
        for (int i = 0; i < buffStats.Count; i++)
        {
            Buffstat buffstat = buffStats[i];
            bool roleMatches = buffstat.BuffFilter == BuffFilter.All
                || (buffstat.BuffFilter == BuffFilter.Aggressive && attackRole == AttackRole.Aggressive)
                || (buffstat.BuffFilter == BuffFilter.Defensive && attackRole == AttackRole.Defensive);
            if (!roleMatches)
            {
                continue;
            }

            Buffstat_DamFireCav damageBuff = buffstat as Buffstat_DamFireCav;
            Buffstat_Value valueBuff = buffstat as Buffstat_Value;
            if (damageBuff != null)
            {
                bonus += damage * damageBuff.IncreaseDamagePercent;
            }
            else if (valueBuff != null && valueBuff.Type == BuffType.Damage)
            {
                bonus += valueBuff.UsePercent ? damage * valueBuff.Percent : valueBuff.Value;
            }
        }
        return Mathf.FloorToInt(0.5f + bonus);
    }

    /// <summary>
    /// Places a hit effect at position, facing by the target, under the battle's object.
    /// </summary>
    public static void CreateImpact(string name, Battle battle, Character target, Vector3 position, GameObject impactRef)
    {
        if (impactRef == null)
        {
            return;
        }

        GameObject go = Object.Instantiate(impactRef);
        go.name = name + " (Impact)";
        if (battle != null)
        {
            go.transform.SetParent(battle.transform, true);
        }
        go.transform.position = position;

        Impact impact = go.GetComponent<Impact>();
        if (impact != null)
        {
            impact.Target = target;
        }
    }

    /// <summary>
    /// The middle of the formation places of the side's living units; zero when it has none.
    /// </summary>
    public static Vector3 GetCenterOfFormationTeam(Team team)
    {
        Battle battle = Battle.Instance;
        if (battle == null)
        {
            return Vector3.zero;
        }

        List<Character> chars = battle.GetChars(team);
        Vector3 sum = Vector3.zero;
        int count = 0;
        for (int i = 0; i < chars.Count; i++)
        {
            Character character = chars[i];
            if (character != null && !character.IsGoingToDie && character.Node != null)
            {
                sum += character.Node.Position3;
                count++;
            }
        }
        return count > 0 ? sum / count : Vector3.zero;
    }

    /// <summary>
    /// The living targets that share the lowest hp.
    /// </summary>
    public static List<Character> FindTargets_Lowest_Hp(Character attacker, List<Character> targets)
    {
        List<Character> result = new List<Character>();
        int lowest = int.MaxValue;
        for (int i = 0; i < targets.Count; i++)
        {
            Character target = targets[i];
            if (target == null || target == attacker || target.IsGoingToDie)
            {
                continue;
            }

            int hp = target.Health.Hp;
            if (hp < lowest)
            {
                lowest = hp;
                result.Clear();
            }
            if (hp == lowest)
            {
                result.Add(target);
            }
        }
        return result;
    }
}
