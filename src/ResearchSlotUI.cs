/*
 * One research slot of Popup_Research: empty, or the tech being researched with its icon, the time
 * left and the diamond price of finishing it now. Refresh repaints it from the player's slot data
 * and answers true once the research has run its time, so the popup claims it. The boost button
 * (OnBoostClick) ends a running research at once for diamonds. Listeners added through
 * SetSlotUpdatedListener hear when the slot has changed: filled by a started research, boosted, or
 * freed by a claim.
 */
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using BRIVETO.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ResearchSlotUI : MonoBehaviour
{
    private const string BOOST_DIAMOND = "Diamond";
    private const string BOOST_VIDEO = "Video";

    public enum SlotStatus
    {
        Empty,
        Active
    }

    [SerializeField] private GameObject _empty;
    [SerializeField] private GameObject _active;
    [SerializeField] private Image _imgIcon;
    [SerializeField] private TextMeshProUGUI _txtTime;
    [SerializeField] private TMProUGUIText _txtBoostPrice;

    private UnityEvent _onSlotUpdated = new UnityEvent();
    private SlotStatus _status;
    /// <summary>
    /// True while a Boost command is outstanding, so a second click sends nothing.
    /// </summary>
    private bool _boosting;

    public string SlotId { get; private set; }

    void Awake()
    {
        SetStatus(SlotStatus.Empty);
    }

    public void SetSlotId(string slotId)
    {
        SlotId = slotId;
    }

    public void SetSlotUpdatedListener(UnityAction listener)
    {
        _onSlotUpdated.AddListener(listener);
    }

    /// <summary>
    /// A slot whose shown status no longer fits its data (a research started or ended) turns active
    /// or empty and tells the listeners.
    /// </summary>
    public bool Refresh()
    {
        ResearchSlotData data = Player.GetData<ResearchSlotData>(SlotId);
        if (data == null || data.Status != ResearchSlotData.SlotStatus.Upgrading)
        {
            if (_status == SlotStatus.Active)
            {
                SetStatus(SlotStatus.Empty);
                _onSlotUpdated.Invoke();
            }
            return false;
        }
        if (_status == SlotStatus.Empty)
        {
            SetStatus(SlotStatus.Active);
            _onSlotUpdated.Invoke();
        }

        double timeLeft = data.EndDate - ServerTime.Now;
        _txtTime.text = Formatter.TimeToString(timeLeft / 1000d);
        _txtBoostPrice.text = Converter.TimeToDiamond(timeLeft).ToString();
        return timeLeft <= 0;
    }

    public void SetStatus(SlotStatus status)
    {
        _status = status;
        _empty.SetActive(status == SlotStatus.Empty);
        _active.SetActive(status == SlotStatus.Active);
    }

    public void SetIcon(Sprite icon)
    {
        _imgIcon.sprite = icon;
    }

    /// <summary>
    /// The price is the time left in diamonds; a research already due costs nothing and is left to
    /// the claim.
    /// </summary>
    public void OnBoostClick()
    {
        ResearchSlotData data = Player.GetData<ResearchSlotData>(SlotId);
        if (_boosting || data == null || data.Status != ResearchSlotData.SlotStatus.Upgrading)
        {
            return;
        }

        int price = Converter.TimeToDiamond(data.EndDate - ServerTime.Now);
        if (price <= 0)
        {
            return;
        }
        if (Player.Default.Diamond < price)
        {
            Toast.Message("research.not_enough_diamond", price.ToString());
            return;
        }

        _boosting = true;
        DataManagement.Instance.ResearchManager.Boost(SlotId, BOOST_DIAMOND, () =>
        {
            _boosting = false;
            _onSlotUpdated.Invoke();
        });
    }

    /// <summary>
    /// The video button: a rewarded video played to its end ends a running research at once, free.
    /// </summary>
    public void OnVideoClick()
    {
        ResearchSlotData data = Player.GetData<ResearchSlotData>(SlotId);
        if (_boosting || data == null || data.Status != ResearchSlotData.SlotStatus.Upgrading || !AdNetwork.Instance.CanShowVideo())
        {
            return;
        }
        AdNetwork.Instance.ShowVideo(() => DataManagement.Instance.ResearchManager.Boost(SlotId, BOOST_VIDEO, _onSlotUpdated.Invoke));
    }
}
