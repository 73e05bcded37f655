/*
 * Shows the attack and defend battle logs as lists of rows and opens a popup for a clicked entry.
 * SetAttackLog and SetDefendLog copy the given models and clone the item template once per model
 * under the matching content. Each row's click is bound to OnItemClick, which instantiates the
 * popup and hands it the model.
 */
using System.Collections.Generic;
using UnityEngine;

public class InboxUI : MonoBehaviour {
  [SerializeField] private GameObject _itemTemplate = null;
  [SerializeField] private Transform _defendContent = null;
  [SerializeField] private Transform _attackContent = null;
  [SerializeField] private Transform _showPopupPosition = null; // position for battle log event.
  [SerializeField] private GameObject _battleLogPopupRef = null; // battle log popup reference.

  private List<BattleLogModel> _attackModels = new List<BattleLogModel>();
  private List<BattleLogModel> _defendModels = new List<BattleLogModel>();

  #region Unity Method

  private void Start() {
  }

  /// <summary>
  /// Clones are activated explicitly, so the template itself can stay inactive.
  /// </summary>
  public void SetAttackLog(List<BattleLogModel> logModels) {
    _attackModels.Clear();
    _attackModels.AddRange(logModels);

    for (var i = 0; i < _attackModels.Count; i++) {
      var logModel = _attackModels[i];

      var item = Instantiate(_itemTemplate);
      item.SetActive(true);
      item.transform.SetParent(_attackContent, false);

      var ui = item.GetComponent<BattleLogItemUI>();
      ui.SetBattleLog(logModel);
      ui.SetClickListener((model) => {
        OnItemClick(model);
      });
    }
  }

  public void SetDefendLog(List<BattleLogModel> logModels) {
    _defendModels.Clear();
    _defendModels.AddRange(logModels);

    for (var i = 0; i < _defendModels.Count; i++) {
      var logModel = _defendModels[i];

      var item = Instantiate(_itemTemplate);
      item.SetActive(true);
      item.transform.SetParent(_defendContent, false);

      var ui = item.GetComponent<BattleLogItemUI>();
      ui.SetBattleLog(logModel);

      ui.SetClickListener((model) => {
        OnItemClick(model);
      });
    }
  }

  #endregion

  #region Event

  /// <summary>
  /// Only deactivates this object; the lists and rows remain.
  /// </summary>
  public void OnCloseClick() {
    gameObject.SetActive(false);
  }

  /// <summary>
  /// The popup is parented to _showPopupPosition and then to the GameCanvas default transform, each
  /// time with worldPositionStays false, so it ends as a child of the canvas.
  /// </summary>
  private void OnItemClick(BattleLogModel battleLogModel) {
    var popUpObj = Instantiate(_battleLogPopupRef);
    var popUpUi = popUpObj.GetComponent<BattleLogPopupUI>();

    popUpObj.transform.SetParent(_showPopupPosition, false);
    popUpObj.transform.SetParent(BRIVETO.UI.GameCanvas.Default.transform, false);

    popUpUi.SetLogModel(battleLogModel);
  }

  #endregion
}
