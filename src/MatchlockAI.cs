/*
 * Skirmisher that hands its group behaviour to a MatchlockGroupAI and exposes its reload skill's
 * id, or an empty string when none is set.
 */
using UnityEngine;

public class MatchlockAI : SkirmisherAI
{
    [SerializeField]
    private SkillAsset _reloadSkill;

    protected override GroupAI OnAI_CreateGroup(string charId, Team team)
    {
        return new MatchlockGroupAI(charId, team);
    }

    public string GetReloadSkillId()
    {
        if (_reloadSkill != null)
        {
            return _reloadSkill.name;
        }
        return string.Empty;
    }
}
