/*
 * One player level's required experience and army size, which Odin draws as a single horizontal
 * row.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

[Serializable]
public class PlayerLevelData {
    [HideLabel]
    [SuffixLabel("ReqExp", Overlay = true)]
    [HorizontalGroup("Split")]
    public int ReqExp;

    [HideLabel]
    [SuffixLabel("ArmySize", Overlay = true)]
    [HorizontalGroup("Split")]
    public int ArmySize;
}
