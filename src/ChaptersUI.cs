/*
 * Campaign chapter list. LoadChapters instantiates one ChapterItemUI per chapter asset of a
 * difficulty and indexes it by chapter id. LoadChapterModels hides every child of the content,
 * then re-shows and refreshes only the items whose ids appear in that difficulty's chapter models,
 * so tiles loaded once are reused when the toggles switch. Item clicks are forwarded through
 * OnChapterSelected to callbacks added with ListenOnChapterSelected. CanUnlock_HardMode gates Hard
 * mode, both for the Hard toggle's interactivity and for reacting to it.
 */
using System.Collections.Generic;
using DG.Tweening;
using BRIVETO.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChaptersUI : MonoBehaviour
{
    [SerializeField] private GameObject _itemTemplate;
    [SerializeField] private Transform _content;

    [SerializeField] private TextMeshProUGUI _txtDifficulty;
    [SerializeField] private Color _colorNormal;
    [SerializeField] private Color _colorHard;

    [SerializeField] private Animator _animator;

    [SerializeField] private Toggle _tglNormal;
    [SerializeField] private Toggle _tglHard;

    [SerializeField] private TextMeshProUGUI _txtRequire;

    private DatabaseManager _dm;

    /// <summary>
    /// Filled only by LoadChapters. Dictionary.Add throws on a repeated chapter id, so each
    /// difficulty's chapters can be loaded only once.
    /// </summary>
    private Dictionary<string, ChapterItemUI> _itemByChapterId = new Dictionary<string, ChapterItemUI>();

    private void Start()
    {
        _itemTemplate.gameObject.SetActive(false);
    }

    public void ListenOnChapterSelected(UnityAction<ChapterAsset> callback)
    {
        _onChapterSelected.AddListener(callback);
    }

    /// <summary>
    /// Only for Campaign
    /// </summary>
    public void LoadChapters(Difficulty difficulty = Difficulty.Normal)
    {
        if (_dm == null)
        {
            _dm = DataManagement.Instance.DatabaseManager;
        }

        var chapters = difficulty == Difficulty.Normal ? _dm.CampaignDataNormal._chapters : _dm.CampaignDataHard._chapters;
        for (int i = 0, count = chapters.Count; i < count; i++)
        {
            // The first Normal chapter gets no tile; if its model is listed, LoadChapterModels
            // finds no item for it and skips it.
            if (i == 0 && difficulty == Difficulty.Normal)
            {
                continue;
            }
            var chapterAsset = chapters[i];
            var asset = Instantiate(_itemTemplate);
            var item = asset.GetComponent<ChapterItemUI>();
            _itemByChapterId.Add(chapterAsset.ChapterId, item);
            item.SetAsset(chapterAsset);
            asset.transform.SetParent(_content, false);
            item.SetItemSelectedListener(OnChapterSelected);
        }
    }

    /// <summary>
    /// Only for Campaign
    /// </summary>
    public void OnNormalToggle(bool isOn)
    {
        if (isOn)
        {
            LoadChapterModels(Difficulty.Normal);
        }
    }

    /// <summary>
    /// Only for Campaign
    /// </summary>
    public void OnHardToggle(bool isOn)
    {
        // Turning Hard on without meeting the unlock requirement changes nothing on screen.
        if (isOn && CanUnlock_HardMode())
        {
            LoadChapterModels(Difficulty.Hard);
        }
    }

    private void OnChapterSelected(ChapterAsset asset)
    {
        _onChapterSelected.Invoke(asset);
    }

    /// <summary>
    /// Only for Campaign
    /// </summary>
    public void FirstLoadChapterModels(Difficulty difficulty = Difficulty.Normal)
    {
        // If Hard is requested but locked, the Normal toggle is switched on and Normal is loaded.
        var canHard = CanUnlock_HardMode();
        _tglHard.interactable = canHard;
        if (difficulty == Difficulty.Normal)
        {
            _tglNormal.isOn = true;
        }
        else if (difficulty == Difficulty.Hard)
        {
            if (canHard)
            {
                _tglHard.isOn = true;
                _txtRequire.gameObject.SetActive(false);
            }
            else
            {
                _tglNormal.isOn = true;
                difficulty = Difficulty.Normal;
            }
        }
        LoadChapterModels(difficulty);
    }

    private void LoadChapterModels(Difficulty difficulty)
    {
        switch (difficulty)
        {
            case Difficulty.Normal:
                _txtDifficulty.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "difficulty.normal";
                _txtDifficulty.color = _colorNormal;
                break;
            case Difficulty.Hard:
                _txtDifficulty.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "difficulty.hard";
                _txtDifficulty.color = _colorHard;
                break;
            default:
                break;
        }

        _animator.SetTrigger("Show");

        var chapterModels = DataManagement.Instance.GetChapterModels(difficulty);

        // Every existing child is hidden first, so tiles of the other difficulty disappear and
        // only matching ones are re-shown below.
        for (int i = 0; i < _content.childCount; i++)
        {
            var child = _content.GetChild(i);
            child.gameObject.SetActive(false);
        }

        for (int i = 0, count = chapterModels.Count; i < count; i++)
        {
            var model = chapterModels[i];

            ChapterItemUI item = null;
            // A chapter with no previous chapter is always unlocked; any other chapter unlocks
            // once its previous chapter is Completed.
            bool chapterUnlocked = model._prevChapter == null ? true : model._prevChapter.Completed;

            _itemByChapterId.TryGetValue(model._chapterId, out item);
            if (item != null)
            {
                // The maximum is three crowns per stage, e.g. 4 stages give 12, shown against the
                // earned _starCount.
                item.UpdateUI(chapterUnlocked, model.StageModels.Count * 3, model._starCount);
                item.gameObject.SetActive(true);
            }
        }
    }

    private bool CanUnlock_HardMode()
    {
        // Hard unlocks once the last stage of the Normal chapter at index
        // REQUIRED_CAMPAIGN_UNLOCK_HARD_MODE has saved progress with a score above zero. A missing
        // progress record counts as locked.
        var chapters = DataManagement.Instance.DatabaseManager.CampaignDataNormal._chapters;
        var chapterAsset = chapters[Configs.REQUIRED_CAMPAIGN_UNLOCK_HARD_MODE];
        var stageCount = chapterAsset.Stages.Count;
        var stageId = chapterAsset.Stages[stageCount - 1].StageId;
        var stageData = Player.GetData<CampaignProgressData>(stageId);
        var canUnlock = stageData != null && stageData.Score > 0;
        return canUnlock;
    }

    public class OnChapterSelectEvent : UnityEvent<ChapterAsset> { }

    OnChapterSelectEvent _onChapterSelected = new OnChapterSelectEvent();
}
