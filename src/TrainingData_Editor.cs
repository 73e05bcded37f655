/*
 * Inspector-edited asset describing one training stage: its environment, icon, name, hint, both
 * armies and rewards, arranged in tabs. Fields tagged JsonIgnore("Server") are marked to be
 * ignored by JSON written for "Server"; Comment and Reward are the only untagged fields.
 */
using System.Collections.Generic;
using BRIVETO.Json;
using Sirenix.OdinInspector;
using UnityEngine;

public class TrainingData_Editor : SerializedScriptableObject
{
    [JsonIgnore("Server")]
    [TabGroup("Others")]
    [Space(10)]
    public BattleEnvironment Environment;

    [JsonIgnore("Server")]
    [Space(10), TabGroup("Others")]
    public Sprite Icon;

    [JsonIgnore("Server")]
    [Space(10), TabGroup("Others")]
    public string Name;

    [JsonIgnore("Server")]
    [TabGroup("Others")]
    public GameObject HintRef;

    [TabGroup("Others")]
    [SerializeField, Multiline]
    protected string Comment;

    [JsonIgnore("Server")]
    [TabGroup("Player"), LabelText("Max Size")]
    public int MaxPlayerArmySize = 4;

    [HideLabel,JsonIgnore("Server")]
    [TabGroup("Player")]
    public ArmyData_Editor PlayerArmy = new ArmyData_Editor();

    [HideLabel,JsonIgnore("Server")]
    [TabGroup("Enemy")]
    public ArmyData_Editor EnemyArmy = new ArmyData_Editor();

    [HideLabel]
    [TabGroup("Others")]
    public List<RewardItemData_Editor> Reward = new List<RewardItemData_Editor>();
}
