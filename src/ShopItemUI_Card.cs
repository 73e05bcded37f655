/*
 * Fills a shop tile for a card: the base class handles shared fields, then the card display is set
 * up from the model, and its card data drives the rarity label's colour and phrase, the localized
 * name and the quantity text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemUI_Card : ShopItemUI
{
	[SerializeField] CardDisplay_Shop _cardShop;
	[SerializeField] private TextMeshProUGUI _txtRarity;
	[SerializeField] private TMProUGUIText _txtQuantity;

	protected override void OnUpdateUI(ShopItemModel model)
	{
		base.OnUpdateUI(model);
		// Must run before the lines below, which read _cardShop.Data.
		_cardShop.Setup(model);
		_txtRarity.text = $"{_cardShop.Data.rarity}";

		RarityInfoAsset info = null;
		// Each of the four rarities loads its own Troop rarity asset, which supplies the label
		// colour and phrase.
		switch (_cardShop.Data.rarity)
		{
			case CardRarity.Common:
				info = RarityInfoAsset.LoadAsset("Rarity.Common.Troop");
				break;
			case CardRarity.Rare:
				info = RarityInfoAsset.LoadAsset("Rarity.Rare.Troop");
				break;
			case CardRarity.Epic:
				info = RarityInfoAsset.LoadAsset("Rarity.Epic.Troop");
				break;
			case CardRarity.Legendary:
				info = RarityInfoAsset.LoadAsset("Rarity.Legendary.Troop");
				break;
		}
		_txtRarity.color = info.TextColor;
		_txtRarity.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = info.Phrase;
		_txtName.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = _cardShop.Data.name;
		_txtQuantity.text = $"{_model._quantity}";
	}
	protected override void OnRefreshUI()
	{
		base.OnRefreshUI();
		_cardShop.RefreshUI();
	}
}
