/*
 * Scout result: a resource amount, attacker and defender profiles read from Attack and Defence,
 * and win and lose glory points.
 */
using System;
using UnityEngine;
using BRIVETO;
using BRIVETO.Json;

[Serializable]
public class ScoutData : BaseServerData
{
    public readonly ResourceServerData Resource;

    [JsonHeader("Attack")]
    public readonly ProfileData AttackerProfile;

    [JsonHeader("Defence")]
    public readonly ProfileData DefenderProfile;

    public readonly int WinGp;
    public readonly int LoseGp;
}
