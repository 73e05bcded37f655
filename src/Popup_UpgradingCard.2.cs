/*
 * Displays a card's level-up: its icon, current and next level, card count against the next
 * requirement, and growth for each attribute whose rate differs from 1. The completion callback
 * passed to ShowWithCardId runs when the popup closes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
public class Popup_UpgradingCard : Popup
{
	public Image imgCard;
	public Image imgCardMask;
	public TMPro.TextMeshProUGUI txtCurLevel;
	public TMPro.TextMeshProUGUI txtNxtLevel;
	public TMPro.TextMeshProUGUI txtCardName;
	public ProgressTextRunner cardCountRunner;
	public StatsUpgrade[] statsUpgrades;

	private Action _completedCallBack;

	public void ShowWithCardId(string cardId, Action callback = null)
	{
		base.Show();

		// += combines this callback with any earlier one, so each callback passed in runs on
		// Close.
		_completedCallBack  += callback;

        var data = CardDisplayModel.Create(cardId);
        imgCard.sprite      = data.cardIcon;
        imgCardMask.sprite  = data.cardIcon;
		
        txtCurLevel.GetComponent<LocalizationTextMeshProUGUI>().SetParams(data.level.ToString());

        txtNxtLevel.GetComponent<LocalizationTextMeshProUGUI>().SetParams((data.level + 1).ToString());

        txtCardName.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = data.name;

        var upgradeData = data.GetNextLevelData();
        // Example: a requirement of 20 gives the format "{0}/20" and a maximum of 20.
        cardCountRunner.format = "{0}/" + upgradeData.CardReq;
        cardCountRunner.maxValue = upgradeData.CardReq;

        var atrAsset = CardAtributeAsset.Load(data.id);
        var attributes = atrAsset.attributes;

        for (int i = 0; i < statsUpgrades.Length; i++)
        {
            // A slot is hidden when there is no attribute at its index or the attribute's
            // grownRate is within 0.0001 of 1.
            if(attributes.Count <= i || Math.Abs(attributes[i].Format.grownRate - 1f) < 0.0001)
            {
                statsUpgrades[i].gameObject.SetActive(false);
                continue;
            }

            var attrModel = attributes[i];
            statsUpgrades[i].Setup(attrModel, data.level);
        }
    }

    public override void Close()
    {
        base.Close();
		// The callback runs after base.Close.
		if(_completedCallBack != null)
			_completedCallBack.Invoke();
    } 
}
