/*
 * Infantry hero whose special skill, on its own turn only, strikes one enemy. The lowest-HP
 * candidates from the opposing team are narrowed to the one nearest this unit. It returns 3 when
 * it attacks and 0 otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class HanzoAI : InfantryAI
{
    [AssetsOnly]
    [SerializeField] private SkillAsset _specialSkill;

    protected override float OnAI_SpecialSkill(int attackingGroupId, bool selfTurn)
    {
        if (_specialSkill == null)
        {
            return 0f;
        }

        if (!selfTurn)
        {
            return 0f;
        }

        SkillModel skillModel = _skill.GetSkill(_specialSkill.name);
        List<Character> targetChars = _battle.GetChars(_targetTeam).ToList();
        List<Character> clone = BattleUtils.FindTargets_Lowest_Hp(_character, targetChars);
        float minDistance = float.MaxValue;
        Character nearestTarget = null;

        for (int i = 0; i < clone.Count; i++)
        {
            Character character = clone[i];

            // Characters with this id are passed over, so a unit with the same id on the other
            // side is never chosen.
            if (character.CharId == "General.Inf.Hanzo")
            {
                continue;
            }

            // Uses straight-line distance in the plane. On equal distances the earlier candidate
            // stays selected, because the test is strictly less than.
            float n = Vector2.Distance(transform.position, character.transform.position);
            float distance = n;

            if (distance < minDistance)
            {
                minDistance = distance;
                nearestTarget = character;
            }
        }

        if (skillModel != null && nearestTarget != null)
        {
            // Prepare target
            Target target = new Target(nearestTarget);
            _character.SetTarget(target);

            _character.Attack(skillModel, AttackRole.Aggressive);
            return 3f;
        }

        return 0f;
    }
}
