/*
 * One research level: the gold it costs, the exp it grants, the player level it needs and how
 * long it takes in milliseconds. The level is the last dot-separated part of the asset's name
 * ("Research.Upgrade.2" is level 2).
 */
using UnityEngine;

public class ResearchUpgradeAsset : ScriptableObject
{
    public int Cost;
    public int ExpGain;
    public int LevelReq;
    public int Time;
}
