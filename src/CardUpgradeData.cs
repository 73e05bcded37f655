/*
 * Holds one upgrade step's card requirement, gold cost and experience gain, which Odin's inspector
 * draws side by side in one row.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

[Serializable]
public class CardUpgradeData {
    [HideLabel]
    [SuffixLabel("CardReq", Overlay = true)]
    [HorizontalGroup("Split")]
    public int CardReq;

    [HideLabel]
    [SuffixLabel("GoldCost", Overlay = true)]
    [HorizontalGroup("Split")]
    public int GoldCost;

    [HideLabel]
    [SuffixLabel("ExpGain", Overlay =true)]
    [HorizontalGroup("Split")]
    public int ExpGain;
}
