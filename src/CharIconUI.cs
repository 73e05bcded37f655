/*
 * Fills a character icon from battle data. The level and quantity labels are set from the record,
 * and the quantity label is shown only when the character type is Troop. The icon image is left
 * unchanged.
 */
using BRIVETO.UI;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class CharIconUI : MonoBehaviour
{
    private string _charId;
    [SerializeField] private Image _imgIcon;
    [SerializeField] private TMProUGUIText _txtQuantity;
    [SerializeField] private TMProUGUIText _txtLevel;

    public void SetCharData(CharData_Battle charData)
    {
        var charType = charData._charType;
        var isTroop = charType == CharType.Troop;
        var charId = charData._charId;
        var level = charData._level;
        var quantity = charData._quantity;

        _charId = charId;
        _txtLevel.text = string.Empty + level;
        _txtQuantity.text = string.Empty + quantity;
        _txtQuantity.gameObject.SetActive(isTroop);
    }
}
