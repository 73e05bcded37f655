/*
 * The AIs of all units of one character id on one side. It starts their turns and ticks them every
 * frame, and decides for them which skill they use and when they may fire; the group AIs of some
 * units change those choices.
 */
using System.Collections.Generic;

public class GroupAI
{
    protected string _charId;
    protected Team _team;
    protected CharClass _charClass = CharClass.None;
    protected Battle _battle;
    protected List<CharacterAI> _members = new List<CharacterAI>();

    public GroupAI(string charId, Team team)
    {
        _charId = charId;
        _team = team;
        GameUtils.ParseCharId(charId, ref _charClass);
    }

    public string CharId
    {
        get { return _charId; }
    }

    public Team Team
    {
        get { return _team; }
    }

    public CharClass CharClass
    {
        get { return _charClass; }
    }

    public List<CharacterAI> Members
    {
        get { return _members; }
    }

    public void SetBattle(Battle battle)
    {
        _battle = battle;
    }

    public void AddMember(CharacterAI member)
    {
        if (!_members.Contains(member))
        {
            _members.Add(member);
        }
    }

    public void RemoveMember(CharacterAI member)
    {
        _members.Remove(member);
    }

    /// <summary>
    /// A member's turn is its own when its formation group is the attacking one.
    /// </summary>
    public virtual void BeginTurn(int turn, int attackingGroupId)
    {
        CharacterAI[] members = _members.ToArray();
        for (int i = 0; i < members.Length; i++)
        {
            CharacterAI member = members[i];
            if (member != null)
            {
                member.AI_BeginTurn(turn, member.Character.GroupId == attackingGroupId);
            }
        }
    }

    public virtual void Update()
    {
        CharacterAI[] members = _members.ToArray();
        for (int i = 0; i < members.Length; i++)
        {
            if (members[i] != null)
            {
                members[i].AI_Update();
            }
        }
    }

    public virtual SkillModel SelectSkill(CharacterAI member, AttackRole attackRole)
    {
        return member.GetRoleSkill(attackRole);
    }

    public virtual bool CanAttack(CharacterAI member, SkillModel skillModel)
    {
        return true;
    }
}
