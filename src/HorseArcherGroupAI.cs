/*
 * Horse archers shoot while riding: leading an attack, a member uses its special skill.
 */
public class HorseArcherGroupAI : GroupAI
{
    public HorseArcherGroupAI(string charId, Team team) : base(charId, team)
    {
    }

    public override SkillModel SelectSkill(CharacterAI member, AttackRole attackRole)
    {
        HorseArcherAI horseArcher = member as HorseArcherAI;
        if (horseArcher != null && attackRole == AttackRole.Aggressive)
        {
            SkillModel special = member.Skill.GetSkill(horseArcher.SpecialSkillName);
            if (special != null)
            {
                return special;
            }
        }
        return base.SelectSkill(member, attackRole);
    }
}
