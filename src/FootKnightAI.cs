/*
 * Infantry unit that exposes its configured special skill asset and hands its group behaviour to a
 * FootKnightGroupAI.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class FootKnightAI : InfantryAI
{
    [AssetsOnly]
    [SerializeField] private SkillAsset _specialSkill;

    public SkillAsset SpecialSkill
    {
        get
        {
            return _specialSkill;
        }
    }

    protected override GroupAI OnAI_CreateGroup(string charId, Team team)
    {
        return new FootKnightGroupAI(charId, team);
    }
}
