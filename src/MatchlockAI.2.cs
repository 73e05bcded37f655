/*
 * Controller for matchlock units built on SkirmisherAI: it creates MatchlockGroupAI groups and
 * gives the reload skill name, or an empty string when none is set.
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
            return _reloadSkill.name;
        return string.Empty;
    }
}
