/*
 * Infantry hero that starts its turn after a configurable delay. On its own turn, its special
 * skill throws straight ahead to a point a fixed distance away. The special skill always returns
 * 0, even when it attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class NinjaAI : InfantryAI
{
    [AssetsOnly]
    [SerializeField] private SkillAsset _specialSkill;

    [SerializeField] private float _shurikenThrowDelay = 0.2f;
    [SerializeField] private float _shurikenMaxDistance = 10f;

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

        if (skillModel != null)
        {
            Vector3 attackerPosition = _character.transform.position;
            Vector3 targetAimPosition = _character.AimPosition;

            // Both the origin and the aim move the full distance forward along x; facing left from
            // x = 4 with the default 10 gives x = -6. The target keeps this unit's own ids.
            if (_character.Direction == FaceDirection.Right)
            {
                attackerPosition.x += _shurikenMaxDistance;
                targetAimPosition.x += _shurikenMaxDistance;
            }
            else
            {
                attackerPosition.x -= _shurikenMaxDistance;
                targetAimPosition.x -= _shurikenMaxDistance;
            }

            Target attackerTarget = new Target(_character.CharId, _character.Id, targetAimPosition, attackerPosition);
            _character.SetTarget(attackerTarget);
            _character.Attack(skillModel, AttackRole.Aggressive);
        }

        return 0f;
    }

    protected override void OnAI_BeginTurn(int turn, bool selfTurn)
    {
        if (!selfTurn)
        {
            return;
        }

        // The infantry turn logic runs only after _shurikenThrowDelay seconds, through a
        // coroutine. Until then, no follow links are set for this turn.
        StartCoroutine(DelayBeginTurn(turn, selfTurn));
    }

    private IEnumerator DelayBeginTurn(int turn, bool selfTurn)
    {
        yield return new WaitForSeconds(_shurikenThrowDelay);
        base.OnAI_BeginTurn(turn, selfTurn);
    }
}
