/*
 * Infantry variant that throws its special skill straight ahead and delays the inherited turn
 * start. OnAI_SpecialSkill aims at a point _shurikenMaxDistance units ahead along x, then attacks
 * aggressively, and every path returns 0. OnAI_BeginTurn runs the infantry follow-or-attack logic
 * only after _shurikenThrowDelay seconds.
 */
using System.Collections;
using UnityEngine;

public class NinjaAI : InfantryAI
{
    [Sirenix.OdinInspector.AssetsOnly]
    [SerializeField]
    private SkillAsset _specialSkill;

    [SerializeField]
    private float _shurikenThrowDelay = 0.2f;

    [SerializeField]
    private float _shurikenMaxDistance = 10f;
    
    protected override float OnAI_SpecialSkill(int atkerGroupId, int deferGroupId, bool selfTurn)
    {
        if (_specialSkill == null)
            return 0f;
        if (!selfTurn)
            return 0f;

        // When the character's skill set has no skill under the asset's name, no attack is made.
        SkillModel skillModel = _skill.GetSkill(_specialSkill.name);
        if (skillModel != null)
        {
            Vector3 pos = _character.transform.position;
            Vector3 aimPos = _character.AimPosition;
            
            // Both the ground point and the aim point move equally along x, so the height of the
            // throw is unchanged. Example: facing right at x = 2 with the default 10, the target x
            // is 12.
            if (_character.Direction == FaceDirection.Right)
            {
                pos.x += _shurikenMaxDistance;
                aimPos.x += _shurikenMaxDistance;
            }
            else
            {
                pos.x -= _shurikenMaxDistance;
                aimPos.x -= _shurikenMaxDistance;
            }

            Target target = new Target(_character.CharId, _character.Id, aimPos, pos);
            
            _character.SetTarget(target);
            _character.Attack(skillModel, AttackRole.Aggressive);
        }
        return 0f;
    }

    protected override void OnAI_BeginTurn(int turn, bool selfTurn)
    {
        if (!selfTurn)
            return;

        StartCoroutine(DelayBeginTurn(turn, selfTurn));
    }

    private IEnumerator DelayBeginTurn(int turn, bool selfTurn)
    {
        // Both this wait and the turn check in OnAI_BeginTurn happen before the base logic runs.
        yield return new WaitForSeconds(_shurikenThrowDelay);
        base.OnAI_BeginTurn(turn, selfTurn);
    }
}
