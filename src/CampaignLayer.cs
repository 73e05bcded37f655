/*
 * Drives the campaign map screen: at awake it loads the normal and hard chapter lists, and a
 * chapter picked there flows through OnChapterSelected. That method saves the choice, asks the
 * attached controller to load the chapter, and updates the number, colour, icon and lower mask.
 * The controller set in OnAttachController is used for loading and for leaving the scene, so it
 * must be attached before a chapter is picked or the city button pressed. The setters at the end
 * let other code push crown progress, the chapter number, the icon and the twinkle state back to
 * the screen.
 */
using DG.Tweening;
using BRIVETO.Toast;
using BRIVETO.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CampaignLayer : Layer
{
    private CampaignController _controller;
    private CampaignData_Container _campaignData;

    [SerializeField] private ChaptersUI _chaptersUI;
    [SerializeField] private ChapterIndicatorUI _chapterIndicatorUI;
    [SerializeField] private Slider _sliCrown;
    [SerializeField] private TextMeshProUGUI _txtChapter;
    [SerializeField] private TextMeshProUGUI _txtChapterLabel;
    [SerializeField] private GameObject _deckSelectionUIRef;
    [SerializeField] private GameObject _popupSetupArmyRef;
    [SerializeField] private GameObject _popupCardRef;
    [SerializeField] private Transform _lowerMask_Normal;
    [SerializeField] private Transform _lowerMask_Hard;

    private ChapterAsset _currentChapterAsset;

    protected override void OnAwake()
    {
        base.OnAwake();

        if (_chaptersUI != null)
        {
            _chaptersUI.ListenOnChapterSelected(OnChapterSelected);
            // Chapters for both difficulties are loaded here, once per awake.
            _chaptersUI.LoadChapters(Difficulty.Normal);
            _chaptersUI.LoadChapters(Difficulty.Hard);
        }
    }

    protected override void OnAttachController(BaseController controller)
    {
        _controller = (CampaignController)controller;
    }

    public CampaignData_Container CampaignData
    {
        get
        {
            return _campaignData;
        }
    }

    public void OnChaptersClick()
    {
        BRIVETO.UI.GameCanvas.Default.HideAllInfo();
        _chapterIndicatorUI.Hide();
        _chaptersUI.gameObject.SetActive(true);
        // Opens the list on the difficulty of the chapter last picked, so this relies on
        // OnChapterSelected having run at least once.
        _chaptersUI.FirstLoadChapterModels(_currentChapterAsset._difficulty);
    }

    public void OnHideChaptersClick()
    {
        _chapterIndicatorUI.Show();
        _chaptersUI.gameObject.SetActive(false);
    }

    public void OnCityClick()
    {
        _controller.BackScene();
    }

    public void OnChapterSelected(ChapterAsset chapterAsset)
    {
        // Hard chapters get the hard lower mask and an orange number (1, 0.7, 0); any other
        // difficulty gets the normal mask and white text.
        bool isHard = chapterAsset._difficulty == Difficulty.Hard;
        _lowerMask_Hard.gameObject.SetActive(isHard);
        _lowerMask_Normal.gameObject.SetActive(!isHard);

        // The chosen id is stored under the Chapter.Current key before the controller loads the
        // chapter.
        Player.Prefs.SetString("Chapter.Current", chapterAsset.ChapterId, true);
        _currentChapterAsset = chapterAsset;
        _controller.LoadChapter(chapterAsset);
        _txtChapter.text = string.Empty + chapterAsset.Index;
        _txtChapter.color = isHard ? new Color(1, 0.7f, 0) : Color.white;
        _txtChapterLabel.color = _txtChapter.color;

        _chapterIndicatorUI.Icon = chapterAsset.Icon;

        // Ends by closing the chapter list and showing the indicator again, the same steps as the
        // hide button.
        OnHideChaptersClick();
    }

    public void SetCrownPercent(float percent)
    {
        // The value is used as given, so the caller must scale it to the slider's own minimum and
        // maximum.
        _sliCrown.value = percent;
    }

    public void SetChapterNumber(int number)
    {
        _txtChapter.text = string.Empty + number;
    }

    public void SetChapterIcon(Sprite sprite)
    {
        _chapterIndicatorUI.Icon = sprite;
    }

    public void TwinkleChapter(bool twinkle)
    {
        _chapterIndicatorUI.Twinkle(twinkle);
    }
}
