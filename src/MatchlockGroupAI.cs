/*
 * Matchlock gunners shoot in volleys like other skirmishers, and each must reload after a shot:
 * a member whose last skill was a shot uses its reload skill next.
 */
public class MatchlockGroupAI : SkirmisherGroupAI
{
    public MatchlockGroupAI(string charId, Team team) : base(charId, team)
    {
    }

    public override SkillModel SelectSkill(CharacterAI member, AttackRole attackRole)
    {
        MatchlockAI matchlock = member as MatchlockAI;
        if (matchlock != null)
        {
            string reloadId = matchlock.GetReloadSkillId();
            SkillModel lastUsed = member.Skill.UsingSkill();
            if (!string.IsNullOrEmpty(reloadId) && lastUsed != null && lastUsed._skillId != reloadId)
            {
                SkillModel reload = member.Skill.GetSkill(reloadId);
                if (reload != null)
                {
                    return reload;
                }
            }
        }
        return base.SelectSkill(member, attackRole);
    }
}
