/*
 * Skirmishers of one kind shoot in volleys: each frame the group first looks whether every member
 * set to attack has its skill ready, and only then may its members fire, so they loose their shots
 * together.
 */
public class SkirmisherGroupAI : GroupAI
{
    private bool _volleyReady;

    public SkirmisherGroupAI(string charId, Team team) : base(charId, team)
    {
    }

    public override void Update()
    {
        _volleyReady = IsVolleyReady();
        base.Update();
    }

    public override bool CanAttack(CharacterAI member, SkillModel skillModel)
    {
        return _volleyReady;
    }

    private bool IsVolleyReady()
    {
        for (int i = 0; i < _members.Count; i++)
        {
            CharacterAI member = _members[i];
            if (member == null || member.Action != CharacterAI.AIAction.Attack || member.Character.IsGoingToDie)
            {
                continue;
            }

            SkillModel skillModel = SelectSkill(member, member.Role);
            if (skillModel != null && !member.Skill.CanUse(skillModel))
            {
                return false;
            }
        }
        return true;
    }
}
