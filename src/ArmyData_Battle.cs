/*
 * The battle form of an army: its troops and general as CharData_Battle entries in charDatas, and
 * its advisor apart in advisorData. Built from any IArmyData (a server setup, an editor army, a
 * stage's army), it takes every slot that is not empty, each with the type, class and name parsed
 * from its char id. BattleDataManager keeps one per side and copies others into it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ArmyData_Battle
{
    public List<CharData_Battle> charDatas = new List<CharData_Battle>();
    public CharData_Battle advisorData;

    public ArmyData_Battle() { }

    public ArmyData_Battle(IArmyData army)
    {
        AddChar(army.Infantry);
        AddChar(army.Skirmisher);
        AddChar(army.Cavalry);
        AddChar(army.General);

        if (army.Advisor != null && !army.Advisor.IsEmpty())
        {
            advisorData = new CharData_Battle(army.Advisor);
        }
    }

    void AddChar(ICharData charData)
    {
        if (charData != null && !charData.IsEmpty())
        {
            charDatas.Add(new CharData_Battle(charData));
        }
    }
}
