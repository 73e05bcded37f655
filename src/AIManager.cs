/*
 * Holds the single active AIManager and groups unit AIs. Each GroupAI is kept in a flat list and
 * is also added to the one ClassAI for its class and team, which is created on first need using
 * the class-specific subclass. Update ticks every ClassAI each frame, and BeginTurn passes the
 * turn and the attacking group id to all of them. Lookups are linear scans that return the first
 * match or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIManager : MonoBehaviour
{
    private static AIManager _instance;

    private List<ClassAI> _classAIs = new List<ClassAI>();
    private List<GroupAI> _groupAIs = new List<GroupAI>();

    public static AIManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // The last AIManager to wake becomes Instance, and nothing here clears it.
        _instance = this;
    }

    void Start()
    {

    }

    void Update()
    {
        // The count is read once, so a ClassAI added during this loop is first ticked on the next
        // frame.
        for (int i = 0, n = _classAIs.Count; i < n; i++)
        {
            ClassAI classAI = _classAIs[i];
            classAI.Update();
        }
    }

    public GroupAI GetGroupAI(string charId, Team team)
    {
        for (int i = 0, n = _groupAIs.Count; i < n; i++)
        {
            GroupAI groupAI = _groupAIs[i];
            if (groupAI.CharId == charId && groupAI.Team == team)
            {
                return groupAI;
            }
        }

        return null;
    }

    public void AddGroupAI(Battle battle, GroupAI groupAI)
    {
        var charClass = groupAI.CharClass;
        var team = groupAI.Team;

        var classAI = GetClassAI(charClass, team);
        if (classAI == null)
        {
            classAI = CreateClassAI(charClass, team);
            // SetBattle runs only when the ClassAI is created, so the battle passed with later
            // groups of the same class and team is not used.
            classAI.SetBattle(battle);

            _classAIs.Add(classAI);
        }

        // Duplicates are not checked, so adding the same group twice stores it twice.
        _groupAIs.Add(groupAI);
        classAI.AddGroup(groupAI);
    }

    private ClassAI CreateClassAI(CharClass charClass, Team team)
    {
        if (charClass == CharClass.Inf)
        {
            return new InfantryClassAI(this, charClass, team);
        }
        else if (charClass == CharClass.Skr)
        {
            return new SkirmisherClassAI(this, charClass, team);
        }
        else if (charClass == CharClass.Cav)
        {
            return new CavalryClassAI(this, charClass, team);
        }
        // Classes other than Inf, Skr and Cav get the base ClassAI.
        return new ClassAI(this, charClass, team);
    }

    public ClassAI GetClassAI(CharClass charClass, Team team)
    {
        for (int i = 0; i < _classAIs.Count; i++)
        {
            ClassAI classAI = _classAIs[i];
            if (classAI.Team == team && classAI.CharClass == charClass)
            {
                return classAI;
            }
        }

        return null;
    }

    public void BeginTurn(int turn, int attackingGroupId)
    {
        for (int i = 0; i < _classAIs.Count; i++)
        {
            ClassAI classAI = _classAIs[i];
            classAI.BeginTurn(turn, attackingGroupId);
        }
    }
}
