/*
 * The stage popup of the campaign and conquer maps: the stage's name (a phrase) and picture, the
 * enemy army (one line per character: id, level, quantity), the battle and card rewards, the stars
 * won so far, a hint button when the stage has a hint, and confirm. A closed stage shows its lock and confirm
 * stays off. Confirm closes the popup, then runs the caller's action, which readies the battle.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Stage : Popup
{
    [SerializeField] private Image _imgStage;
    [SerializeField] private Transform _armyContent;
    [SerializeField] private TextMeshProUGUI _armyItemTemplate;
    [SerializeField] private Transform _rewardContent;
    [SerializeField] private TextMeshProUGUI _rewardItemTemplate;
    [SerializeField] private GameObject[] _stars;
    [SerializeField] private GameObject _lockNode;
    [SerializeField] private Button _btnConfirm;
    [SerializeField] private Button _btnHint;

    private GameObject _hintRef;
    private Action _onConfirm;

    protected override void Awake()
    {
        base.Awake();
        _armyItemTemplate.gameObject.SetActive(false);
        _rewardItemTemplate.gameObject.SetActive(false);
        _btnConfirm.onClick.AddListener(OnConfirmClick);
        _btnHint.onClick.AddListener(OnHintClick);
    }

    public void ShowWithStage(StageNodeData stageNodeData, string displayName, Sprite sprite, GameObject hintRef, bool unlocked, Action onConfirm)
    {
        txtTitle.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = displayName;
        _imgStage.sprite = sprite;
        _hintRef = hintRef;
        _onConfirm = onConfirm;

        var army = stageNodeData._armyData;
        foreach (var charData in army.charDatas)
        {
            AddLine(_armyItemTemplate, _armyContent, $"{charData._charId} Lv.{charData._level} x{charData._quantity}");
        }
        if (army.advisorData != null)
        {
            AddLine(_armyItemTemplate, _armyContent, $"{army.advisorData._charId} Lv.{army.advisorData._level}");
        }
        foreach (var reward in stageNodeData._rewardItems)
        {
            AddLine(_rewardItemTemplate, _rewardContent, $"{reward.Id} x{reward.Qty}");
        }
        foreach (var reward in stageNodeData._rewardCards)
        {
            AddLine(_rewardItemTemplate, _rewardContent, $"{reward.Id} x{reward.Qty}");
        }

        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].SetActive(i < stageNodeData._score);
        }
        _btnHint.gameObject.SetActive(hintRef != null);
        _lockNode.SetActive(!unlocked);
        _btnConfirm.interactable = unlocked;

        Show();
    }

    /// <summary>
    /// The popup takes the campaign stage's data from the node, and its confirm readies the
    /// campaign battle and loads the stage info scene.
    /// </summary>
    public void ShowWithStage(StageNode stageNode, bool unlocked)
    {
        var stageData = stageNode.StageData;
        var stageNodeData = new StageNodeData()
        {
            _chapterId = stageNode.ChapterId,
            _stageId = stageNode.StageId,
            _armyData = new ArmyData_Battle(stageData.Army),
            _score = stageNode.StarCount,
            _environment = stageData.Environment
        };
        stageData.Reward.ForEach(reward => stageNodeData._rewardItems.Add(new RewardItemData(reward)));
        stageData.CardReward.ForEach(reward => stageNodeData._rewardCards.Add(new RewardItemData(reward)));

        ShowWithStage(stageNodeData, stageNode.DisplayName, stageNode.spriteRenderer.sprite, stageData.HintRef, unlocked, () =>
        {
            var battleDataMan = DataManagement.Instance.BattleDataManager;
            battleDataMan.SetEnviroment(stageNodeData._environment);
            battleDataMan.SetHintRef(stageData.HintRef);
            battleDataMan.SetArmyData(stageNodeData._armyData, Team.Enemy);
            battleDataMan.DefenderId = stageNodeData._stageId;
            battleDataMan.BattleType = BattleType.Campaign;
            battleDataMan.CampaignId = stageNodeData._chapterId;
            battleDataMan.StageId = stageNodeData._stageId;
            BaseController.Controller.LoadScene(SceneType.StageInfo);
        });
    }

    private static void AddLine(TextMeshProUGUI template, Transform content, string text)
    {
        var line = Instantiate(template, content, false);
        line.text = text;
        line.gameObject.SetActive(true);
    }

    private void OnConfirmClick()
    {
        Close();
        if (_onConfirm != null)
        {
            _onConfirm();
        }
    }

    private void OnHintClick()
    {
        Instantiate(_hintRef);
    }
}
