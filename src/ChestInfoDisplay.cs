/*
 * What a chest on sale holds: its gold (with its variation), its cards and how many of them are
 * at least rare, epic or legendary, each as guaranteed plus the chance of one more, and its price.
 * The display shown last is the default one, which HideDefault hides (a touch on the city map).
 */
using System.Globalization;
using TMPro;
using UnityEngine;

public class ChestInfoDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _txtName;
    [SerializeField] private TextMeshProUGUI _txtGold;
    [SerializeField] private TextMeshProUGUI _txtCardCount;
    [SerializeField] private TextMeshProUGUI _txtRare;
    [SerializeField] private TextMeshProUGUI _txtEpic;
    [SerializeField] private TextMeshProUGUI _txtLegend;
    [SerializeField] private TextMeshProUGUI _txtPrice;

    private static ChestInfoDisplay _default;

    public static void HideDefault()
    {
        if (_default != null)
        {
            _default.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A chest without info shows only its name and price.
    /// </summary>
    public void UpdateDisplay(ShopItemModel model)
    {
        _default = this;
        gameObject.SetActive(true);
        ChestInfo_Container chestInfo = DataManagement.Instance.DatabaseManager.ChestInfo;
        ChestInfoGroupAsset group = chestInfo != null ? chestInfo.GetChestInfoGroup(model._itemId) : null;
        ChestInfoAsset info = group != null ? chestInfo.GetChestInfo(model._itemId) : null;
        _txtName.text = group != null ? group.DisplayName : model._itemId;
        _txtPrice.text = ((int)model._price).ToString();
        if (info == null)
        {
            return;
        }
        _txtGold.text = (info.Gold - info.GoldVariant) + "-" + (info.Gold + info.GoldVariant);
        _txtCardCount.text = "x" + info.CardCount;
        _txtRare.text = Odds(info.Rare, info.RareChance);
        _txtEpic.text = Odds(info.Epic, info.EpicChance);
        _txtLegend.text = Odds(info.Legend, info.LegendChance);
    }

    private static string Odds(int guaranteed, double chance)
    {
        return guaranteed + " + " + (chance * 100).ToString("0.#", CultureInfo.InvariantCulture) + "%";
    }
}
