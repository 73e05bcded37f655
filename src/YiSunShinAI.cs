/*
 * Skirmisher hero whose special skill, on its own turn, fires a skill aimed 0.2 units ahead of
 * itself in its facing direction, with its own ids on the target. It returns 1 when it attacks and
 * 0 when the skill asset or model is missing.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class YiSunShinAI : SkirmisherAI
{
    [AssetsOnly]
    [SerializeField] private SkillAsset _specialSkill;

    protected override float OnAI_SpecialSkill(int attackingGroupId, bool selfTurn)
    {
        if (!selfTurn)
        {
            return 0f;
        }

        if (_specialSkill == null)
        {
            return 0f;
        }

        string skillId = _specialSkill.name;
        SkillModel skillModel = _skill.GetSkill(skillId);

        if (skillModel != null)
        {
            Vector3 attackerPosition = _character.transform.position;
            Vector3 targetAimPosition = _character.AimPosition;

            // Same 0.2 shift on both points; facing right at x = 5 gives 5.2.
            if (_character.Direction == FaceDirection.Right)
            {
                attackerPosition.x += 0.2f;
                targetAimPosition.x += 0.2f;
            }
            else
            {
                attackerPosition.x -= 0.2f;
                targetAimPosition.x -= 0.2f;
            }

            Target attackerTarget = new Target(_character.CharId, _character.Id, targetAimPosition, attackerPosition);
            _character.SetTarget(attackerTarget);
            _character.Attack(skillModel, AttackRole.Aggressive);
            return 1f;
        }
        return 0f;
    }
}
