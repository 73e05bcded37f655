/*
 * One clan as the Firebase database keeps it under Clans/Info/<clanId>: name, description, type
 * (0 open, 1 closed, 2 invited only), the glory a player needs to join, icon, location, score
 * (its members' glory) and the members keyed by player id. LoadAsync reads the record once.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;
using Firebase.Database;
using Firebase.Extensions;

public class ClanInfo
{
    public string Name = string.Empty;
    public string Descriptions = string.Empty;
    public int Type;
    public int GloryReq;
    public string IconCode = string.Empty;
    public int Location;
    public double Score;
    public Dictionary<string, MemberBasicInfo> Members = new Dictionary<string, MemberBasicInfo>();

    public ClanInfo()
    {
        Id = string.Empty;
    }

    public ClanInfo(string id)
    {
        Id = id;
    }

    public string Id { get; private set; }

    public int Points
    {
        get { return (int)Score; }
    }

    /// <summary>
    /// The callback gets false, and the fields stay as they were, when no clan has this id.
    /// </summary>
    public void LoadAsync(Action<bool> callback)
    {
        DatabaseReference clanRef = FirebaseManager.Instance.DatabaseRoot.Child("Clans").Child("Info").Child(Id);
        clanRef.GetValueAsync().ContinueWithOnMainThread(task =>
        {
            bool success = task.IsCompleted && !task.IsFaulted && task.Result != null && task.Result.Exists;
            if (success)
            {
                Load(new JsonReader(task.Result.GetRawJsonValue()));
            }
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    public void Load(JsonReader reader)
    {
        Name = reader.GetString("Name") ?? string.Empty;
        Descriptions = reader.GetString("Descriptions") ?? string.Empty;
        Type = reader.GetInt("Type");
        GloryReq = reader.GetInt("GloryReq");
        IconCode = reader.GetString("IconCode") ?? string.Empty;
        Location = reader.GetInt("Location");
        Score = reader.GetDouble("Score");

        Members = new Dictionary<string, MemberBasicInfo>();
        JsonReader members = reader.Get("Members");
        if (members != null)
        {
            foreach (string memberId in members.Keys)
            {
                MemberBasicInfo member = members.Deserialize<MemberBasicInfo>(memberId);
                member.Id = memberId;
                member.ClanId = Id;
                Members[memberId] = member;
            }
        }
    }

    /// <summary>
    /// Takes the settings a clan's leader edits; the id, score and members stay.
    /// </summary>
    public void CopyFrom(ClanInfo other)
    {
        Name = other.Name;
        Descriptions = other.Descriptions;
        Type = other.Type;
        GloryReq = other.GloryReq;
        IconCode = other.IconCode;
        Location = other.Location;
    }
}
