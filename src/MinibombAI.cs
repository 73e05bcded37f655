/*
 * Infantry troop that never picks a target while cavalry is the attacking class, and switches to
 * the die state as soon as it is hit, after the usual hit handling.
 */
using System.Collections.Generic;
using UnityEngine;

public class MinibombAI : InfantryAI
{
    protected override Character OnAI_FindTarget(List<Character> targetChars, float range, SkillModel skillModel)
    {
        if (_battle.AttackingClass == CharClass.Cav)
        {
            return null;
        }

        return base.OnAI_FindTarget(targetChars, range, skillModel);
    }

    protected override void OnAI_Attacked(Projectile projectile)
    {
        base.OnAI_Attacked(projectile);
        _character.ChangeToState(HeroState.Die);
    }
}
