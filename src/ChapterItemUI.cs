/*
 * One campaign chapter tile. SetAsset binds a chapter once and tints Hard names, then UpdateUI
 * runs whenever progress changes to refresh the thumbnail, the name and a status line. UpdateUI
 * picks the status in the same order that OnClick later uses to choose between a toast and raising
 * the selection event. The flags UpdateUI sets (_unlocked, _notEnoughLvl) must therefore be
 * current before a click arrives. Listeners added through SetItemSelectedListener receive the
 * bound ChapterAsset.
 */
using DG.Tweening;
using BRIVETO.Toast;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChapterItemUI : MonoBehaviour
{
    [SerializeField] private Button _btnItem;
    [SerializeField] private Image _imgThumbnail;
    [SerializeField] private TextMeshProUGUI _txtName;
    [SerializeField] private TextMeshProUGUI _txtChapter;
    [SerializeField] private TextMeshProUGUI _txtCrown;
    [SerializeField] private LocalizationTextMeshProUGUI _txtInfo;

    private bool _unlocked = false;
    /// <summary>
    /// Computed in UpdateUI from the player's level; it stays false until UpdateUI has run with an
    /// asset bound, so OnClick ignores the level rule before then.
    /// </summary>
    private bool _notEnoughLvl = false;

    private ChapterAsset _asset;

    public void SetItemSelectedListener(UnityAction<ChapterAsset> listener)
    {
        _onItemSelected.AddListener(listener);
    }

    public bool Unlocked
    {
        get { return _unlocked; }
        set { _unlocked = value; }
    }
    
    public int Crown { get; private set; }
    public int MaxCrown { get; private set; }

    /// <summary>
    /// Set only one time
    /// </summary>
    public void SetAsset(ChapterAsset asset)
    {
        _asset = asset;
        if (_asset._difficulty == Difficulty.Hard)
        {
            // Red 1, green 180/255, blue 0, applied to both the name and chapter labels only for
            // Hard chapters; Normal chapters keep the prefab colours.
            var orange = new Color(1, 180f / 255f, 0);
            _txtName.color = orange;
            _txtChapter.color = orange;
        }
    }

    /// <summary>
    /// Update UI
    /// </summary>
    public void UpdateUI(bool unlocked, int maxCrown, int crown)
    {
        this.Crown = crown;
        this.MaxCrown = maxCrown;
        _unlocked = unlocked;

        if (_asset != null)
        {
            _imgThumbnail.sprite = _asset.Thumbnail;
            _txtName.text = _asset.Name;

            // The check is strictly less-than: profile level 4 with LevelRequired 5 gives true,
            // while level 5 gives false.
            _notEnoughLvl = Player.Default.Profile.Level < _asset.LevelRequired;

            // The thumbnail is dimmed to 75% grey by default and restored to white only in the
            // fully available branch below.
            _imgThumbnail.color = new Color(0.75f, 0.75f, 0.75f);
            // The checks run in priority order: coming soon beats the level rule, and the level
            // rule beats the lock. The crown count is shown only when all of them pass.
            if (_asset.ComingSoon)
            {
                _txtInfo.gameObject.SetActive(true);
                _txtCrown.gameObject.SetActive(false);
                _txtInfo.PhraseName = "common.coming_soon";
            }
            else if (_notEnoughLvl)
            {
                _txtInfo.gameObject.SetActive(true);
                _txtCrown.gameObject.SetActive(false);
                _txtInfo.SetParams(_asset.LevelRequired + string.Empty);
                _txtInfo.PhraseName = "common.level_required";
            }
            else if (!_unlocked)
            {
                _txtInfo.gameObject.SetActive(true);
                _txtCrown.gameObject.SetActive(false);
                _txtInfo.PhraseName = "common.locked";
            }
            else
            {
                _imgThumbnail.color = Color.white;
                _txtInfo.gameObject.SetActive(false);
                _txtCrown.gameObject.SetActive(true);
                _txtCrown.text = "<sprite name=star>" + Crown + "/" + MaxCrown;
            }
        }

    }

    public void OnClick()
    {
        if (_asset != null && _asset.ComingSoon == true)
        {
            Toast.Message("common.coming_soon");
        }
        else if (_notEnoughLvl == true)
        {
            Toast.Message("common.not_enough_level");
        }
        else if (_unlocked == false)
        {
            Toast.Message("common.prev_chapter_required");
        }
        else
        {
            _onItemSelected.Invoke(_asset);
        }
    }

    public class OnItemSelected : UnityEvent<ChapterAsset> { }

    OnItemSelected _onItemSelected = new OnItemSelected();
}
