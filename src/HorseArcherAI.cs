/*
 * Cavalry unit that hands its group behaviour to a HorseArcherGroupAI and exposes its special
 * skill's asset name for use as a skill id.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class HorseArcherAI : ChevalierAI
{
    [SerializeField, AssetsOnly] private SkillAsset _specialSkill;

    private const float RUN_AND_SHOT_TIME_MAX = 0.5f;
    private float _runShotTime;

    public string SpecialSkillName
    {
        get
        {
            return _specialSkill.name;
        }
    }

    protected override GroupAI OnAI_CreateGroup(string charId, Team team)
    {
        return new HorseArcherGroupAI(charId, team);
    }
}
