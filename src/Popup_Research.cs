/*
 * Shows the research screen. Start builds one item row per known tech id under a category
 * container, binds the two slot widgets and paints which techs are in progress. Buying an item
 * spends gold, asks ResearchManager to start research, then repaints the slots and rows. Update
 * polls both slots on a countdown and queues any slot whose Refresh reports true. It claims queued
 * slots one at a time through ResearchManager, and holds back while a level-up or tech-upgrade
 * popup is on top. ShowUpgradeEffect and ShowExp play the claim feedback, and both share
 * _timeCounter with Update to pace polling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BRIVETO.Utility;
using BRIVETO.Toast;
using BRIVETO.PlayFab;

public class Popup_Research : Popup
{
    /// <summary>
    /// Assigned in Awake to the most recently awakened instance.
    /// </summary>
    public static Popup_Research Instance { get; private set; }

    [SerializeField] private Transform _contentInf;
    [SerializeField] private Transform _contentSkr;
    [SerializeField] private Transform _contentCav;
    [SerializeField] private Transform _contentGen;
    [SerializeField] private Transform _contentAdv;
    [SerializeField] private GameObject _itemRef;
    [SerializeField] private ResearchSlotUI _slot1;
    [SerializeField] private ResearchSlotUI _slot2;
    [SerializeField] private GameObject _popupSubscibeRef;
    [SerializeField] private GameObject _popupUpgradingRef;

    private ResearchManager _researchManager;
    /// <summary>
    /// Every row built by Load across all categories; RefreshItemUIStatus and RefreshSlots walk
    /// this list.
    /// </summary>
    private List<ResearchItemUI> _itemUIs = new List<ResearchItemUI>();
    /// <summary>
    /// True while a Claim command is outstanding, so at most one claim is in flight.
    /// </summary>
    private bool _claiming;
    /// <summary>
    /// Slot ids waiting to be claimed, in order. The head is removed only when its claim callback
    /// runs, and an id is never queued twice.
    /// </summary>
    private List<string> _claimSlotIds = new List<string>();
    /// <summary>
    /// Seconds until the next slot poll. It counts down in unscaled time, so changing
    /// Time.timeScale doesn't slow it; the first poll waits 2 seconds.
    /// </summary>
    private float _timeCounter = 2;

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
        // DataManagement.Instance must already exist when this popup awakes.
        _researchManager = DataManagement.Instance.ResearchManager;
    }

    protected override void Start()
    {
        base.Start();

        MainHud.Default.DisplayFlag = MainHudDisplayFlag.ShowResourceBarWithLevel;

        // Slot ids must be set before RefreshSlots, which reads player slot data by _slot1.SlotId
        // and _slot2.SlotId.
        _slot1.SetSlotId(Define.Research_Slot_Id_1);
        _slot2.SetSlotId(Define.Research_Slot_Id_2);
        _slot1.SetSlotUpdatedListener(OnSlotUpdated);
        _slot2.SetSlotUpdatedListener(OnSlotUpdated);

        // The category id lists are filled by ResearchManager.Initialize; if it hasn't run, they
        // are empty and no rows appear.
        Load(_researchManager.Player_TechIds_Inf, _contentInf);
        Load(_researchManager.Player_TechIds_Skr, _contentSkr);
        Load(_researchManager.Player_TechIds_Cav, _contentCav);
        Load(_researchManager.Player_TechIds_Gen, _contentGen);
        Load(_researchManager.Player_TechIds_Adv, _contentAdv);
        RefreshSlots();
    }

    void Update()
    {
        _timeCounter -= Time.unscaledDeltaTime;

        if (_timeCounter <= 0)
        {
            // A slot whose Refresh returns true is queued for claiming. The Contains check keeps
            // that slot from being queued again while its claim is still waiting.
            if (_slot1.Refresh())
            {
                if (_claimSlotIds.Contains(_slot1.SlotId) == false)
                    _claimSlotIds.Add(_slot1.SlotId);
            }
            if (_slot2.Refresh())
            {
                if (_claimSlotIds.Contains(_slot2.SlotId) == false)
                    _claimSlotIds.Add(_slot2.SlotId);
            }

            // Adding one keeps the overshoot instead of resetting, so with nothing else touching
            // the counter slots are polled about once a second: -0.01 becomes 0.99.
            _timeCounter++;

            Popup top = PopupNode.Default.Top;
            // The as-cast gives null for any other popup type, and Unity's object-to-bool
            // conversion turns that into false, so each flag is true only when that popup type is
            // topmost.
            bool LevelupPopup = top != null && top as Popup_Levelup;
            bool UpgradedPopup = top != null && top as Popup_UpgradingTech;

            // Claims are held while a level-up or upgrade-effect popup is on top, and go ahead on
            // a later poll once neither is.
            if (_claimSlotIds.Count > 0
                && _claiming == false
                && !LevelupPopup
                && !UpgradedPopup)
            {
                string id = _claimSlotIds[0];
                _claiming = true;

                // The callback dequeues the head only after the server command answers, clears the
                // in-flight flag and restarts the 2-second wait.
                _researchManager.Claim(id, () =>
                {
                    _claimSlotIds.RemoveAt(0);
                    _claiming = false;
                    _timeCounter = 2;
                    MainHud.Default.DisplayFlag = MainHudDisplayFlag.ShowResourceBarWithLevel;
                });
            }
        }
    }

    public void ShowSubscribePopup()
    {
        Popup_ResearchSubscription popup = Instantiate(_popupSubscibeRef).GetComponent<Popup_ResearchSubscription>();
        popup.Show();
    }

    /// <summary>
    /// When the upgrade-effect popup reports completion, polling is pushed back to 3.3 seconds and
    /// the experience fly-out for the same slot plays.
    /// </summary>
    public void ShowUpgradeEffect(string techId, string slotId)
    {
        TechModel tech = _researchManager.Player_GetTech(techId);
        Popup_UpgradingTech upgradedPopup = Instantiate(_popupUpgradingRef).GetComponent<Popup_UpgradingTech>();

        if (tech != null && upgradedPopup != null)
        {
            upgradedPopup.ShowWithTechId(techId, tech.Asset, () =>
            {
                _timeCounter = 3.3f;
                ShowExp(techId, slotId);
            });
        }
    }

    /// <summary>
    /// Finds the upgrade asset matching the player's current level for this tech and flies its
    /// ExpGain from the slot's position.
    /// </summary>
    private void ShowExp(string techId, string slotId)
    {
        ResearchCostData_Container container = Resources.Load<ResearchCostData_Container>("ResearchCostData_Container");
        List<ResearchUpgradeAsset> datas = container.ResearchUpgradeData;
        // Any slot id other than this literal uses slot 2's position.
        Vector3 point = slotId == "Slot.Research.1" ? _slot1.transform.position : _slot2.transform.position;
        ResearchUpgradeAsset currentLevelData = null;
        TechProgressData playerProgress = Player.GetData<TechProgressData>(techId);
        int currentLevel = 0;
        // A tech with no progress record counts as level 0.
        if (playerProgress != null) currentLevel = playerProgress.Level;

        for (int i = 0; i < datas.Count; i++)
        {
            ResearchUpgradeAsset data = datas[i];
            // The level is the text after the last dot of the asset name, so a name ending in .4
            // matches level 4. TryParse leaves index at 0 for a non-numeric suffix, so such a name
            // matches level 0.
            string[] parse = data.name.Split('.');
            if (parse != null && parse.Length > 0)
            {
                int index = 0;
                int.TryParse(parse[parse.Length - 1], out index);
                if (index == currentLevel)
                {
                    currentLevelData = data;
                    break;
                }
            }
        }
        MainHud.Default.ShowFlyingExp(currentLevelData.ExpGain, point);
    }

    /// <summary>
    /// Ids without a model in ResearchManager get no row. Each row built is wired to OnItemUpgraded
    /// and added to _itemUIs.
    /// </summary>
    private void Load(List<string> techIds, Transform content)
    {
        for (int i = 0; i < techIds.Count; i++)
        {
            string techId = techIds[i];
            TechModel tech = _researchManager.Player_GetTech(techId);
            if (tech != null)
            {
                TechAsset asset = tech.Asset;

                GameObject itemObj = Instantiate(_itemRef, content, false);
                ResearchItemUI item = itemObj.GetComponent<ResearchItemUI>();
                _itemUIs.Add(item);
                item.SetData(techId, asset);
                item.SetUpgradedListener(OnItemUpgraded);
            }
        }
    }

    /// <summary>
    /// Rebuilds slot and row state from player data. Only slots in Upgrading status get an active
    /// display and mark their tech's row; every row then recomputes its level and price.
    /// </summary>
    private void RefreshSlots()
    {
        ResearchSlotData dataSlot1 = Player.GetData<ResearchSlotData>(_slot1.SlotId);
        ResearchSlotData dataSlot2 = Player.GetData<ResearchSlotData>(_slot2.SlotId);
        List<string> upgradingIds = new List<string>();

        if (dataSlot1 != null
            && dataSlot1.Status == ResearchSlotData.SlotStatus.Upgrading)
        {
            upgradingIds.Add(dataSlot1.TechId);
            SetDisplay(dataSlot1.TechId, dataSlot1, _slot1);
        }

        if (dataSlot2 != null
            && dataSlot2.Status == ResearchSlotData.SlotStatus.Upgrading)
        {
            upgradingIds.Add(dataSlot2.TechId);
            SetDisplay(dataSlot2.TechId, dataSlot2, _slot2);
        }

        RefreshItemUIStatus(upgradingIds);
        _itemUIs.ForEach(ui => { ui.RefreshData(); });

        // Zeroing the countdown makes the next Update poll both slots straight away.
        _timeCounter = 0;
    }

    /// <summary>
    /// The slot is set Active even when the tech is unknown; only the icon depends on finding the
    /// model.
    /// </summary>
    private void SetDisplay(string techId, ResearchSlotData dataSlot, ResearchSlotUI slotUI)
    {
        TechModel techModel = _researchManager.Player_GetTech(techId);

        slotUI.SetStatus(ResearchSlotUI.SlotStatus.Active);
        if (techModel != null)
        {
            slotUI.SetIcon(techModel.Asset.Icon);
        }
    }

    /// <summary>
    /// Every row is set, so rows whose tech is no longer in a slot have their in-progress marker
    /// switched off.
    /// </summary>
    private void RefreshItemUIStatus(List<string> techIds)
    {
        for (int i = 0; i < _itemUIs.Count; i++)
        {
            var itemUI = _itemUIs[i];
            bool isUpgrading = techIds.Contains(itemUI.TechId);
            itemUI.SetStatus(isUpgrading);
        }
    }

    /// <summary>
    /// Chains gold spending, the start-research command and RefreshSlots, each running in the
    /// previous step's callback.
    /// </summary>
    private void OnItemUpgraded(ResearchItemUI itemUI)
    {
        ShopManager.Instance.TryToSpendGold(itemUI.UpgradeAsset.Cost, (success) =>
          {
              if (!success) return;
              _researchManager.StartResearch(itemUI.TechId, () =>
              {
                  RefreshSlots();
              });
          });
    }

    /// <summary>
    /// Slot widgets call this after they change, which repaints all slots and rows.
    /// </summary>
    private void OnSlotUpdated()
    {
        RefreshSlots();
    }
}
