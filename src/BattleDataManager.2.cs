/*
 * Holds the setup for one battle: both armies, a round limit, identifiers, the environment and a
 * hint object. Callers fill these through setters and properties, and the battle reads them back.
 * The two army objects are created once with the manager. SetArmyData refills them in place
 * instead of replacing them, so a reference taken earlier from GetArmyData still sees the new
 * contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BattleDataManager : IManager {
    [SerializeField]
    [Sirenix.OdinInspector.ReadOnly]
    private int _limitRound;

    [SerializeField]
    [Sirenix.OdinInspector.ReadOnly]
    private string _defenderId;

    [SerializeField]
    [Sirenix.OdinInspector.ReadOnly]
    private BattleType _battleType = global::BattleType.Campaign;

    [SerializeField]
    [Sirenix.OdinInspector.ReadOnly]
    private BattleEnvironment _enviroment;

    [SerializeField]
    [Sirenix.OdinInspector.ReadOnly]
    private GameObject _hintRef;

    /// <summary>
    /// Unlike the fields around them, these two ids have no SerializeField, so Unity neither
    /// serializes nor shows them.
    /// </summary>
    private string _campaignId;
    private string _stageId;
    [SerializeField]
    private ArmyData_Battle _playerArmyData = new ArmyData_Battle();

    [SerializeField]
    private ArmyData_Battle _enemyArmyData = new ArmyData_Battle();

    public ArmyData_Battle GetArmyData(Team team) {
        // Any team value other than Player yields the enemy army.
        return team == Team.Player ? _playerArmyData : _enemyArmyData;
    }

    public BattleType BattleType {
        get { return _battleType; }
        set { _battleType = value; }
    }

    public void SetEnviroment(BattleEnvironment enviroment) {
        _enviroment = enviroment;
    }

    public void SetArmyData(ArmyData_Battle army, Team team) {
        var self = team == Team.Player ? _playerArmyData : _enemyArmyData;
        // The destination keeps its own list, which is cleared and refilled, so the source army's
        // list is only read. The advisor entry is copied as a reference.
        self.charDatas.Clear();
        self.charDatas.AddRange(army.charDatas);
        self.advisorData = army.advisorData;
    }

    public void SetHintRef(GameObject hintRef) {
        _hintRef = hintRef;
    }

    public string DefenderId {
        get{ return _defenderId; }
        set{ _defenderId = value; }
    }

    public int LimitRound {
        get { return _limitRound; }
        set { _limitRound = value; }
    }

    public string CampaignId {
        get { return _campaignId; }
        set { _campaignId = value; }
    }

    public string StageId {
        get { return _stageId; }
        set { _stageId = value; }
    }

    public BattleEnvironment Enviroment {
        get { return _enviroment; }
    }

    public GameObject HintRef {
        get { return _hintRef; }
    }
}
