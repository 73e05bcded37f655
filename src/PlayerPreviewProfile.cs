/*
 * Builds a read-only preview of another player from a cloud-script PROFILE response and, when the
 * player has a clan, the loaded ClanInfo. LoadAsync starts the clan load and the profile command
 * together. Both callbacks share local variables, and whichever one finishes after the other has
 * done its part builds the profile and hands it to the caller. Name, level and stats are filled by
 * deserializing the response's "Data" object, and the clan properties read from ClanInfo.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using UnityEngine;
using Sirenix.OdinInspector;
using PlayFab;
using PlayFab.ClientModels;

[Serializable]
public class PlayerPreviewProfile
{
    public PlayerPreviewProfile()
    {

    }


    public string PlayerId { get; private set; }

    public readonly string Name;
    public readonly int Level;
    public readonly int League;
    public readonly int Gp;
    public readonly PlayerStatsData Stats;
    public readonly ArmyData_Server AttackDeck;

    /// <summary>
    /// The clan properties fall back to an empty string when there is no clan.
    /// </summary>
    public string ClanId
    {
        get
        {
            if (ClanInfo != null)
                return ClanInfo.Id;

            return string.Empty;

        }
    }

    [ShowInInspector]
    public string ClanName
    {
        get
        {
            if (ClanInfo != null)
                return ClanInfo.Name;

            return string.Empty;

        }
    }

    [ShowInInspector]
    public ClanRole ClanRole
    {
        // Answers Member when there is no clan, no member list or no entry for this player.
        get
        {
            if (ClanInfo != null      
                && ClanInfo.Members != null   
                && ClanInfo.Members.ContainsKey(this.PlayerId))
                return ClanInfo.Members[this.PlayerId].Role;

            return ClanRole.Member;

        }
    }

    public ClanInfo ClanInfo { get; private set; }

    /// <summary>
    /// Deserializes "Data", then sets PlayerId and, when given, ClanInfo on the result.
    /// </summary>
    public static PlayerPreviewProfile Create(string playerId, JsonReader profileReader, ClanInfo clanInfo)
    {
        var instance = profileReader.Deserialize<PlayerPreviewProfile>("Data");
        instance.PlayerId = playerId;
        if (clanInfo != null)
            instance.ClanInfo = clanInfo;

        return instance;
    }

    public static void LoadAsync(string playerId, string clanId, Action<PlayerPreviewProfile> callBack)
    {
        PlayerPreviewProfile profile = null;
        ClanInfo clanInfo = null;
        JsonReader profileReader = null;
        bool clanLoaded = false;

        // With no clan id there is no clan load, so the profile callback can finish on its own.
        if (string.IsNullOrEmpty(clanId))
        {
            clanLoaded = true;
        }
        else
        {
            clanInfo = new ClanInfo(clanId);
            clanInfo.LoadAsync((success) =>
            {
                // Builds only if the profile response has already arrived; otherwise it just marks
                // the clan as done for the profile callback.
                if (profileReader != null && callBack != null)
                {
                    profile = Create(playerId, profileReader, clanInfo);
                    callBack.Invoke(profile);
                }

                clanLoaded = true;
            });
        }


        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.PLAYER.PROFILE,
            Parameters = new Dictionary<string, string>()
                {
                    {"PlayerId" , playerId}
                },
        };

        cmd.CallBack = (result) =>
        {

            JsonReader reader = new JsonReader(result);
            if (reader.GetBool("Success"))
            {
                profileReader = reader;
                if (clanLoaded && callBack != null)
                {
                    profile = Create(playerId, profileReader, clanInfo);
                    callBack.Invoke(profile);
                }

            }
            else
            {
                // A response without Success gives the caller null, and the clan callback cannot
                // build later because profileReader stays null.
                if (callBack != null)
                    callBack.Invoke(null);
            }

        };

        PlayFabClient.PushCommand(cmd);
    }

}

[Serializable]
public class PlayerStatsData
{
    public readonly int ThreeCrownWins;
    public readonly int HighestPoint;
    public readonly int TotalDonations;
    public readonly int CaravanRaided;
    public readonly int CaravanDefenfed;
}
