/*
 * One clan of a search or leaderboard list: its id, name, icon, member count and score. The clan
 * points of the leaderboard are the score in whole numbers.
 */
using System;

[Serializable]
public class ClanSearchInfo
{
    public string ClanId;
    public string Name;
    public string IconCode;
    public int Total;
    public double Score;

    public int ClanPoints
    {
        get { return (int)Score; }
    }
}
