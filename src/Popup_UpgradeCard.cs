/*
 * Shows one card's details and, when allowed, its next-level upgrade. ShowWithCardInfo sets up the
 * card, labels and one stat bar per attribute, works out whether the player has enough cards and
 * gold, and wires the upgrade and use buttons. UpgradeCard either proceeds at once or first offers
 * to cover missing gold with diamonds. ProcessUpgrade closes this popup and hands off to
 * Popup_UpgradingCard. The caller's callback gets CANCEL from Close, EQUIP from the use button, or
 * CONFIRM once the upgrade popup finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PlayFab;
using BRIVETO;
using BRIVETO.UI;
using BRIVETO.Toast;
using BRIVETO.PlayFab;
using BRIVETO.Localization;
using TMPro;

public class Popup_UpgradeCard : Popup {

	[SerializeField] private Transform statGrid = null;
	[SerializeField] private TextMeshProUGUI txtClass = null;
	[SerializeField] private TextMeshProUGUI txtType = null;
	[SerializeField] private TextMeshProUGUI txtDesc = null;
	[SerializeField] private TMProRichText txtUpgradePrice = null;
	[SerializeField] private CardDisplay_Full card = null;
	[SerializeField] private Material matDisable = null;
	[SerializeField] private Button btnUpgrade = null;
	[SerializeField] private GameObject statBarRef = null;
	[SerializeField] private GameObject popUpgradingRef = null;
	[SerializeField] private Button btnUse = null;
	[SerializeField] private GameObject statBarExpRef = null;

	/// <summary>
	/// Can run twice for one popup: EquipCard sends EQUIP and then Close sends CANCEL.
	/// </summary>
	private Action<PopupResult> _callBack;

	bool _enoughGold;
	bool _enoughCard;
	/// <summary>
	/// Gold still missing; it is negative when gold exceeds the cost and is only read when
	/// _enoughGold is false.
	/// </summary>
	int _qtyNeed;

	public void ShowWithCardInfo(string cardId, bool canUpgrade, int displaylevel = -1, bool canEquip = false, Action<PopupResult> callback = null) {
		_hudDisplayFlag = MainHudDisplayFlag.ShowResourceBar;
		_callBack = callback;
		Show();

		card.Setup(cardId);
		// The card image falls back to its default material.
		card.imgCard.material = null;
		var info = card.Data;
		var cardTechModel = GameUtils.GetPlayer_TechModels(info.charType, info.charClass);
		// A positive displaylevel overrides the card's level for the title and the stat bars.
		if (displaylevel > 0) {
			info.level = displaylevel;
		}
		// A level of 0 or below uses the locked title phrase.
		if (info.level > 0) {
			txtTitle.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "name.format_with_level"; 
		} else {
			txtTitle.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "name.format_locked";
		}
		SetupLabel (info);

		var attributeAsset = CardAtributeAsset.Load(card.CardId);

		if (canUpgrade) {
			var nxtLvl = info.GetNextLevelData();
			txtUpgradePrice.text = nxtLvl.GoldCost.ToString();
			// With 8 cards against a requirement of 10, the button only toasts "10". With 300 gold
			// against a cost of 500, _qtyNeed is 200 and the price turns red.
			_enoughCard 	= info.cardCount >= nxtLvl.CardReq;
			_enoughGold 	= Player.Default.Gold >= nxtLvl.GoldCost;
			_qtyNeed 		= nxtLvl.GoldCost - Player.Default.Gold;

			for (int i = 0; i < attributeAsset.attributes.Count; i++) {
				var iAtribute = attributeAsset.attributes [i];
				var iTechModel = GameUtils.GetPlayer_TechModel (cardTechModel, iAtribute.techType);
				var iAttributesUI = Instantiate(statBarRef).GetComponent<AttributesCompoment>();
				iAttributesUI.transform.SetParent(statGrid, false);
				iAttributesUI.SetupCard(iAtribute, info.level, iTechModel, _enoughCard);
			}
			// An extra row shows the experience gained, in green.
			var exp = Instantiate(statBarExpRef).GetComponent<AttributesCompoment>();
			exp.txtValue.text = $"<color=green>+{nxtLvl.ExpGain}";
			exp.transform.SetParent(statGrid, false);

			if (_enoughCard) {
				// Only a card shortage blocks the button; a gold shortage is handled inside
				// UpgradeCard.
				btnUpgrade.onClick.AddListener(UpgradeCard);
			} else {
				btnUpgrade.onClick.AddListener(() => {
					Toast.Message("popup.upgrade_card.not_enough_card", nxtLvl.CardReq.ToString());
				});
			}

			if (!_enoughGold) {
				txtUpgradePrice.GetComponent<TextMeshProUGUI>().color = Color.red;
			}
		} else {
			for (int i = 0; i < attributeAsset.attributes.Count; i++) {
				var iAtribute = attributeAsset.attributes [i];
				var iTechModel = GameUtils.GetPlayer_TechModel (cardTechModel, iAtribute.techType);
				var iAttributesUI = Instantiate(statBarRef).GetComponent<AttributesCompoment>();
				// Locked cards, level 0 or below, show level 1 stats.
				int lvl = info.level <= 0 ? 1 : info.level;
				iAttributesUI.transform.SetParent(statGrid, false);
				iAttributesUI.SetupCard(iAtribute, lvl, iTechModel, false);
			}
			txtUpgradePrice.gameObject.SetActive(false);
			btnUpgrade.gameObject.SetActive(false);
			card.progressBar.gameObject.SetActive(false);
		}

		if (!canEquip) {
			btnUse.gameObject.SetActive(false);
		} else {
			btnUse.gameObject.SetActive(true);
			btnUse.interactable = true;
			// The equip runs in a coroutine so the close animation can play first.
			btnUse.onClick.AddListener (()=> { StartCoroutine(EquipCard()); });
		}
	}

	IEnumerator EquipCard() {
		// Waits 0.15 s after the Close trigger before reporting EQUIP and closing.
		GetComponent<Animator>().SetTrigger("Close");
		yield return new WaitForSeconds (0.15f);

		if (_callBack != null) {
			_callBack (PopupResult.EQUIP);
		}

		Close ();
	}

	/// <summary>
	/// Sets the title parameters, the rarity label and color, and the type label; a troop shows its
	/// class, while generals and advisors get their own phrase.
	/// </summary>
	void SetupLabel (CardDisplayModel data) {
		var name = Translator.Default.GetTranslation (data.name);
		txtTitle.GetComponent<LocalizationTextMeshProUGUI>().SetParams(name, data.level.ToString ());
		txtDesc.gameObject.GetComponent<LocalizationTextMeshProUGUI> ().PhraseName = data.desc;

		RarityInfoAsset rarity = null;
		switch (data.rarity) {
		case CardRarity.Common:     rarity = RarityInfoAsset.LoadAsset ("Rarity.Common.Troop"); break;
		case CardRarity.Rare:       rarity = RarityInfoAsset.LoadAsset ("Rarity.Rare.Troop"); break;
		case CardRarity.Epic:       rarity = RarityInfoAsset.LoadAsset ("Rarity.Epic.Troop"); break;
		case CardRarity.Legendary:  rarity = RarityInfoAsset.LoadAsset ("Rarity.Legendary.Troop"); break;
		}
		txtClass.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = rarity.Phrase;
		txtClass.color = rarity.TextColor;

		switch (data.charType) {
		case CharType.Troop:
			switch (data.charClass) {
			case CharClass.Inf: txtType.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "troop.infantry"; break;
			case CharClass.Skr: txtType.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "troop.archer";   break;
			case CharClass.Cav: txtType.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "troop.cavalry";  break;
			}
			break;
		case CharType.General:  txtType.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "troop.general"; break;
		case CharType.Advisor:  txtType.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = "troop.advisor"; break;
		}
	}

	/// <summary>
	/// Every close through this override reports CANCEL.
	/// </summary>
	public override void Close() {
		if (_callBack != null) {
			_callBack(PopupResult.CANCEL);
		}
		base.Close();
	}

	#region Upgrade

	/// <summary>
	/// The shortfall is converted to diamonds and confirmed; on CONFIRM only the diamond balance is
	/// checked, and nothing is deducted here.
	/// </summary>
	public void UpgradeCard() {
		if (_enoughGold)
		{
			ProcessUpgrade ();
		}
		else
		{
			var diamond = Converter.GoldToDiamond(_qtyNeed);
			Popup_Confirm.ShowWithMissingGold (_qtyNeed, (result) => {
				if (result == PopupResult.CONFIRM) {
					if (Player.Default.Diamond >= diamond)
					{
						ProcessUpgrade ();
					}
					else
					{
						Toast.Warning ("common.not_enough_diamond");
					}
                }
            });
        }
    }

    public void ProcessUpgrade()
    {
        // base.Close skips this class's Close, so no CANCEL is reported; CONFIRM comes later, from
        // the upgrading popup's callback.
        base.Close();
        var pop = Instantiate(popUpgradingRef).GetComponent<Popup_UpgradingCard>();
        pop.ShowWithCardId(card.CardId, () => {
            if (_callBack != null) {
                _callBack(PopupResult.CONFIRM);
            }
        });
    }

	#endregion
}
