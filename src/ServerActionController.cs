/*
 * Turns a server's list of update entries into actions and applies each one immediately, in list
 * order. Each entry carries "Type", "Id" and "Value". The type picks an action class, which reads
 * Value into its payload, and its Run writes into the default player's data, profile or battle
 * logs. Entries with an unknown type are skipped.
 */
using System;
using BRIVETO.Json;
using UnityEngine;


public static class ServerActionController
{
    #region Constant
    const string UPDATE_CAMPAIGN = "Update.Campaign";
    const string UPDATE_RESOURCE = "Update.Resource";
    const string UPDATE_CARD = "Update.Card";
    const string UPDATE_ARMY = "Update.Army";
    const string UPDATE_SLOT = "Update.Slot";
    const string UPDATE_TRAINING = "Update.Training";
    const string UPDATE_BATTLE_LOG = "Update.BattleLog";
    const string UPDATE_CLAN_ID = "Update.ClanId";
    #endregion

    /// <summary>
    /// jsonReader is read as an array, one element per index.
    /// </summary>
    public static void RunActions(JsonReader jsonReader)
    {
        for (int i = 0; i < jsonReader.Count; i++)
        {
            JsonReader hold = jsonReader.Get(i);
            string type = hold.GetString("Type");

            IRunnableAction action = null;
            string id = hold.GetString("Id");
            switch (type)
            {
                case UPDATE_RESOURCE:
                    int value = hold.GetInt("Value");
                    action = new UpdateResourceAction(id, value);
                    break;  
                
                case UPDATE_CAMPAIGN:                    
                    action = new UpdateCampaignAction(id,  hold.GetInt("Value"));
                    break;

                case UPDATE_CARD:
                    action = new UpdateCardAction(id, hold.Deserialize<CardProgressData>("Value"));
                    break;
                
                case UPDATE_ARMY:
                    action = new UpdateArmyAction(id, hold.Deserialize<ArmyData_Server>("Value"));
                    break;
                
                case UPDATE_SLOT:                    
                    action = new UpdateSlotAction(id, hold.Deserialize<CaravanSlotData>("Value"));
                    break;

                case UPDATE_TRAINING:
                    action = new UpdateTrainingAction(id, hold.GetInt("Value"));
                    break;

                case UPDATE_BATTLE_LOG:
                    // A battle log Value is itself an object: its "Id" becomes the log key and
                    // "Content" the log body.
                    var logData = hold.Get("Value");
                    string logId = logData.GetString("Id");
                    BattleLogData battleLogData = logData.Deserialize<BattleLogData>("Content");
                    action = new UpdateBatteLogAction(id, logId, battleLogData);
                    break;

                case UPDATE_CLAN_ID:
                    action = new UpdateClanIdAction(id, hold.GetString("Value"));
                    break;
            }

            if (action != null)
                action.Run();

        }
    }
}


/// <summary>
/// Sets the stored campaign score for Id, creating an empty progress entry first when none exists;
/// the server value replaces the old score.
/// </summary>
public class UpdateCampaignAction : ServerAction
{
    int _score;

    public UpdateCampaignAction(string id, int value) : base(id)
    {
        this._score = value;
    }

    public override void Run()
    {
        base.Run();
        CampaignProgressData progress = Player.GetData<CampaignProgressData>(Id);

        if (progress == null)
        {
            progress = new CampaignProgressData();
            Player.Default.Data.Add(Id, progress);
        }

        progress.Score = _score;
    }

    public override bool Equals(ServerAction action)
    {
        // The cast is valid because base.Equals has already required the same runtime type.
        return base.Equals(action) && this._score == (action as UpdateCampaignAction)._score;
    }
}

public class UpdateTrainingAction : ServerAction
{
    int _score;
    public UpdateTrainingAction(string id, int value) : base(id)
    {
        this._score = value;
    }

    public override void Run()
    {
        base.Run();
        TrainingProgressData progress = Player.GetData<TrainingProgressData>(Id);

        if (progress == null)
        {
            progress = new TrainingProgressData();
            Player.Default.Data.Add(Id, progress);
        }

        progress.Score = _score;
    }

    public override bool Equals(ServerAction action)
    {
        return base.Equals(action) && this._score == (action as UpdateTrainingAction)._score;
    }
}

/// <summary>
/// Copies level and quantity into the existing progress object rather than replacing it, so
/// references held elsewhere see the new values.
/// </summary>
public class UpdateCardAction : ServerAction
{
    CardProgressData _cardData;
    public UpdateCardAction(string id, CardProgressData cardData) : base(id)
    {
        this._cardData = cardData;
    }

    public override void Run()
    {
        base.Run();
        CardProgressData progress = Player.GetData<CardProgressData>(Id);
        if (progress == null)
        {
            progress = new CardProgressData();
            Player.Default.Data.Add(this.Id, progress);
        }

        progress.Lvl = this._cardData.Lvl;
        progress.Qty = this._cardData.Qty;
    }

    public override bool Equals(ServerAction action)
    {
        return base.Equals(action) && this._cardData.Equals((action as UpdateCardAction)._cardData);
    }
}

public class UpdateSlotAction : ServerAction
{
    CaravanSlotData _slotData;
    public UpdateSlotAction(string id, CaravanSlotData slotData) : base(id)
    {
        this._slotData = slotData;
    }

    /// <summary>
    /// Slot and army data replace whatever was stored under Id.
    /// </summary>
    public override void Run()
    {
        base.Run();
        Player.Default.Data.Set(Id, this._slotData);
    }

}

public class UpdateArmyAction : ServerAction
{
    ArmyData_Server _armyData;
    public UpdateArmyAction(string id, ArmyData_Server armyData) : base(id)
    {
        this._armyData = armyData;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Data.Set(Id, this._armyData);
    }
    public override bool Equals(ServerAction action)
    {
        return base.Equals(action) && this._armyData.Equals((action as UpdateArmyAction)._armyData, CharDataCompareType.Exactly);
    }
}

public class UpdateClanIdAction : ServerAction
{
    string _value;
    public UpdateClanIdAction(string id, string value) : base(id)
    {
        this._value = value;
    }

    /// <summary>
    /// The profile's clan id is updated before UpdateClan runs.
    /// </summary>
    public override void Run()
    {
        base.Run();
        Player.Default.Profile.ClanId = _value;
        var clanManager = DataManagement.Instance.ClanManager;
        clanManager.UpdateClan();
    }
}

public class UpdateResourceAction : ServerAction
{
    int _value;
    public UpdateResourceAction(string id, int value) : base(id)
    {
        this._value = value;
    }

    /// <summary>
    /// Id names the resource. For currencies, a positive value adds and any other value spends its
    /// negation: -50 on "Resource.Gold" spends 50. Experience only ever increases. Glory is set
    /// rather than added, and only when the default player exists and has a profile.
    /// </summary>
    public override void Run()
    {
        base.Run();

        switch (Id)
        {
            case "Resource.Gold":
                if (this._value > 0)
                    Player.Default.Profile.AddGold(this._value);
                else
                    Player.Default.Profile.SpendGold(-this._value);
                break;
            case "Resource.Diamond":
                if (this._value > 0)
                    Player.Default.Profile.AddDiamond(this._value);
                else
                    Player.Default.Profile.SpendDiamond(-this._value);
                break;
            case "Resource.Crown":
                if (this._value > 0)
                    Player.Default.Profile.AddCrown(this._value);
                else
                    Player.Default.Profile.SpendCrown(-this._value);
                break;
            case "Point.Exp":
                if (this._value > 0)
                    Player.Default.Profile.AddExp(this._value);
                break;

            case "Point.Glory":
                if (this._value > 0 && !Player.Default.IsNull && Player.Default.Profile != null)
                    Player.Default.Profile.SetGlory(this._value);
                break;
        }
    }

    public override bool Equals(ServerAction action)
    {
        return base.Equals(action) && this._value == (action as UpdateResourceAction)._value;
    }
}


#region Update Battle Log
public class UpdateBatteLogAction : ServerAction
{
    private string _logId;
    private BattleLogData _data;

    public UpdateBatteLogAction(string id, string logId, BattleLogData data) : base(id)
    {
        this._logId = logId;
        this._data = data;
        // AttackDate is derived from the log id through TimeConverter.TotalTicks.
        this._data.AttackDate = BRIVETO.Utility.TimeConverter.TotalTicks(this._logId);
    }

    /// <summary>
    /// Id chooses the attack or defence log. Both dictionaries are created by Player.LoadLogAsync,
    /// so logs must be loaded first. An entry with the same log id is replaced.
    /// </summary>
    public override void Run()
    {
        base.Run();
        switch (Id)
        {
            case "Attack":
                Player.Default.AttackLogs[this._logId] = this._data;
                break;
            case "Defence":
                Player.Default.DefenceLogs[this._logId] = this._data;
                break;
        }
    }
}

#endregion
