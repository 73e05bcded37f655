/*
 * Holds battle event stages, both as inspector-authored assets and as data parsed from the
 * "BattleEvent" title data. BattleEventDataManager.Load turns the "Data" array into parallel lists
 * of parsed stages and models. UpdateScore then fills each model's score from the player's
 * TrainingProgressData under the same id and unlocks models whose ActiveDate has passed server
 * time. RefreshDataServerAsync fetches the title data again and reloads it through the same Load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using BRIVETO.PlayFab;
using PlayFab;
using PlayFab.ClientModels;

public class BattleEventData_Container : ScriptableObject, ISyncMasterdata
{
    public string EventCode;
    public List<BattleEventData_Editor> StageData;
    public SyncMasterdataController SyncController;

    /// <summary>
    /// Hands the stage list itself to the sync interface; it is not a copy.
    /// </summary>
    public object GetDataObject()
    {
        return StageData;
    }
}

public class BattleEventData_Editor : ScriptableObject, IStageData
{
    #region IStageData

    [TabGroup("Others")]
    public string StageId;
    [TabGroup("Others"), ValueDropdown("EnvironmentsMap")]
    public string EnvironmentId;

    [LabelText("Max Size")]
    [TabGroup("Player")]
    public int MaxPlayerArmySize = 4;
    [HideLabel]
    [TabGroup("Player")]
    public ArmyData_Editor PlayerArmy = new ArmyData_Editor();

    [HideLabel]
    [TabGroup("Enemy")]
    public ArmyData_Editor EnemyArmy = new ArmyData_Editor();

    [HideLabel]
    [TabGroup("Others")]
    public List<RewardItemData_Editor> Reward = new List<RewardItemData_Editor>();

    #endregion

    [TabGroup("Player")]
	public string RequireCards;

    [TabGroup("Others")]
    public int WinScore;
    [TabGroup("Others")]
    public int TimeScore;
    [TabGroup("Others")]
    public int CasualtiesScore;

    [TabGroup("Others")]
	public string ActiveDate;

    [TabGroup("Others"), ShowInInspector]
    public BattleEnvironment Environment { get { return BattleEnvironment.Create(EnvironmentId); } }

    static ValueDropdownList<string> EnvironmentsMap = BattleEnvironment.EnvironmentsMap;

    [TabGroup("Others")]
    [Multiline]
    [SerializeField]
    protected string Comment;
}

public class BattleEventDataManager
{
	/// <summary>
	/// _stages and _models are filled together in Load and always have equal length, so an index
	/// into one is valid in the other.
	/// </summary>
	List<BattleEventData_Json> _stages = new List<BattleEventData_Json>();
	List<BattleEventModel> _models = new List<BattleEventModel>();
	public BattleEventDataManager()
	{
	}

	public List<BattleEventModel> Models { get { return _models; } }

	/// <summary>
	/// A null or empty string leaves the current lists untouched and returns false. Any other
	/// string clears both lists and returns true, even when there is no "Data" array, which leaves
	/// the lists empty.
	/// </summary>
	public bool Load( string rawJsonString )
	{
		if (!string.IsNullOrEmpty( rawJsonString ))
        {
            var reader = new BRIVETO.Json.JsonReader(rawJsonString);
            reader = reader.Get("Data");

			_stages.Clear();
			_models.Clear();

			if( reader != null)
			{
				for( int i = 0; i < reader.Count; i++ )
				{
					var jsonData = new BattleEventData_Json( reader.Get(i) );
					var model = new BattleEventModel( jsonData );
					_stages.Add( jsonData );
					_models.Add( model );
				}
			}

			return true;
		}
		return false;
	}

    public void UpdateScore()
    {
        for (int i = 0; i < _models.Count; i++)
        {
            var model = _models[i];
            // Reads the score that UpdateTrainingAction stores under the stage id; a stage with no
            // stored progress gets score 0.
            var key = Player.GetData<TrainingProgressData>(model._id);
            int value = 0;
            if (key != null)
                value = key.Score;
            
            model._score = value;

            model._unlock = model.Data.ActiveDate < ServerTime.Now;
        }
    }

    public BattleEventModel GetBattleModel( string stageId )
    {
        // Loops over the count of _stages but indexes _models, which relies on the two lists
        // having equal length.
        for (int i = 0; i < _stages.Count; i++)
        {
            var model = _models[i];
            if (model._id == stageId)
            {
                return model;
            }
        }
        return null;
	}

    public void RefreshDataServerAsync( Action<bool> onCompleted )
    {
        var request = new GetTitleDataRequest
        {
            Keys = new List<string>()
            {
                "BattleEvent"
            }
        };

        PlayFabClientAPI.GetTitleData(request, (result) =>
        {
            string value = string.Empty;

            // When the key is absent, TryGetValue sets value to null, so Load returns false and
            // leaves the current data in place.
            result.Data.TryGetValue("BattleEvent", out value);

            if (Load(value))
            {
                if (onCompleted != null)
                    onCompleted(true);
            }
            else
            {
                if (onCompleted != null)
                    onCompleted(true);
            }
        }, (error) =>
        {
            // Only a failed request reports false.
            if (onCompleted != null)
                onCompleted(false);
        });
    }
}
