/*
 * Two inspector-serialized switches, both on by default, exposed read-only to the battle code.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System;
using UnityEngine;

[Serializable]
public class BattleParam
{
    [SerializeField]
    private bool _autoNextTurn = true;
    [SerializeField]
    private bool _autoStart = true;

    public BattleParam()
    {
    }

    public bool AutoStart { get { return _autoStart; } }
    public bool AutoNextTurn { get { return _autoNextTurn; } }
}
