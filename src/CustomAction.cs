/*
 * Turns a server response array into player-state changes. RunActions reads each entry's Type, Id
 * and Value, picks one ServerAction subclass through a lookup table, builds it with Value parsed
 * to that subclass's payload type, and runs it at once. Entries are applied strictly in array
 * order, so a later entry for the same Id overwrites an earlier one. Each action either replaces
 * the object stored under its Id in Player.Default.Data, patches fields of an object already
 * stored there, or calls a Player.Default.Profile method. The five renewable-resource actions
 * share the KeyResourceData payload.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using BRIVETO.PlayFab;
using BRIVETO.Json;
using System;

public static class ServerActionController
{
    const string UPDATE_CAMPAIGN =  "Update.Campaign";
    const string UPDATE_RESOURCE =  "Update.Resource";
    const string UPDATE_CARD =      "Update.Card";
    const string UPDATE_ARMY =      "Update.Army";
    const string UPDATE_SLOT =      "Update.Slot";
    const string UPDATE_TRAINING =  "Update.Training";
    const string UPDATE_CLAN_ID =   "Update.ClanId";
    const string UPDATE_KEY =       "Update.Key";
    const string UPDATE_TICKET =    "Update.Ticket";
    const string UPDATE_ANCHOR =    "Update.Anchor";
    const string UPDATE_BOSS_ATTACK = "Update.BossAttack";
    const string UPDATE_LOOT_SLOT = "Update.SlotLoot";
    const string UPDATE_LEAGUE =    "Update.League";
    const string UPDATE_REWARD =    "Update.Reward";
    const string UPDATE_EXP =       "Update.Exp";
    const string UPDATE_GLORY =       "Update.Glory";
    const string UPDATE_RUSH_PROGRESS = "Update.RushProgress";
    const string UPDATE_EVENT_RESOURCE = "Update.EventResource";
    const string UPDATE_SKIN =  "Update.Skin";
    const string UPDATE_CONQUER_PROGRESS =  "Update.ConquerProgress";
    const string UPDATE_ADS =   "Update.Ads";
    const string QUIT_APP =     "Quit.App";
    const string UPDATE_TECH = "Update.Tech";
    const string UPDATE_RESEARCH = "Update.Research";
    const string SHOW_TECH_UPGRADE = "Show.TechUpgrade";
    const string UPDATE_REPEAT_REWARD = "Update.RepeatReward";
    const string UPDATE_BATTLE_LOG = "Update.BattleLog";

    /// <summary>
    /// Built on the first entry whose Type is not null and kept for the rest of the process. It
    /// maps each type string to a case number in the switch below, so adding an action needs a
    /// constant, a map entry and a matching case, all with the same number.
    /// </summary>
    static Dictionary<string, int> actionMap;

    public static void RunActions( JsonReader jsonReader )
    {
        // A null reader applies nothing, and an empty array loops zero times.
        if( jsonReader == null ) return;

        int count = jsonReader.Count;
        for (int i = 0; i < count; i++)
        {
            JsonReader jsonData = jsonReader.Get( i );
            // Each entry is read as an object with Type, Id and Value fields; Id is passed to the
            // action as read, even when absent.
            string type = jsonData.GetString( "Type" );
            IRunnableAction action = null;

            string id = jsonData.GetString( "Id" );

            if( type != null )
            {
                if (actionMap == null)
                {
                    actionMap = new Dictionary<string, int> 
                    {
                        { UPDATE_RESOURCE, 0 },
                        { UPDATE_CAMPAIGN, 1 },
                        { UPDATE_CARD, 2 },
                        { UPDATE_ARMY, 3 },
                        { UPDATE_SLOT, 4 },
                        { UPDATE_LOOT_SLOT, 5 },
                        { UPDATE_EXP, 6 },
                        { UPDATE_GLORY, 7 },
                        { UPDATE_KEY, 8 },
                        { UPDATE_TICKET, 9 },
                        { UPDATE_ANCHOR, 10 },
                        { UPDATE_BOSS_ATTACK, 11 },
                        { UPDATE_ADS, 12 },
                        { UPDATE_TRAINING, 13 },
                        { UPDATE_CLAN_ID, 14 },
                        { UPDATE_LEAGUE, 15 },
                        { UPDATE_REWARD, 16 },
                        { UPDATE_RUSH_PROGRESS, 17 },
                        { UPDATE_EVENT_RESOURCE, 18 },
                        { UPDATE_CONQUER_PROGRESS, 19 },
                        { UPDATE_SKIN, 20 },
                        { QUIT_APP, 21 },
                        { UPDATE_TECH, 22 },
                        { UPDATE_RESEARCH, 23 },
                        { SHOW_TECH_UPGRADE, 24 },
                        { UPDATE_BATTLE_LOG, 26 },
                        { UPDATE_REPEAT_REWARD, 25 }
                    };
                }

                int actionId;
                // An unknown Type string, or an entry with no Type, leaves action null, so the
                // entry is skipped with no message.
                if (actionMap.TryGetValue(type, out actionId))
                {
                    // Each case reads Value with the reader call that matches its constructor:
                    // GetInt for plain counters, GetString for text, and Deserialize into the
                    // payload class for structured data.
                    switch (actionId)
                    {
                        case 0:
                            action = new UpdateResourceAction(id, jsonData.Deserialize<ResourceChangeData>("Value"));
                            break;
                        case 1:
                            action = new UpdateCampaignAction(id, jsonData.Deserialize<CampaignProgressData>("Value"));
                            break;
                        case 2:
                            action = new UpdateCardAction(id, jsonData.Deserialize<CardProgressData>("Value"));
                            break;
                        case 3:
                            action = new UpdateArmyAction(id, jsonData.Deserialize<ArmyData_Server>("Value"));
                            break;
                        case 4:
                            action = new UpdateSlotAction(id, jsonData.Deserialize<CaravanSlotData>("Value"));
                            break;
                        case 5:
                            action = new UpdateSlotLootAction(id, jsonData.Deserialize<LootSlotData>("Value"));
                            break;
                        case 6:
                            action = new UpdateExpAction(id, jsonData.GetInt("Value"));
                            break;
                        case 7:
                            action = new UpdateGloryPointAction(id, jsonData.GetInt("Value"));
                            break;
                        case 8:
                            action = new UpdateKeyAction(id, jsonData.Deserialize<KeyResourceData>("Value"));
                            break;
                        case 9:
                            action = new UpdateTicketAction(id, jsonData.Deserialize<KeyResourceData>("Value"));
                            break;
                        case 10:
                            action = new UpdateAnchorAction(id, jsonData.Deserialize<KeyResourceData>("Value"));
                            break;
                        case 11:
                            action = new UpdateBossAttackAction(id, jsonData.Deserialize<KeyResourceData>("Value"));
                            break;
                        case 12:
                            action = new UpdateAdsAction(id, jsonData.Deserialize<KeyResourceData>("Value"));
                            break;
                        case 13:
                            action = new UpdateTrainingAction(id, jsonData.GetInt("Value"));
                            break;
                        case 14:
                            action = new UpdateClanIdAction(id, jsonData.GetString("Value"));
                            break;
                        case 15:
                            action = new UpdateLeagueAction(id, jsonData.GetInt("Value"));
                            break;
                        case 16:
                            action = new UpdateRewardAction(id, jsonData.Deserialize<RewardCacheData>("Value"));
                            break;
                        case 17:
                            action = new UpdateRushProgressAction(id, jsonData.GetInt("Value"));
                            break;
                        case 18:
                            action = new UpdateEventResourceAction(id, jsonData.GetInt("Value"));
                            break;
                        case 19:
                            action = new UpdateConquerAction(id, jsonData.Deserialize<ConquerProgressData>("Value"));
                            break;
                        case 20:
                            action = new UpdateSkinAction(id, jsonData.Deserialize<SkinData>("Value"));
                            break;
                        case 21:
                            // This entry type carries no Value; only its Id is used.
                            action = new QuitAppAction(id);
                            break;
                        case 22:
                            action = new UpdateTechAction(id, jsonData.Deserialize<TechProgressData>("Value"));
                            break;
                        case 23:
                            action = new UpdateResearchAction(id, jsonData.Deserialize<ResearchSlotData>("Value"));
                            break;
                        case 24:
                            action = new ShowResearchCompleteAction(id, jsonData.GetString("Value"));
                            break;
                        case 25:
                            action = new UpdateRepeatRewardAction(id, jsonData.Deserialize<RepeatRewardData>("Value"));
                            break;
                        case 26:
                            // A battle log Value is an object with its own "Id" and the log under
                            // "Content".
                            var logData = jsonData.Get("Value");
                            string logId = logData.GetString("Id");
                            BattleLogData battleLogData = logData.Deserialize<BattleLogData>("Content");
                            action = new UpdateBatteLogAction(id, logId, battleLogData);
                            break;
                    }
                }
            }

            // The action runs before the next entry is parsed, so each action sees the state left
            // by all earlier entries in the same array.
            if( action != null )
                action.Run();
        }
    }
}

/// <summary>
/// Patches an existing campaign progress object instead of replacing it. Fields of the stored
/// object other than Score and Reward3StarClaimed keep their values, and any code holding a
/// reference to that object sees the new values.
/// </summary>
public class UpdateCampaignAction : ServerAction
{
    CampaignProgressData _data;

    public UpdateCampaignAction( string id, CampaignProgressData value ) : base( id )
    {
        _data = value;
    }

    public override void Run()
    {
        base.Run();
        var progress = Player.GetData<CampaignProgressData>(Id);
        // The first update for a campaign Id creates and registers the object, so later lookups of
        // this Id find it.
        if (progress == null)
        {
            progress = new CampaignProgressData();
            Player.Default.Data.Add(Id, progress);
        }

        progress.Score = _data.Score;
        progress.Reward3StarClaimed = _data.Reward3StarClaimed;
    }
}

/// <summary>
/// Stores an integer score under the action Id as TrainingProgressData.
/// BattleEventDataManager.UpdateScore reads that object back by stage id to fill each event model's
/// score.
/// </summary>
public class UpdateTrainingAction : ServerAction
{
    int _score;

    public UpdateTrainingAction( string id, int value ) : base( id )
    {
        _score = value;
    }

    public override void Run()
    {
        base.Run();
        TrainingProgressData progress = Player.GetData<TrainingProgressData>( Id );
        if( progress == null )
        {
            progress = new TrainingProgressData();
            Player.Default.Data.Add( Id, progress );
        }
        progress.Score = _score;
    }

    public override bool Equals( ServerAction action )
	{
		// The cast is reached only when base.Equals returned true, because && short-circuits, and
		// it assumes the other action is also an UpdateTrainingAction.
		return base.Equals(action) && 
			this._score == ((UpdateTrainingAction)action)._score;
	}
}

/// <summary>
/// Copies level and quantity from the payload into the stored card progress. Before that, it
/// compares old and new values to raise a new-card flag and a level-up analytics event.
/// </summary>
public class UpdateCardAction : ServerAction
{
    CardProgressData _cardData;

    public UpdateCardAction(string id, CardProgressData cardData) : base(id)
    {
        _cardData = cardData;
    }

    public override void Run()
    {
        base.Run();
         CardProgressData progess = Player.GetData<CardProgressData>( Id );
        if( progess == null )
        {
            progess = new CardProgressData();
            Player.Default.Data.Add( Id, progess );
        }
        // Both values are zero for an entry created just above, so the first update for a card
        // always flags it as new. Example: stored Qty 0 and Lvl 0, payload Lvl 1 and Qty 1, so
        // FlagNewCard_Add runs.
        if (progess.Qty == 0 && progess.Lvl == 0)
        {
            GameUtils.FlagNewCard_Add(Id);
        }

        // The event fires only when the level rises. Example: stored Lvl 2 and payload Lvl 3 send
        // Card_LevelUp with 3, while an equal or lower level sends nothing. This check must come
        // before the assignments below, which overwrite the old level.
        if( progess.Lvl < _cardData.Lvl )
            AnalyticsUtils.Card_LevelUp( Id, _cardData.Lvl );

        progess.Lvl = _cardData.Lvl;
        progess.Qty = _cardData.Qty;
    }

    public override bool Equals( ServerAction action )
	{
		return base.Equals(action) && 
			this._cardData.Equals(((UpdateCardAction)action)._cardData);
	}
}

/// <summary>
/// Replaces the whole stored slot object with the payload; no fields of the previous object are
/// kept.
/// </summary>
public class UpdateSlotAction : ServerAction
{
    CaravanSlotData _slotData;

    public UpdateSlotAction( string id, CaravanSlotData slotData ) : base( id )
    {
        _slotData = slotData;
    }
    public override void Run()
    {
        base.Run();
        Player.Default.Data.Set( Id, _slotData );
    }
}

public class UpdateArmyAction : ServerAction
{
    ArmyData_Server _armyData;

    public UpdateArmyAction( string id, ArmyData_Server armyData ) : base( id )
    {
        _armyData = armyData;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Data.Set( Id, _armyData );
    }

    /// <summary>
    /// Compares army payloads with CharDataCompareType.Exactly, after base.Equals has passed.
    /// </summary>
    public override bool Equals( ServerAction action )
	{
		return base.Equals(action) && 
			this._armyData.Equals(((UpdateArmyAction)action)._armyData, CharDataCompareType.Exactly);
	}
}

public class UpdateClanIdAction : ServerAction
{
    string _value;

    public UpdateClanIdAction(string id, string value) : base (id)
    {
        _value = value;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Profile.ClanId = _value;
        DataManagement.Instance.ClanManager.UpdateClan();
    }
}

/// <summary>
/// Quits the application without calling base.Run.
/// </summary>
public class QuitAppAction : ServerAction
{
    public QuitAppAction( string id ) : base (id) { }

    public override void Run()
    {
        Application.Quit();
    }
}

public class ShowResearchCompleteAction : ServerAction
{
    string _slotId;

    public ShowResearchCompleteAction(string id, string slotId) : base(id)
    {
        _slotId = slotId;
    }

    /// <summary>
    /// The popup is shown before base.Run, the reverse of the order used by the other actions.
    /// </summary>
    public override void Run()
    {
        Popup_Research.Instance.ShowUpgradeEffect(Id, _slotId);

        base.Run();
    }
}
/// <summary>
/// Replaces the stored conquer progress with the payload.
/// </summary>
public class UpdateConquerAction : ServerAction
{
    ConquerProgressData _data;

    public UpdateConquerAction(string id, ConquerProgressData value) : base(id)
    {
        _data = value;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Data.Set(Id, _data);
    }
}

public class UpdateEventResourceAction : ServerAction
{
    int _value;

    public UpdateEventResourceAction(string id, int value) : base(id)
    {
        _value = value;
    }

    public override void Run()
    {
        base.Run();
        // The counter is stored as text, because concatenating with string.Empty turns 5 into "5".
        // Readers of this Id must parse it back to a number.
        Player.Default.Data.Set(Id, _value + string.Empty);
    }
}

/// <summary>
/// Replaces the stored repeat-reward data with the payload.
/// </summary>
public class UpdateRepeatRewardAction : ServerAction
{
    RepeatRewardData _value;

    public UpdateRepeatRewardAction( string id, RepeatRewardData value ) : base( id )
    {
        _value = value;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Data.Set( Id, _value );
    }
}

/// <summary>
/// The value is passed to AddExp as an amount to add, while glory and league below are set to the
/// value received.
/// </summary>
public class UpdateExpAction : ServerAction
{
    int _value;

    public UpdateExpAction( string id, int value ) : base( id )
    {
        _value = value;
    }
    
    public override void Run()
    {
        base.Run();
        Player.Default.Profile.AddExp(_value);
    }
}

public class UpdateGloryPointAction : ServerAction
{
    int _value;

    public UpdateGloryPointAction( string id, int value ) : base( id )
    {
        _value = value;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Profile.SetGlory(_value);
    }
}

/// <summary>
/// Payload shared by the key, ticket, anchor, boss-attack and ads actions: the current quantity and
/// the time of the next renewal, passed together to RenewResource.UpdateValue.
/// </summary>
[System.Serializable]
public class KeyResourceData
{
   public double NextKeyDate;
   public int Qty;
}

/// <summary>
/// Ignores the action Id and always updates the fixed "RenewResource.Key" entry. If there is no
/// player, or that entry was never stored, nothing is changed and nothing is created.
/// </summary>
public class UpdateKeyAction : ServerAction
{
    KeyResourceData _data;

    public UpdateKeyAction( string id, KeyResourceData data ) : base( id )
    {
        _data = data;
    }
    
    public override void Run()
    {
        base.Run();
        if (Player.Default != null)
        {
            var resource = Player.GetData<RenewResource>("RenewResource.Key");
            if (resource != null)
                resource.UpdateValue(_data.Qty, _data.NextKeyDate);
        }
    }
}

/// <summary>
/// Same flow as UpdateKeyAction, applied to the fixed "RenewResource.Ticket" entry.
/// </summary>
public class UpdateTicketAction : ServerAction
{
    KeyResourceData _data;

    public UpdateTicketAction(string id, KeyResourceData data) : base(id)
    {
        _data = data;
    }

    public override void Run()
    {
        base.Run();
        if (Player.Default != null)
        {
            var resource = Player.GetData<RenewResource>("RenewResource.Ticket");
            if (resource != null)
                resource.UpdateValue(_data.Qty, _data.NextKeyDate);
        }
    }
}

/// <summary>
/// Same flow as UpdateKeyAction, applied to the fixed "RenewResource.Anchor" entry.
/// </summary>
public class UpdateAnchorAction : ServerAction
{
    KeyResourceData _data;

    public UpdateAnchorAction(string id, KeyResourceData data) : base(id)
    {
        _data = data;
    }

    public override void Run()
    {
        base.Run();
        if (Player.Default != null)
        {
            var resource = Player.GetData<RenewResource>("RenewResource.Anchor");
            if (resource != null)
                resource.UpdateValue(_data.Qty, _data.NextKeyDate);
        }
    }
}

/// <summary>
/// Same flow as UpdateKeyAction, applied to the fixed "RenewResource.BossAttack" entry.
/// </summary>
public class UpdateBossAttackAction : ServerAction
{
    KeyResourceData _data;

    public UpdateBossAttackAction(string id, KeyResourceData data) : base(id)
    {
        _data = data;
    }

    public override void Run()
    {
        base.Run();
        if (Player.Default != null)
        {
            var resource = Player.GetData<RenewResource>("RenewResource.BossAttack");
            if (resource != null)
                resource.UpdateValue(_data.Qty, _data.NextKeyDate);
        }
    }
}

/// <summary>
/// Same flow as UpdateKeyAction, applied to the fixed "RenewResource.Ads" entry.
/// </summary>
public class UpdateAdsAction : ServerAction
{
    KeyResourceData _data;

    public UpdateAdsAction(string id, KeyResourceData data) : base(id)
    {
        _data = data;
    }

    public override void Run()
    {
        base.Run();
        if (Player.Default != null)
        {
            var resource = Player.GetData<RenewResource>("RenewResource.Ads");
            if (resource != null)
                resource.UpdateValue(_data.Qty, _data.NextKeyDate);
        }
    }
}

/// <summary>
/// Sets the league to the received value; it does not add to it.
/// </summary>
public class UpdateLeagueAction : ServerAction
{
    int _value;

    public UpdateLeagueAction(string id, int value) : base (id)
    {
        _value = value;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Profile.League = _value;
    }
}

public class UpdateResearchAction : ServerAction
{
    ResearchSlotData _data;

    public UpdateResearchAction(string id, ResearchSlotData value) : base(id)
    {
        _data = value;
    }

    public override void Run()
    {
        base.Run();
        // Overwrites the payload's Id with the action Id, so the stored slot always reports the
        // key it is stored under, whatever Id the payload carried.
        _data.Id = this.Id;
        Player.Default.Data.Set(Id, _data);
    }
}

/// <summary>
/// Applies a signed change to gold, diamond or honor by choosing the Profile add or spend method
/// from the sign of Delta. Any other resource Id is ignored.
/// </summary>
public class UpdateResourceAction : ServerAction
{
    ResourceChangeData _value;

    public UpdateResourceAction( string id, ResourceChangeData value ) : base( id )
    {
        _value = value;
    }

    public override void Run()
    {
        base.Run();
        switch( Id )
        {
            case "Resource.Gold":
				// A positive Delta is added as is, and any other Delta is spent with its sign
				// flipped. Example: Delta -30 calls SpendGold(30, Purpose), and Delta 0 calls
				// SpendGold(0, Purpose).
				if (_value.Delta > 0)
                	Player.Default.Profile.AddGold( _value.Delta , _value.Purpose );
				else
					Player.Default.Profile.SpendGold( -_value.Delta , _value.Purpose );
                break;
            case "Resource.Diamond":
				if (_value.Delta > 0)
                	Player.Default.Profile.AddDiamond( _value.Delta , _value.Purpose );
				else
					Player.Default.Profile.SpendDiamond( -_value.Delta , _value.Purpose );
                break;
			case "Resource.Honor":
				if (_value.Delta > 0)
					Player.Default.Profile.AddHonor( _value.Delta , _value.Purpose );
				else
					Player.Default.Profile.SpendHonor( -_value.Delta , _value.Purpose );
				break;
        }
    }

    public override bool Equals( ServerAction action )
    {
		// ResourceChangeData defines no == operator, so this compares references: two actions
		// match only when they hold the same payload instance.
		return base.Equals(action) && 
			this._value == ((UpdateResourceAction)action)._value;
    }
}

/// <summary>
/// Signed amount for a resource change, where a positive value adds and zero or a negative value
/// spends. Purpose is passed through to the Profile call.
/// </summary>
[System.Serializable]
public class ResourceChangeData
{
    public int  Delta;
    public string Purpose;
}

/// <summary>
/// Replaces the stored reward cache under the action Id with the payload.
/// </summary>
public class UpdateRewardAction : ServerAction
{
    RewardCacheData _data;

    public UpdateRewardAction(string id, RewardCacheData data) : base(id)
    {
        _data = data;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Data.Set(Id, _data);
    }
}

/// <summary>
/// Passes the skin payload to Profile.SetSkin rather than storing it under the action Id.
/// </summary>
public class UpdateSkinAction : ServerAction
{
    SkinData _data;

    public UpdateSkinAction(string id, SkinData data) : base(id)
    {
        _data = data;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Profile.SetSkin(_data);
    }
}

/// <summary>
/// Replaces the stored loot slot with the payload.
/// </summary>
public class UpdateSlotLootAction : ServerAction
{
    LootSlotData _slotData;

    public UpdateSlotLootAction( string id, LootSlotData slotData ) : base( id )
    {
        _slotData = slotData;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Data.Set( Id, _slotData );
    }
}

/// <summary>
/// Replaces the stored tech progress with the payload.
/// </summary>
public class UpdateTechAction : ServerAction
{
    TechProgressData _data;

    public UpdateTechAction( string id, TechProgressData value ) : base( id )
    {
        _data = value;
    }

    public override void Run()
    {
        base.Run();
        Player.Default.Data.Set( Id, _data );
    }
}

/// <summary>
/// Sets only the Reward field of the stored rush progress object, creating and storing the object
/// first when none exists.
/// </summary>
public class UpdateRushProgressAction : ServerAction
{
    int _value;

    public UpdateRushProgressAction(string id, int value) : base(id)
    {
        _value = value;
    }

    public override void Run()
    {
        base.Run();
        var progress = Player.GetData<RushEventProgress>(Id);
        if (progress == null)
        {
            progress = new RushEventProgress();
            Player.Default.Data.Set(Id, progress);
        }
        progress.Reward = _value;
    }
}

#region Update Battle Log
public class UpdateBatteLogAction : ServerAction
{
    private string _logId;
    private BattleLogData _data;

    public UpdateBatteLogAction(string id, string logId, BattleLogData data) : base(id)
    {
        // The log id is turned into ticks for AttackDate.
        this._logId = logId;
        this._data = data;
        this._data.AttackDate = BRIVETO.Utility.TimeConverter.TotalTicks(this._logId);
    }

    public override void Run()
    {
        base.Run();
        // "Attack" or "Defence" picks the dictionary, and the log id replaces any existing entry.
        // LoadLogAsync must have run first, or the dictionaries are null.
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
