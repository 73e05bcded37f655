/*
 * The group AIs of one class on one side, kept by the AIManager: it passes them the start of each
 * turn and ticks them every frame.
 */
using System.Collections.Generic;

public class ClassAI
{
    protected AIManager _aiManager;
    protected CharClass _charClass;
    protected Team _team;
    protected Battle _battle;
    protected List<GroupAI> _groups = new List<GroupAI>();

    public ClassAI(AIManager aiManager, CharClass charClass, Team team)
    {
        _aiManager = aiManager;
        _charClass = charClass;
        _team = team;
    }

    public CharClass CharClass
    {
        get { return _charClass; }
    }

    public Team Team
    {
        get { return _team; }
    }

    public List<GroupAI> Groups
    {
        get { return _groups; }
    }

    public void SetBattle(Battle battle)
    {
        _battle = battle;
    }

    public void AddGroup(GroupAI groupAI)
    {
        groupAI.SetBattle(_battle);
        _groups.Add(groupAI);
    }

    public virtual void Update()
    {
        for (int i = 0; i < _groups.Count; i++)
        {
            _groups[i].Update();
        }
    }

    public virtual void BeginTurn(int turn, int attackingGroupId)
    {
        for (int i = 0; i < _groups.Count; i++)
        {
            _groups[i].BeginTurn(turn, attackingGroupId);
        }
    }
}
