/*
 * Serializable lineup: one advisor entry and a hero list that starts empty.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System;
using System.Collections.Generic;

[Serializable]
public class BattleTeam
{
    public CharData_Battle _advisor;
    public List<CharData_Battle> _heroes = new List<CharData_Battle>();
}
