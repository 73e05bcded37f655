/*
 * Fills an opponent dropdown from BattleUtils.ParseOpponents and, on attack, replaces this screen
 * with a new stage-info screen. Start builds the name list in the same order as _opponents, so a
 * dropdown index also works as an index into that list, which OnAttackClick relies on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

using DataMan = DataManagement;

public class HomeLayer : MonoBehaviour {
    public Dropdown _drpOpponent;
    public GameObject _stageInfoRef;

    private List<OpponentModel> _opponents;

    // ========================= [MONO BEHAVIOUR] ================================== //

    void Start () {
        _opponents = BattleUtils.ParseOpponents();

        List<string> opponentNames = new List<string>();
        _drpOpponent.ClearOptions();
        for(int i = 0, max = _opponents.Count; i < max; ++i){
            OpponentModel opponent = _opponents [i];
            string opponentName = opponent._name;
            opponentNames.Add(opponentName);
        }
        _drpOpponent.AddOptions(opponentNames);
        _drpOpponent.value = 0;
    }

    void Update () {
    }

    // ========================= [BUTTON EVENT HANDLING] =========================== //

    public void OnAttackClick () {
        OpponentModel opponent = _opponents[_drpOpponent.value];

        GameObject stageObj = Object.Instantiate(_stageInfoRef);
        StageInfoLayer stageInfo = stageObj.GetComponent<StageInfoLayer>();
        // Passing false keeps the prefab's local layout under the new parent; the new screen is
        // placed beside this one before this one is destroyed.
        stageObj.transform.SetParent(transform.parent, false);

        Object.Destroy(gameObject);
    }
}
