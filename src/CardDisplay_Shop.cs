/*
 * The card of a shop offer: Setup reads the offered card's display data (rarity, name, icon) into
 * Data, and RefreshUI draws it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDisplay_Shop : MonoBehaviour
{
    [SerializeField] private Image _imgCard;

    public CardDisplayModel Data { get; private set; }

    public void Setup(ShopItemModel model)
    {
        Data = CardDisplayModel.Create(model._itemId);
    }

    public void RefreshUI()
    {
        if (Data != null)
        {
            _imgCard.sprite = Data.cardIcon;
        }
    }
}
