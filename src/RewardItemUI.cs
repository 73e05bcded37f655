/*
 * One reward of a result screen: its name and the quantity given.
 */
using TMPro;
using UnityEngine;

public class RewardItemUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _txtName;
    [SerializeField] private TextMeshProUGUI _txtQuantity;

    public void Setup(RewardItemData item)
    {
        _txtName.text = item.Id;
        _txtQuantity.text = "x" + item.Qty;
    }
}
