/*
 * Skirmishers of one kind shoot in volleys: a member fires only when every member set to attack
 * has its skill ready, so the group looses its shots together.
 */
public class SkirmisherGroupAI : GroupAI
{
    public SkirmisherGroupAI(string charId, Team team) : base(charId, team)
    {
    }

    public override bool CanAttack(CharacterAI member, SkillModel skillModel)
    {
        for (int i = 0; i < _members.Count; i++)
        {
            CharacterAI other = _members[i];
            if (other == null || other == member || other.Action != CharacterAI.AIAction.Attack || other.Character.IsGoingToDie)
            {
                continue;
            }

            SkillModel otherSkill = SelectSkill(other, other.Role);
            if (otherSkill != null && !other.Skill.CanUse(otherSkill))
            {
                return false;
            }
        }
        return true;
    }
}
