/*
 * Fills the clan card-request picker with the cards the player owns, split into troop and hero
 * lists.
 */
using UnityEngine;

public class Popup_SelectCard_ClanRequest : Popup_SelectCard
{
	[SerializeField] private GameObject _cardTroopRef;
	[SerializeField] private GameObject _cardHeroRef;
	[SerializeField] private Transform _heroCardsContent;
	[SerializeField] private Transform _troopCardsContent;

	protected override void OnLoadCards()
	{
		CardAsset[] cards = Resources.LoadAll<CardAsset>(Define.CardAssetFolder);
		for (int i = 0, imax = cards.Length; i < imax; i++)
		{
			CardAsset asset = cards[i];

			string cardId = asset.CardId;
			// Skips assets with no id or an id without the card prefix.
			if (string.IsNullOrEmpty(cardId) || !cardId.Contains(Define.PrefixCardId))
			{
				continue;
			}

			CardProgressData data = Player.GetData<CardProgressData>(cardId);
			// Cards with no progress data, or with zero copies, are left out.
			if (data == null || data.Qty == 0)
			{
				continue;
			}

			GameObject cardPrefab = null;
			Transform parentContent = null;
			if (asset.CharType == CharType.Troop)
			{
				cardPrefab = _cardTroopRef;
				parentContent = _troopCardsContent;
			}
			else
			{
				cardPrefab = _cardHeroRef;
				parentContent = _heroCardsContent;
			}

			// Each card is instantiated under its list, and its selection goes to the base
			// OnSelected handler.
			GameObject popObj = Instantiate(cardPrefab, parentContent, false);
			CardDisplay card = popObj.GetComponent<CardDisplay>();
			card.Setup(cardId);
			card.OnSelected += this.OnSelected;
		}
	}
}
