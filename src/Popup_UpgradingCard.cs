/*
 * Shows the upgrade-in-progress popup for one card and sends the upgrade command to the server.
 * ShowWithCardId fills in the current and next level, the card requirement and the stat rows, then
 * pushes a required CloudScript command. The caller's callback is attached only when the reply
 * reports success, and it runs when the popup closes.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using BRIVETO;
using BRIVETO.Json;
using BRIVETO.PlayFab;

public class Popup_UpgradingCard : Popup {

	public Image imgCard;
	public Image imgCardMask;
	public TextMeshProUGUI txtCurLevel;
	public TextMeshProUGUI txtNxtLevel;
	public TextMeshProUGUI txtCardName;
	public ProgressTextRunner cardCountRunner;

	private Action _completedCallBack;

	// stats
	public StatsUpgrade[] statsUpgrades;

	public void ShowWithCardId(string cardId, Action callback = null) {
		Show();
		var cardInfo = CardDisplayModel.Create(cardId);
		imgCard.sprite = cardInfo.cardIcon;
		imgCardMask.sprite = cardInfo.cardIcon;
		txtCurLevel.GetComponent<LocalizationTextMeshProUGUI>().SetParams(cardInfo.level.ToString());
		txtNxtLevel.GetComponent<LocalizationTextMeshProUGUI>().SetParams((cardInfo.level + 1).ToString());
		txtCardName.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = cardInfo.name;

		var level = cardInfo.GetNextLevelData();
		// Doubled braces keep a literal {0}, so a requirement of 10 gives the format "{0}/10".
		cardCountRunner.format = $"{{0}}/{level.CardReq}" ;
		cardCountRunner.maxValue = level.CardReq;

		var attributeAsset = CardAtributeAsset.Load(cardInfo.id);
		var attributes = attributeAsset.attributes;
		for (int i = 0; i < statsUpgrades.Length; i++) {
			// A row is hidden when no attribute exists at its index or the attribute's growth rate
			// is within 0.0001 of 1.
			if ((attributes.Count <= i) || Math.Abs(attributes[i].Format.grownRate - 1f) < 0.0001) {
				statsUpgrades[i].gameObject.SetActive(false);
			} else {
				var attrib = attributes [i];
				statsUpgrades [i].Setup (attrib, cardInfo.level);
			}
		}

		// send upgrade card
		var cmd = new CloudScriptCommand {
			CommandKey = CMD.CARD.UPGRADE,
			Parameters = new Dictionary<string, string> { { "Id", cardId } }
		};
		// If the popup closes before a successful reply arrives, the callback never runs.
		cmd.CallBack = (obj) => {
			var reader = new JsonReader(obj);
			var success = reader.GetBool ("Success");
			if (success) {
				_completedCallBack += callback;
			}
		};
		Network.PushCommand(cmd, Network.Priority.Required);
	}

	public override void Close() {
		// The popup closes first, then the completion callback runs.
		base.Close();
		if (_completedCallBack != null) {
			_completedCallBack ();
		}
	}
}
