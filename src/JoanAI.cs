/*
 * Cavalry hero that, when told it is about to die, fires its martyr skill at itself without an
 * animation. The skill's damage is set to a fixed share of the hero's max HP.
 */
using UnityEngine;

public class JoanAI : ChevalierAI
{
    [SerializeField] private SkillAsset _matyrSkillAsset;
    [SerializeField] private float _matyrHealPercent;

    protected override void OnAIStart()
    {
        base.OnAIStart();
        _character.SetBeingDieListener(OnBeingDie);
    }

    private void OnBeingDie(int charId)
    {
        SkillModel skill = _skill.GetSkill(_matyrSkillAsset.name);
        if (skill != null)
        {
            // The share is cast to int, which truncates; max HP 1000 and 0.25 give 250. The value
            // is written onto the skill model returned by GetSkill.
            skill._damage = (int)(_health.MaxHp * _matyrHealPercent);

            Target target = new Target(_character.CharId, _character.Id, _character.AimPosition, _character.BasePosition);
            _character.SetTarget(target);
            _character.Attack_WithoutAnim(skill._hashId);
        }
    }
}
