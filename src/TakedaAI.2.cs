/*
 * Cavalry-based controller whose special skill, on its own turn, aims at a point 0.2 units ahead
 * along x and attacks aggressively.
 */
using UnityEngine;

public class TakedaAI : ChevalierAI
{
    [Sirenix.OdinInspector.AssetsOnly]
    [SerializeField]
    private SkillAsset _specialSkill;

    protected override float OnAI_SpecialSkill(int atkerGroupId, int deferGroupId, bool selfTurn)
    {
        if (!selfTurn)
            return 0f;

        if (_specialSkill != null)
        {
            string skillName = _specialSkill.name;
            SkillModel skillModel = _skill.GetSkill(skillName);
            if (skillModel != null)
            {
                Vector3 pos = _character.transform.position;
                Vector3 aimPos = _character.AimPosition;

                // Example: facing left at x = 3, both the ground and aim x become 2.8.
                if (_character.Direction == FaceDirection.Right)
                {
                    pos.x += 0.2f;
                    aimPos.x += 0.2f;
                }
                else
                {
                    pos.x -= 0.2f;
                    aimPos.x -= 0.2f;
                }

                Target target = new Target(_character.CharId, _character.Id, aimPos, pos);

                _character.SetTarget(target);
                _character.Attack(skillModel, AttackRole.Aggressive);
            }
        }
        // Returns 1 on any own turn, even when the skill is unset or not found, and 0 otherwise.
        return 1f;
    }
}
