/*
 * Holds the setup of the current battle: its type, both armies and their tech lists, round limit,
 * defender, environment, hint object, campaign and stage ids, and a battle tag. The constructor
 * stores each new object in the static Instance, so other code reaches the one built most
 * recently. In every team lookup, Team.Player selects the player side and any other Team value
 * selects the enemy side.
 */
#region Usings

using System.Collections.Generic;
using BRIVETO.Data;
using Sirenix.OdinInspector;
using UnityEngine;

#endregion

[System.Serializable]
public class BattleDataManager : IManager
{
    #region Inspector

    [SerializeField] private BattleType _battleType = BattleType.Campaign;

    [SerializeField] private ArmyData_Battle _playerArmyData = new ArmyData_Battle();
    [SerializeField] private ArmyData_Battle _enemyArmyData = new ArmyData_Battle();

    [SerializeField] private List<TechData> _playerTechData = new List<TechData>();
    [SerializeField] private List<TechData> _enemyTechData = new List<TechData>();

    /// <summary>
    /// Shown read-only in the Odin inspector; code changes it through LimitRound.
    /// </summary>
    [SerializeField, ReadOnly] private int _limitRound;

    /// <summary> 인명 </summary>
    [SerializeField, ReadOnly] private string _defenderId;
    
    /// <summary> 나라 맵 상 위치 </summary>
    [SerializeField, ReadOnly] private BattleEnvironment _enviroment;
    [SerializeField, ReadOnly] private GameObject _hintRef;

    #endregion

    #region Data

    private ScoutData _defenderData;

    private string _campaignId = string.Empty;

    private string _stageId = string.Empty;

    private string _battleTag = string.Empty;
    #endregion

    public static BattleDataManager Instance { get; private set; }

    public bool HideRetreat { get; set; } = false;

    public BattleDataManager()
    {
        Instance = this;
    }

    public ArmyData_Battle GetArmyData(Team team)
    {
        return team == Team.Player ? _playerArmyData : _enemyArmyData;
    }

    public List<TechData> GetTechData(Team team)
    {
        return team == Team.Player ? _playerTechData : _enemyTechData;
    }

    public BattleType BattleType
    {
        get { return _battleType; }
        set { _battleType = value; }
    }

    public void SetEnviroment(BattleEnvironment enviroment)
    {
        _enviroment = enviroment;
    }

    /// <summary>
    /// Copies into the existing army object instead of replacing the reference: the character list
    /// is cleared and refilled, and the advisor is assigned. Code that already holds this manager's
    /// army object sees the new contents. Later adds or removes on army.charDatas do not reach it.
    /// </summary>
    public void SetArmyData(ArmyData_Battle army, Team team)
    {
        ArmyData_Battle armyData = (team == Team.Player) ? _playerArmyData : _enemyArmyData;

        armyData.charDatas.Clear();
        armyData.charDatas.AddRange(army.charDatas);
        armyData.advisorData = army.advisorData;
    }

    /// <summary>
    /// Uses the same clear-and-refill approach as SetArmyData, so the stored list object stays the
    /// same.
    /// </summary>
    public void SetTechData(List<TechData> techData, Team team)
    {
        if (team == Team.Player)
        {
            _playerTechData.Clear();
            _playerTechData.AddRange(techData);
        }
        else
        {
            _enemyTechData.Clear();
            _enemyTechData.AddRange(techData);
        }
    }

    /// <summary>
    /// Linear search by id in which the first match wins. An id that is not found returns 0, which
    /// callers cannot tell apart from a stored level of 0.
    /// </summary>
    public int GetTechLevel(Team team, string techId)
    {
        List<TechData> techDatas = team == Team.Player ? _playerTechData : _enemyTechData;
        for (int i = 0; i < techDatas.Count; i++)
        {
            if (techDatas[i].Id == techId)
            {
                return techDatas[i].Level;
            }
        }

        return 0;
    }

    public void SetHintRef(GameObject hintRef)
    {
        _hintRef = hintRef;
    }


    /// <summary> 상대 Id </summary>
    public string DefenderId
    {
        get => _defenderId;
        set => _defenderId = value;
    }

    /// <summary>
    /// 공격시에 자료
    /// </summary>
    public ScoutData DefenderData
    {
        get => _defenderData;
        set => _defenderData = value;
    }

    public string BattleTag
    {
        get => _battleTag;
        set => _battleTag = value;
    }

    public int LimitRound
    {
        get => _limitRound;
        set => _limitRound = value;
    }

    /// <summary> 캠페인용 </summary>
    public string CampaignId
    {
        get => _campaignId;
        set => _campaignId = value;
    }

    /// <summary> 캠페인용 </summary>
    public string StageId
    {
        get => _stageId;
        set => _stageId = value;
    }

    public BattleEnvironment Enviroment => _enviroment;

    public GameObject HintRef => _hintRef;
}
