/*
 * Stage definition asset that brings together a stage id, an editor army, an environment picked
 * from BattleEnvironment's list, and separate battle and stage reward lists.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using BRIVETO.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class StageData_Editor : SerializedScriptableObject, IStageData
{
    [TabGroup("Other")]
    [JsonIgnore("Server")]
    public GameObject HintRef;

    public string StageId;

    [JsonIgnore("Server")]
    [TabGroup("Army")]
    public ArmyData_Editor Army = new ArmyData_Editor();

    [ShowInInspector]
    public BattleEnvironment Environment => BattleEnvironment.Create(EnvironmentId);

    [ValueDropdown("EnvironmentsMap")]
    public string EnvironmentId;

    [Header("Battle Rewards")]
    [HideLabel]
    [TabGroup("Reward")]
    public List<RewardItemData_Editor> Reward = new List<RewardItemData_Editor>();

    [Header("Stage Rewards")]
    [HideLabel]
    [TabGroup("Reward")]
    public List<RewardItemData_Editor> CardReward = new List<RewardItemData_Editor>();

    /// <summary>
    /// Static reference so that the ValueDropdown on EnvironmentId can find the list by name in
    /// this class.
    /// </summary>
    static ValueDropdownList<string> EnvironmentsMap = BattleEnvironment.EnvironmentsMap;
}
