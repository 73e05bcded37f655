/*
 * The caravan popup, opened from the city. Create shows it from its prefab view; onSetupDefence is
 * what setting up the defence army does. It shows the four chest slots, each with its chest and
 * the time left until it arrives, and the caravan on its way; an arrived chest opens in
 * Popup_OpenChest with the rewards the server rolled. The slots are drawn again every second and
 * whenever the caravan data is refreshed.
 */
using System;
using BRIVETO.PlayFab;
using BRIVETO.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Caravan : Popup
{
    private const string PrefabPath = "Popups/Popup_Caravan";

    [SerializeField] private TextMeshProUGUI[] _txtSlotChests;
    [SerializeField] private TextMeshProUGUI[] _txtSlotTimes;
    [SerializeField] private Button[] _btnSlotOpens;
    [SerializeField] private TextMeshProUGUI _txtOngoingChest;
    [SerializeField] private TextMeshProUGUI _txtOngoingTime;
    [SerializeField] private Button _btnSetupDefence;

    private Action _onSetupDefence;
    private CaravanManager _caravanManager;

    public static Popup_Caravan Create(Action onSetupDefence)
    {
        Popup_Caravan popup = Instantiate(Resources.Load<GameObject>(PrefabPath)).GetComponent<Popup_Caravan>();
        popup._onSetupDefence = onSetupDefence;
        popup.Show();
        return popup;
    }

    protected override void Awake()
    {
        base.Awake();
        _caravanManager = DataManagement.Instance.CaravanManager;
        for (int i = 0; i < _btnSlotOpens.Length; i++)
        {
            int index = i;
            _btnSlotOpens[i].onClick.AddListener(() => OpenChest(index));
        }
        _btnSetupDefence.onClick.AddListener(SetupDefence);
        _caravanManager.SetRefreshListener(RefreshSlots);
        ClientTime.Instance.Register(RefreshSlots, 1);
        RefreshSlots();
    }

    private void OnDestroy()
    {
        _caravanManager.RemoveRefreshListener(RefreshSlots);
        ClientTime.Instance.Unregister(RefreshSlots);
    }

    private void RefreshSlots()
    {
        var slots = _caravanManager.GetAllSlots();
        for (int i = 0; i < slots.Count && i < _txtSlotChests.Length; i++)
        {
            CaravanSlotData slot = slots[i];
            bool hasChest = slot != null && !string.IsNullOrEmpty(slot.ChestId);
            bool arrived = hasChest && slot.ArrivalDate <= ServerTime.Now;
            _txtSlotChests[i].text = hasChest ? slot.ChestId : string.Empty;
            _txtSlotTimes[i].text = hasChest && !arrived ? TimeLeft(slot) : string.Empty;
            _btnSlotOpens[i].gameObject.SetActive(arrived);
        }

        CaravanSlotData ongoing = _caravanManager.OngoingSlot;
        bool travelling = ongoing != null && !string.IsNullOrEmpty(ongoing.ChestId);
        _txtOngoingChest.text = travelling ? ongoing.ChestId : string.Empty;
        _txtOngoingTime.text = travelling ? TimeLeft(ongoing) : string.Empty;
    }

    private static string TimeLeft(CaravanSlotData slot)
    {
        return Formatter.TimeToString((slot.ArrivalDate - ServerTime.Now) * 0.001);
    }

    /// <summary>
    /// The chest falls in at once; its rewards are revealed once the server has rolled them.
    /// </summary>
    private void OpenChest(int index)
    {
        CaravanSlotData slot = _caravanManager.GetSlot(index);
        _btnSlotOpens[index].gameObject.SetActive(false);
        Popup_OpenChest popup = Instantiate(Popup_OpenChest.LoadPrefab()).GetComponent<Popup_OpenChest>();
        popup.Show(slot.ChestId);
        _caravanManager.OpenChest(index, rewards => popup.OpenChest(rewards, RefreshSlots));
    }

    private void SetupDefence()
    {
        Close();
        if (_onSetupDefence != null)
        {
            _onSetupDefence();
        }
    }
}
