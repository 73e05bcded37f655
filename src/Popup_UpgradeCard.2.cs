/*
 * Shows a card's details and stats and, when allowed, lets the player upgrade it. ShowWithCardInfo
 * fills the labels and one stat bar per attribute. When upgrading is allowed, it also works out
 * whether the player has enough cards and gold and wires the upgrade button. UpgradeCard pays with
 * gold or, after a confirmation, checks diamonds; ProcessUpgrade then swaps this popup for the
 * upgrading popup and sends the upgrade command. Close reports CANCEL, while a completed upgrade
 * reports CONFIRM through the upgrading popup's callback.
 */
using Doozy.Engine.UI;
using DG.Tweening;
using BRIVETO.Localization;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using BRIVETO.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Popup_UpgradeCard : Popup
{

	#region Fields

	[SerializeField]
	private Transform statGrid;
	[SerializeField]
	private TMPro.TextMeshProUGUI txtClass;
	[SerializeField]
	private TMPro.TextMeshProUGUI txtType;
	[SerializeField]
	private TMPro.TextMeshProUGUI txtDesc;
	[SerializeField]
	private TMProRichText txtUpgradePrice;
	[SerializeField]
	private TMPro.TextMeshProUGUI txtXpGained;
	[SerializeField]
	private CardDisplay_Full card;
	[SerializeField]
	private Material matDisable;
	[SerializeField]
	private Button btnUpgrade;

	[SerializeField]
	private GameObject statBarRef;
	[SerializeField]
	private GameObject popUpgradingRef;

	private Action<PopupResult> _callBack;

	/// <summary>
	/// These are set only when ShowWithCardInfo runs with canUpgrade; UpgradeCard reads _enoughGold
	/// and _qtyNeed.
	/// </summary>
	private bool _enoughGold;
	private bool _enoughCard;
	/// <summary>
	/// The gold shortfall: a cost of 500 with 320 gold gives 180. It is negative when gold suffices
	/// and is then not used.
	/// </summary>
	private int _qtyNeed;

	#endregion

	#region Methods

	public void ShowWithCardInfo(string cardId, bool canUpgrade, int displaylevel = -1, Action<PopupResult> callback = null)
	{
		_hudDisplayFlag = MainHudDisplayFlag.ShowResourceBar;
		base.Show();

		_callBack = callback;

		card.Setup(cardId);
		card.imgCard.material = null;

		var cardData = card.Data;
		// A positive displaylevel replaces the level on the card's data before the labels and stat
		// bars read it.
		if(displaylevel > 0)
			cardData.level = displaylevel;

		// Level 0 selects the locked title format.
		if (cardData.level > 0)
			txtTitle.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "name.format_with_level";
		else
			txtTitle.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "name.format_locked";

		SetupLabel(cardData);


		var atrAsset = CardAtributeAsset.Load(card.CardId);


		if (canUpgrade)
		{
			var nxtLvl = cardData.GetNextLevelData();
			txtUpgradePrice.text = nxtLvl.GoldCost.ToString();
			_enoughCard = cardData.cardCount >= nxtLvl.CardReq;
			_enoughGold = Player.Default.Gold >= nxtLvl.GoldCost;
			// Example: a cost of 500 with 800 gold gives -300; this value is only used on the path
			// where gold is short.
			_qtyNeed = nxtLvl.GoldCost - Player.Default.Gold;

			for (int i = 0; i < atrAsset.attributes.Count; i++)
			{
				var item = Instantiate(statBarRef).GetComponent<AttributesCompoment>();
				item.transform.SetParent(statGrid, false);

				// Each stat bar gets the current level and whether the player holds enough cards.
				item.Setup(atrAsset.attributes[i], cardData.level, _enoughCard);
			}

			txtXpGained.text = nxtLvl.ExpGain.ToString();

			// Without enough cards, the button only shows a toast naming the required count, so
			// UpgradeCard can only be reached when cards suffice.
			if(_enoughCard)
			{
				btnUpgrade.onClick.AddListener(UpgradeCard);
			}
            else
            {
				btnUpgrade.onClick.AddListener(()=> {
					Toast.Message("popup.upgrade_card.not_enough_card", nxtLvl.CardReq.ToString());
				});
            }

            // A gold shortage only turns the price red; the button still leads to UpgradeCard,
            // which offers the diamond path.
            if (!_enoughGold)
            {
                txtUpgradePrice.GetComponent<TMPro.TextMeshProUGUI>().color = Color.red;
            }
		}
		else
		{
			for (int i = 0; i < atrAsset.attributes.Count; i++)
			{
				var item = Instantiate(statBarRef).GetComponent<AttributesCompoment>();
				item.transform.SetParent(statGrid, false);
				if (cardData.level == 0)
				{
					// Locked cards at level 0 show their stats as at level 1.
					item.Setup(atrAsset.attributes[i], 1, false);
				}
				else
				{
					item.Setup(atrAsset.attributes[i], cardData.level, false);
				}				
			}

            // In view-only mode, the price, XP, upgrade button and progress bar are hidden.
            txtUpgradePrice.gameObject.SetActive(false);
            txtXpGained.gameObject.SetActive(false);
            btnUpgrade.gameObject.SetActive(false);
            card.progressBar.gameObject.SetActive(false);
        }		
	}

	private void SetupLabel(CardDisplayModel data)
	{
		var cardName = Translator.Default.GetTranslation(data.name);

		txtTitle.GetComponent<LocalizationTextMeshProUGUI>().SetParams(cardName, data.level.ToString());
        txtDesc.gameObject.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = data.desc;


		RarityInfoAsset rarityInfoAsset = null;

		// Maps the rarity to the key of its rarity asset, which supplies the class label's phrase
		// and colour.
		switch (data.rarity)
		{
			case CardRarity.Common: rarityInfoAsset = RarityInfoAsset.LoadAsset("Rarity.Common.Troop", null);
				break;
			case CardRarity.Rare: rarityInfoAsset = RarityInfoAsset.LoadAsset("Rarity.Rare.Troop", null);
				break;
			case CardRarity.Epic: rarityInfoAsset = RarityInfoAsset.LoadAsset("Rarity.Epic.Troop", null);
				break;
			case CardRarity.Legendary: rarityInfoAsset = RarityInfoAsset.LoadAsset("Rarity.Legendary.Troop", null);
				break;
		}

		txtClass.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = rarityInfoAsset.Phrase;
		txtClass.color = rarityInfoAsset.TextColor;

		switch (data.charType)
		{
			case CharType.Troop: txtType.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "troop.troop";
				break;
			case CharType.General: txtType.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "troop.general";
				break;
			case CharType.Advisor: txtType.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "troop.advisor";
				break;
		}
	}

	public override void Close()
	{		
		// CANCEL is sent on every close that goes through this override.
		if (_callBack != null)
			_callBack.Invoke(PopupResult.CANCEL);
		base.Close();
	}

	public void UpgradeCard()
	{
		if(_enoughGold)
		{
			ProcessUpgrade();
		}
		else
		{
			// The shortfall is converted to diamonds before the confirmation; the lambda captures
			// that amount.
			var costDia = Converter.GoldToDiamond(_qtyNeed);

			Popup_Confirm.ShowWithMissingGold(_qtyNeed, (result) =>
			{				
				// Only CONFIRM continues; any other result does nothing.
				if ((PopupResult)result == PopupResult.CONFIRM)
				{
					if (Player.Default.Diamond >= costDia)
					{
						ProcessUpgrade();
					}
					else
                    {
                        Toast.Warning("common.not_enough_diamond");
                    }
				}
			});							
		}				
	}

	public void ProcessUpgrade()
	{
		var popup = Instantiate(popUpgradingRef).GetComponent<Popup_UpgradingCard>();
		// Calling base.Close skips this class's Close, so no CANCEL is sent; CONFIRM comes instead
		// when the upgrading popup closes.
		base.Close();
		popup.ShowWithCardId(card.CardId, () =>
		{
			if (_callBack != null)
				_callBack.Invoke(PopupResult.CONFIRM);
		}
		);

		// The command carries only the card id and is pushed right after the upgrading popup is
		// shown.
		var cloudCommand = new CloudScriptCommand()
		{
			CommandKey = CMD.CARD.UPGRADE,
			Parameters = new Dictionary<string, string>()
			{
				{"Id", card.CardId },
			}
		};

		PlayFabClient.PushCommand(cloudCommand);
	}
	#endregion
}
