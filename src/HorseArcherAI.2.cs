/*
 * Controller for horse archers built on ChevalierAI: it exposes the name of the special skill
 * asset set in the inspector and gives each character a HorseArcherGroupAI.
 */
using UnityEngine;

public class HorseArcherAI : ChevalierAI
{
    [SerializeField]
    [Sirenix.OdinInspector.AssetsOnly]
    private SkillAsset _specialSkill;
    private const float RUN_AND_SHOT_TIME_MAX = 0.5f;
    private float _runShotTime;
    public string SpecialSkillName { get { return _specialSkill.name; } }

    protected override GroupAI OnAI_CreateGroup(string charId, Team team)
    {
        return new HorseArcherGroupAI(charId, team);
    }
}
