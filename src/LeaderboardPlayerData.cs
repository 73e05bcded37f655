using System;
using BRIVETO.DataCache;
using BRIVETO.Json;
using UnityEngine;

/// <summary>
/// Adds the player's name to a clan leaderboard row.
/// </summary>
[System.Serializable]
public class LeaderboardPlayerData : LeaderBoardBaseData
{
	public string Name;
}
