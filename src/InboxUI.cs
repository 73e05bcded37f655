/*
 * Battle log inbox with separate attack and defend lists. Each Set*Log call copies the given
 * models and instantiates one active BattleLogItemUI per model under the matching content. Each
 * item's click goes to OnItemClick, which spawns a BattleLogPopupUI on the game canvas for that
 * log. Existing rows are not removed, so each call adds to what is already listed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using BRIVETO.UI;

public class InboxUI : MonoBehaviour
{
    [SerializeField] private GameObject _itemTemplate;
    [SerializeField] private Transform _defendContent;
    [SerializeField] private Transform _attackContent;

    [SerializeField]
    private Transform _showPopupPosition;
    [SerializeField]
    private GameObject _battleLogPopupRef;

    private List<BattleLogModel> _attackModels = new List<BattleLogModel>();
    private List<BattleLogModel> _defendModels = new List<BattleLogModel>();

    void Start()
    {

    }

    public void SetAttackLog(List<BattleLogModel> logModels)
    {
        _attackModels.Clear();
        // Copies the caller's list, so later changes to that list do not affect the stored models.
        _attackModels.AddRange(logModels);

        for (int i = 0, count = _attackModels.Count; i < count; i++)
        {
            var model = _attackModels[i];
            var gameObject = Instantiate(_itemTemplate);
            // Each clone is activated explicitly, whatever the template's own active state.
            gameObject.SetActive(true);
            gameObject.transform.SetParent(_attackContent, false);

            var battleLogItemUI = gameObject.GetComponent<BattleLogItemUI>();
            battleLogItemUI.SetBattleLog(model);
            battleLogItemUI.SetClickListener(OnItemClick);
        }

    }

    public void SetDefendLog(List<BattleLogModel> logModels)
    {
        _defendModels.Clear();
        _defendModels.AddRange(logModels);

        for (int i = 0, count = _defendModels.Count; i < count; i++)
        {
            var model = _defendModels[i];
            var gameObject = Instantiate(_itemTemplate);
            gameObject.SetActive(true);
            gameObject.transform.SetParent(_defendContent, false);

            var battleLogItemUI = gameObject.GetComponent<BattleLogItemUI>();
            battleLogItemUI.SetBattleLog(model);
            battleLogItemUI.SetClickListener(OnItemClick);
        }
    }

    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }

    private void OnItemClick(BattleLogModel battleLogModel)
    {
        var battleLogPopupUIObj = Instantiate(_battleLogPopupRef);
        var battleLogPopupUI = battleLogPopupUIObj.GetComponent<BattleLogPopupUI>();
        battleLogPopupUIObj.transform.SetParent(_showPopupPosition, false);
        // The final parent is the game canvas. Because worldPositionStays is false, the popup
        // keeps its prefab's local position, rotation and scale.
        battleLogPopupUIObj.transform.SetParent(GameCanvas.Default.transform, false);
        battleLogPopupUI.SetLogModel(battleLogModel);
    }
}
