/*
 * Infantry hero that adds its attack-speed buffs to its animation speed and switches to a
 * transformed look once enough attack-speed buff has stacked. Its special skill fires a skill with
 * its own ids 0.2 units ahead and returns 1 when used. It shares _animSpeed and _fastSpeedDefend
 * with the infantry base, so the base idle handler also returns the buffed speed to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class VladAI : InfantryAI
{
    [AssetsOnly]
    [SerializeField] private SkillAsset _specialSkill;

    /// <summary>
    /// Once true, later buffs never trigger the transform again for this unit.
    /// </summary>
    private bool _transformed;

    [SerializeField] private float _speedPercentToTransform = 0.5f;

    protected override void OnAIStart()
    {
        base.OnAIStart();
        _character.SetBuffstatAddedListener(OnCharacter_BuffstatAdded);
    }

    protected override float OnAI_SpecialSkill(int attackingGroupId, bool selfTurn)
    {
        if (!selfTurn)
        {
            return 0f;
        }

        if (_specialSkill != null)
        {
            string skillId = _specialSkill.name;
            SkillModel skillModel = _skill.GetSkill(skillId);

            if (skillModel != null)
            {
                Vector3 attackerPosition = _character.transform.position;
                Vector3 targetAimPosition = _character.AimPosition;

                if (_character.Direction == FaceDirection.Right)
                {
                    // Same 0.2 shift on both points; facing right at x = 1 gives 1.2.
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
        }
        return 0f;
    }

    protected override void OnAI_AttackBegin(int charId)
    {
        base.OnAI_AttackBegin(charId);

        // Sums every attack-speed buff value as a fraction, so buffs of 0.2 and 0.3 give a speed
        // of 1.5.
        float percentage = 0f;
        List<Buffstat> buffstats = _character.GetBuffstats();

        for (int i = 0; i < buffstats.Count; i++)
        {
            Buffstat buffstat = buffstats[i];
            if (buffstat.Type == BuffType.AtkSpeed)
            {
                percentage += buffstat.Value;
            }
        }

        // Applies only while the speed is still exactly 1. So the cavalry-defence speed of 5 set
        // by the base call is kept, and the buff is not added a second time before the idle
        // handler resets it.
        if (percentage > 0f && Mathf.Approximately(_animSpeed, 1f))
        {
            _animSpeed = 1f + percentage;
            _fastSpeedDefend = true;
            _character.CharAnim.SetSpeed(_animSpeed);
        }
    }

    /// <summary>
    /// Re-sums all current attack-speed buffs each time one is added, not just the new one. With
    /// the default threshold of 0.5, buffs of 0.2 then 0.3 transform the unit on the second.
    /// </summary>
    private void OnCharacter_BuffstatAdded(Buffstat buffstat)
    {
        if (!_transformed && buffstat.Type == BuffType.AtkSpeed)
        {
            float percentage = 0f;
            List<Buffstat> buffstats = _character.GetBuffstats();

            for (int i = 0; i < buffstats.Count; i++)
            {
                Buffstat expired = buffstats[i];
                if (expired.Type == BuffType.AtkSpeed)
                {
                    percentage += expired.Value;
                }
            }

            if (percentage >= _speedPercentToTransform)
            {
                _character.CharAnim.SetTransform(true);
                _transformed = true;
            }
        }
    }
}
