/*
 * Shows the detail popup for one tech's next upgrade: stat bars, experience gain, price, duration
 * and level requirement. Create loads the prefab from Resources and stores the tech and upgrade
 * assets; Show must follow to fill the view and wire the upgrade button. Depending on state, the
 * button shows a toast (no free slot, or level too low) or, through OnUpgradeClick, reports true
 * to the caller's callback and closes. A tech already in either research slot is shown read-only,
 * with current-level stats and no button.
 */
using System;
using BRIVETO.Toast;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup_UpgradeItem : Popup
{
    [SerializeField] private Transform statGrid;
    [SerializeField] private TextMeshProUGUI txtDesc;
    [SerializeField] private Button btnUpgrade;
    [SerializeField] private TMProUGUIText txtPrice;
    [SerializeField] private LocalizationTextMeshProUGUI txtTime;
    [SerializeField] private Image imgResearchIcon;
    [SerializeField] private LocalizationTextMeshProUGUI txtLvlRequire;

    [SerializeField] private GameObject statBarRef;
    [SerializeField] private GameObject statBarExpRef;
    [SerializeField] private GameObject popupUpgrading;

    bool _enoughGold;
    bool _enoughLevel;
    /// <summary>
    /// Cost minus current gold: a cost of 500 with 320 gold gives 180. It is zero or negative when
    /// the player can afford the upgrade.
    /// </summary>
    int _goldNeed;
    Action<bool> _callback;
    TechAsset _techAsset;
    ResearchUpgradeAsset _upgradeAsset;

    /// <summary>
    /// Returns an instance that is not yet shown; the prefab must be named Popup_UpgradeItem under
    /// a Resources folder.
    /// </summary>
    public static Popup_UpgradeItem Create(TechAsset asset, ResearchUpgradeAsset upgradeAsset)
    {
        GameObject Popup_UpgradeItem = Resources.Load<GameObject>("Popup_UpgradeItem");
        GameObject tempObj = GameObject.Instantiate(Popup_UpgradeItem);
        Popup_UpgradeItem popup = tempObj.GetComponent<Popup_UpgradeItem>();
        popup.SetAsset(asset, upgradeAsset);

        return popup;
    }

    /// <summary>
    /// upgradeCallback is only ever invoked with true, and only from OnUpgradeClick; closing any
    /// other way never calls it.
    /// </summary>
    public void Show(Action<bool> upgradeCallback)
    {
        base.Show();
        _callback = upgradeCallback;
        bool maxLevel = false;

        if (_techAsset == null) return;
        CardAtributeAsset attribute = _techAsset.AttributeAsset;
        var techId = _techAsset.Id;
        var progressData = Player.GetData<TechProgressData>(techId);
        bool foundSlot = false;
        // A tech the player has never researched is treated as level 0.
        if (progressData == null)
            progressData = new TechProgressData() { Level = 0 };
        if (_techAsset != null)
        {
            txtDesc.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = _techAsset.Description;
            txtTitle.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = _techAsset.ItemName;
            ResearchSlotData dataSlot1 = Player.GetData<ResearchSlotData>(Define.Research_Slot_Id_1);
            ResearchSlotData dataSlot2 = Player.GetData<ResearchSlotData>(Define.Research_Slot_Id_2);
            // A slot counts as free only if its data exists and has Available status; a slot with
            // no saved data doesn't count.
            foundSlot = foundSlot || (dataSlot1 != null && dataSlot1.Status == ResearchSlotData.SlotStatus.Available);
            foundSlot = foundSlot || (dataSlot2 != null && dataSlot2.Status == ResearchSlotData.SlotStatus.Available);

            // If either slot already holds this tech, the popup turns read-only. maxLevel marks
            // that state here, not a real level cap.
            if ((dataSlot1 != null && dataSlot1.TechId == techId) || (dataSlot2 != null && dataSlot2.TechId == techId))
            {
                btnUpgrade.gameObject.SetActive(false);
                txtTime.gameObject.SetActive(false);
                maxLevel = true;
            }
            imgResearchIcon.sprite = _techAsset.Icon;
        }
        if (!maxLevel)
        {
            // The requirement line is shown only when the profile level is below LevelReq.
            if (Player.Default.Profile.Level < _upgradeAsset.LevelReq)
            {
                txtLvlRequire.gameObject.SetActive(true);
                txtLvlRequire.SetParams(new string[] { _upgradeAsset.LevelReq.ToString() });
            }
            _enoughLevel = Player.Default.Profile.Level >= _upgradeAsset.LevelReq;
            _enoughGold = Player.Default.Gold >= _upgradeAsset.Cost;
            _goldNeed = _upgradeAsset.Cost - Player.Default.Gold;

            // One stat bar per attribute, set up at the current level with the final argument
            // true; the experience bar is appended after them.
            for (int i = 0; i < attribute.attributes.Count; i++)
            {
                var statBar = GameObject.Instantiate(statBarRef).GetComponent<AttributesCompoment>();
                statBar.transform.SetParent(statGrid, false);
                statBar.SetupTech(attribute.attributes[i], progressData.Level, true);
            }

            var expAtrri = GameObject.Instantiate(statBarExpRef).GetComponent<AttributesCompoment>();
            expAtrri.txtValue.text = "<color=green>+" + _upgradeAsset.ExpGain;
            expAtrri.transform.SetParent(statGrid, false);

            txtPrice.text = _upgradeAsset.Cost.ToString();
            // Time is divided by 1000 before formatting, so 90000 becomes 90.
            txtTime.SetParams(new string[] { BRIVETO.Utility.Formatter.TimeToString((_upgradeAsset.Time) / 1000d) });

            // A full slot is checked before level, so with both problems the slot-full toast is
            // shown. Gold doesn't decide which listener is attached; a short balance only turns
            // the price red.
            if (!foundSlot)
            {
                btnUpgrade.onClick.AddListener(() =>
                {
                    Toast.Message("research.slot_full", _upgradeAsset.LevelReq.ToString());
                });
            }
            else if (_enoughLevel)
            {
                btnUpgrade.onClick.AddListener(OnUpgradeClick);
            }
            else
            {
                btnUpgrade.onClick.AddListener(() =>
                {
                    Toast.Message("research.level_required", _upgradeAsset.LevelReq.ToString());
                });
            }
            if (!_enoughGold)
            {
                txtPrice.GetComponent<TextMeshProUGUI>().color = Color.red;
            }
        }
        else
        {
            for (int i = 0; i < attribute.attributes.Count; i++)
            {
                var statBar = GameObject.Instantiate(statBarRef).GetComponent<AttributesCompoment>();
                statBar.transform.SetParent(statGrid, false);
                // In the read-only view, level 0 is shown as level 1.
                if (progressData.Level == 0)
                {
                    statBar.SetupTech(attribute.attributes[i], 1, false);
                }
                else
                {
                    statBar.SetupTech(attribute.attributes[i], progressData.Level, false);
                }
            }
            txtPrice.gameObject.SetActive(false);
            btnUpgrade.gameObject.SetActive(false);
        }

        MainHud.Default.DisplayFlag = MainHudDisplayFlag.ShowResourceBarWithLevel;
    }

    public void SetAsset(TechAsset asset, ResearchUpgradeAsset upgradeAsset)
    {
        _techAsset = asset;
        _upgradeAsset = upgradeAsset;
    }

    public void OnUpgradeClick()
    {
        if (_callback != null)
        {
            _callback(true);
        }

        Close();
    }

    /// <summary>
    /// Restores the HUD to the resource bar with level after the base close.
    /// </summary>
    public override void Close()
    {
        base.Close();
        MainHud.Default.DisplayFlag = MainHudDisplayFlag.ShowResourceBarWithLevel;
    }

}
