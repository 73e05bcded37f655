using System;
using BRIVETO.DataCache;
using BRIVETO.Json;
using UnityEngine;

/// <summary>
/// Clan-level leaderboard row. PositionChanged holds the rank change as a signed int.
/// </summary>
[System.Serializable]
public class LeaderBoardBaseData 
{
	public string Id;
	public string ClanName;
	public string ClanIconCode;
	public int Point;
	public int PositionChanged;
}
