/*
 * One reward of a result screen: its picture (a card's icon), its name and the quantity given, "x3"
 * for cards and "+3" for resources as the level-up shows them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardItemUI : MonoBehaviour
{
    [SerializeField] private Image _imgIcon;
    [SerializeField] private TextMeshProUGUI _txtName;
    [SerializeField] private TextMeshProUGUI _txtQuantity;

    public void Setup(RewardItemData item)
    {
        CardAsset cardAsset = CardAsset.Load(item.Id);
        if (cardAsset != null)
        {
            _imgIcon.sprite = cardAsset.cardIcon;
        }
        _txtName.text = item.Id;
        string format = item.Id.Contains("Card") ? "x{0}" : item.Id.Contains("Resource") ? "+{0}" : "{0}";
        _txtQuantity.text = string.Format(format, item.Qty);
    }
}
