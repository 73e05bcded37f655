using BRIVETO;
using BRIVETO.Json;
using System;
using UnityEngine;

/// <summary>
/// Clan leaderboard row, built either from a clan search result or from one JSON entry. Neither
/// holds an earlier rank, so the rank change is 0.
/// </summary>
[Serializable]
public class LeaderboardClanData : LeaderBoardBaseData
{
    public int MemberCount;
    public LeaderboardClanData(ClanSearchInfo info)
    {
        Id = info.ClanId;
        ClanName = info.Name;
        ClanIconCode = info.IconCode;
        Point = info.ClanPoints;
        PositionChanged = 0;
        MemberCount = info.Total;
    }

    /// <summary>
    /// The id is passed separately because it is not read from the JSON; the JSON supplies "Name",
    /// "LogoId", "Points" and "Total".
    /// </summary>
    public LeaderboardClanData(string jsonStr, string id)
    {
        var reader = new JsonReader(jsonStr);
        Id = id;
        ClanName = reader.GetString("Name");
        ClanIconCode = reader.GetString("LogoId");
        Point = reader.GetInt("Points");
        PositionChanged = 0;
        MemberCount = reader.GetInt("Total");
    }

    public static LeaderboardClanData Create(string jsonStr, string id)
    {
        var data = new LeaderboardClanData(jsonStr, id);
        return data;
    }
}
