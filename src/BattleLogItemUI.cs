/*
 * One clickable row of the battle-log screen. It fills its texts through the BattleLogItem of its
 * log's side (BattleLogItem_Attack or BattleLogItem_Defend on the same object) and hands its log
 * to the click listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BattleLogItemUI : MonoBehaviour
{
    private class OnItemClick : UnityEvent<BattleLogModel> { }

    [SerializeField] private Button _button;

    private OnItemClick _onClick = new OnItemClick();
    private BattleLogModel _model;

    public BattleLogModel Model
    {
        get { return _model; }
    }

    private void Awake()
    {
        _button.onClick.AddListener(() => _onClick.Invoke(_model));
    }

    public void SetBattleLog(BattleLogModel model)
    {
        _model = model;
        BattleLogItem item;
        if (model.Type == BattleLogType.AttackLog)
        {
            item = GetComponent<BattleLogItem_Attack>();
        }
        else
        {
            item = GetComponent<BattleLogItem_Defend>();
        }
        item.FillDataBattleLogItem(model.Data);
    }

    public void SetClickListener(UnityAction<BattleLogModel> listener)
    {
        _onClick.AddListener(listener);
    }
}
