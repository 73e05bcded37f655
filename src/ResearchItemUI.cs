/*
 * Shows one research row: icon, localized name, current and max level, the next upgrade's price,
 * and an in-progress marker. SetData binds a tech and calls RefreshData, which reads the player's
 * level and picks the upgrade asset for the next level from the shared cost container. Clicking
 * the row opens Popup_UpgradeItem. A confirmed upgrade raises the row's event, so listeners added
 * through SetUpgradedListener take care of payment and starting the research.
 */
using System.Collections.Generic;
using BRIVETO.UI;
using BRIVETO.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ResearchItemUI : MonoBehaviour
{
    [SerializeField] private Image _imgIcon;
    [SerializeField] private TextMeshProUGUI _txtName;
    [SerializeField] private TMProRichText _txtLevel;
    [SerializeField] private TMProUGUIText _txtPrice;
    [SerializeField] private Transform _upgrading;

    private OnItemUpgraded _onItemUpgraded = new OnItemUpgraded();
    /// <summary>
    /// Replaced in RefreshData by the number of upgrade assets in the container.
    /// </summary>
    private int _maxLevel = 1;
    public string TechId { get; private set; }
    public int CurrentLevel { get; private set; }
    public TechAsset Asset { get; private set; }
    public ResearchUpgradeAsset UpgradeAsset { get; private set; }

    public void SetUpgradedListener(UnityAction<ResearchItemUI> listener)
    {
        _onItemUpgraded.AddListener(listener);
    }

    public int NextLevel { get { return CurrentLevel + 1; } }

    /// <summary>
    /// CurrentLevel is overwritten only when progress data exists, so a never-researched tech stays
    /// at 0.
    /// </summary>
    public void RefreshData()
    {
        var container = Resources.Load<ResearchCostData_Container>("ResearchCostData_Container");
        List<ResearchUpgradeAsset> datas = container.ResearchUpgradeData;
        TechProgressData progressData = Player.GetData<TechProgressData>(TechId);

        if (progressData != null)
        {
            CurrentLevel = progressData.Level;
        }
        _maxLevel = datas.Count;

        UpgradeAsset = null;
        // Picks the asset whose name ends in NextLevel: at level 2, it takes the one whose last
        // dot-separated segment is 3.
        for (int i = 0; i < datas.Count; i++)
        {
            ResearchUpgradeAsset data = datas[i];
            string[] parse = data.name.Split('.');
            if (parse != null && parse.Length > 0)
            {
                int index = 0;
                int.TryParse(parse[parse.Length - 1], out index);
                if (index == NextLevel)
                {
                    UpgradeAsset = data;
                    break;
                }
            }
        }
        int price = 0;
        // With no asset for the next level, the price shows 0.
        if (UpgradeAsset != null)
        {
            price = UpgradeAsset.Cost;
        }
        _txtPrice.text = Formatter.NumberToString(price, " ");
        _txtLevel.texts = new string[] { CurrentLevel.ToString(), _maxLevel.ToString() };
    }

    public void SetData(string techId, TechAsset asset)
    {
        TechId = techId;
        Asset = asset;

        _imgIcon.sprite = asset.Icon;
        _txtName.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = asset.ItemName;
        RefreshData();
    }

    public void SetStatus(bool isUpgrading)
    {
        _upgrading.gameObject.SetActive(isUpgrading);
        _txtPrice.gameObject.SetActive(!isUpgrading);
    }

    public void OnItemClick()
    {
        // No popup opens while UpgradeAsset is null.
        if (UpgradeAsset != null)
        {
            Popup_UpgradeItem popup = Popup_UpgradeItem.Create(Asset, UpgradeAsset);
            popup.Show((upgraded) =>
            {
                if (upgraded)
                {
                    _onItemUpgraded.Invoke(this);
                }
            });
        }
    }

    public class OnItemUpgraded : UnityEvent<ResearchItemUI>
    {
    }
}
