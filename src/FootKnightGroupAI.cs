/*
 * Foot knights meet an attack on them with their special skill: in the defensive role a member
 * uses it in place of its defensive skill.
 */
public class FootKnightGroupAI : GroupAI
{
    public FootKnightGroupAI(string charId, Team team) : base(charId, team)
    {
    }

    public override SkillModel SelectSkill(CharacterAI member, AttackRole attackRole)
    {
        FootKnightAI footKnight = member as FootKnightAI;
        if (footKnight != null && attackRole == AttackRole.Defensive && footKnight.SpecialSkill != null)
        {
            SkillModel special = member.Skill.GetSkill(footKnight.SpecialSkill.name);
            if (special != null)
            {
                return special;
            }
        }
        return base.SelectSkill(member, attackRole);
    }
}
