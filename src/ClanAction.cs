/*
 * The clan requests of the local player, sent as cloud-script commands. A search by name answers
 * the clans whose name holds the text (all clans for an empty text), best score first; the
 * leaderboard (Cmd.Leaderboard.GetClan) answers every clan in the same form. Join and Leave change
 * the player's clan on the server, whose Update.ClanId action then moves ClanManager to the new
 * clan.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;
using BRIVETO.PlayFab;

public static class ClanAction
{
    public static void SearchNameAsync(string name, Action<List<ClanSearchInfo>> callback)
    {
        LoadListAsync(CMD.CLAN.SEARCH, name, callback);
    }

    public static void GetLeaderboardAsync(Action<List<ClanSearchInfo>> callback)
    {
        LoadListAsync(CMD.LEADERBOARD.GET_CLAN, string.Empty, callback);
    }

    private static void LoadListAsync(string command, string name, Action<List<ClanSearchInfo>> callback)
    {
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = command,
            Parameters = new Dictionary<string, string>()
            {
                { "Name", name ?? string.Empty }
            },
            CallBack = (result) =>
            {
                List<ClanSearchInfo> list = new List<ClanSearchInfo>();
                JsonReader data = new JsonReader(result).Get("Data");
                if (data != null)
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        list.Add(data.Deserialize<ClanSearchInfo>(i));
                    }
                }
                if (callback != null)
                {
                    callback(list);
                }
            }
        };
        Network.PushCommand(cmd, Network.Priority.Required);
    }

    public static void Join(string clanId)
    {
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.CLAN.JOIN,
            Parameters = new Dictionary<string, string>()
            {
                { "ClanId", clanId }
            }
        };
        Network.PushCommand(cmd, Network.Priority.Required);
    }

    public static void Leave()
    {
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.CLAN.LEAVE,
            Parameters = new Dictionary<string, string>()
            {
                { "ClanId", DataManagement.Instance.ClanManager.ClanId }
            }
        };
        Network.PushCommand(cmd, Network.Priority.Required);
    }
}
