/*
 * Builds the card collection screen. Show creates a display for every visible card asset, and
 * AddCard files each display into a troop or hero container, split by unlocked or locked, and
 * keeps it in AllCards by id. Selecting a card opens the upgrade popup. Default refers to the
 * instance once its Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_ManageCard : Popup
{
	private static Popup_ManageCard _default;

	public readonly Dictionary<string, CardDisplay> AllCards = new Dictionary<string, CardDisplay>();

	[SerializeField] private Transform transform_CardTroopUnlocked, transform_CardTroopLocked;
	[SerializeField] private Transform transform_CardHeroUnlocked, transform_CardHeroLocked;
	[SerializeField] private GameObject cardFullTroopRef, cardFullHeroRef;
	[SerializeField] private GameObject popupUpgradeRef;

	public static Popup_ManageCard Default
	{
		get
		{
			return _default;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this._hudDisplayFlag = MainHudDisplayFlag.ShowResourceBar;
	}

	protected override void Start()
	{
		_default = this;
		base.Start();
	}

	public override void Show()
	{
		base.Show();

		CardAsset[] allAssets = Resources.LoadAll<CardAsset>(Define.CardAssetFolder);
		for (int i = 0, imax = allAssets.Length; i < imax; i++)
		{
			CardAsset asset = allAssets[i];

				string cardId = asset.CardId;
			// Skips assets with no id, ids without the card prefix, and hidden cards.
			if (string.IsNullOrEmpty(cardId) || !cardId.Contains(Define.PrefixCardId) || asset.Hidden)
			{
				continue;
			}

			CardDisplayModel model = CardDisplayModel.Create(cardId);
			CardDisplay card;
			// The prefab is chosen from the model's char type; AddCard later picks the container
			// from card.Data.
			if (model.charType == CharType.TROOP)
			{
				card = Instantiate(cardFullTroopRef).GetComponent<CardDisplay>();
			}
			else
			{
				card = Instantiate(cardFullHeroRef).GetComponent<CardDisplay>();
			}
			card.Setup(cardId);
			card.OnSelected += ShowUpgradePopup;
			card.btnSelect.overrideMessage = cardId;
			AddCard(card);
		}
	}

	public void ShowUpgradePopup(CardDisplay card)
	{
		// Unlocked cards get a callback that plays the upgrade effect on CONFIRM through a
		// CardDisplay_Full cast; locked cards open the popup without a callback.
		if (card.Data.Unlocked)
		{
			var popup = Instantiate(popupUpgradeRef).GetComponent<Popup_UpgradeCard>();
			popup.ShowWithCardInfo(card.CardId, true, -1, (result) => {
				if (result == PopupResult.CONFIRM)
					(card as CardDisplay_Full).ShowUpgradeEffect();
			});
		}
		else
		{
			var popup = Instantiate(popupUpgradeRef).GetComponent<Popup_UpgradeCard>();
			popup.ShowWithCardInfo(card.CardId, false, -1);
		}
	}

	public void AddCard(CardDisplay card)
	{
		Transform content = null;
		CharType charType = card.Data.charType;
		bool unlocked = card.Data.Unlocked;
		if (charType == CharType.TROOP)
		{
			content = unlocked ? transform_CardTroopUnlocked : transform_CardTroopLocked;
		}
		else
		{
			content = unlocked ? transform_CardHeroUnlocked : transform_CardHeroLocked;
		}
		card.transform.SetParent(content, false);
		// A second card with the same id replaces the earlier dictionary entry, but both displays
		// stay parented in the scene.
		AllCards[card.CardId] = card;
	}
}
