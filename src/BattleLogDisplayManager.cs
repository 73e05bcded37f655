/*
 * On Start, takes the attack or defence logs from Player.Default according to _type, sorts them
 * newest first by AttackDate, and instantiates one item prefab per log under _contentTransform,
 * passing each its data. With no logs it only shows the warning text, if one is set. The component
 * read from each copy depends on _type, so the prefab must carry the matching item script or that
 * row stays unfilled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using TMPro;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class BattleLogDisplayManager : MonoBehaviour
{
    [Header("Log Display Base Setting")]
    public GameObject _battleLogItemRef;
    public BattleLogType _type;
    public Transform _contentTransform;
    public TextMeshProUGUI _txtWarning;



    void Start()
    {
        // Any other _type value builds nothing.
        switch (_type)
        {
            case BattleLogType.AttackLog:
                FillDataBattleLog(Player.Default.AttackLogs);
                break;

            case BattleLogType.DefenceLog:
                FillDataBattleLog(Player.Default.DefenceLogs);
                break;
        }
    }

    static int CompareLogDate(BattleLogData x, BattleLogData y)
    {
        // Returns 1 when x is earlier, so the sort is descending: dates 5 and 9 come out as 9, 5.
        return x.AttackDate < y.AttackDate ? 1 : (x.AttackDate > y.AttackDate ? -1 : 0);
    }

    void FillDataBattleLog(IDictionary<string, BattleLogData> logs)
    {
        if (logs == null || logs.Count == 0)
        {
            if (_txtWarning != null)
            {
                _txtWarning.gameObject.SetActive(true);
            }
            return;
        }

        List<BattleLogData> tempList = new List<BattleLogData>();

        // The values are copied into a list so they can be sorted.
        foreach (var log in logs.Values) tempList.Add(log);

        tempList.Sort(CompareLogDate);

        foreach (var log in tempList)
        {
            // Passing false places the copy by its local values relative to the content parent.
            GameObject logItem = Instantiate(_battleLogItemRef, _contentTransform, false);

            BattleLogItem battleLogItem = null;

            switch (_type)
            {
                case BattleLogType.AttackLog:
                    battleLogItem = logItem.GetComponent<BattleLogItem_Attack>();
                    break;

                case BattleLogType.DefenceLog:
                    battleLogItem = logItem.GetComponent<BattleLogItem_Defend>();
                    break;
            }


            if (battleLogItem != null)
            {
                battleLogItem.FillDataBattleLogItem(log);
            }

        }
    }
} // Class
