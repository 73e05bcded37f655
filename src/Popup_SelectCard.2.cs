/*
 * Base popup for choosing a card. Subclasses fill the list in OnLoadCards, which Start calls, and
 * pass a tapped display to OnSelected. That opens an equip menu under the card, and its use button
 * sends the card id to the callback given to Show, then closes the popup. Close itself then
 * invokes the same callback with an empty string.
 */
using DG.Tweening;
using BRIVETO.UI;
using BRIVETO.Utility.View;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup_SelectCard : Popup
{

	#region Fields

	[SerializeField]
	private GameObject _cardDisplay_MenuEquip;

	private Action<string> _callback;

	#endregion

	#region Unity methods

	protected override void Start ()
	{
		base.Start();
        OnLoadCards();
    }

    #endregion

    #region Methods

    public void Show(Action<string> callback = null)
    {
        base.Show();
        _callback = callback;
    }

    public override void Close()
    {
        base.Close();

        _callback?.Invoke(string.Empty);
    }

    protected virtual void OnLoadCards()
    {
        
    }

    protected void OnSelected(CardDisplay cardDisplay)
    {
        // Closes any menu that is already open, so only one is shown at a time.
        CardDisplay_MenuEquip.Close(null);
        var cardDisplayMenu = Instantiate(_cardDisplay_MenuEquip).GetComponent<CardDisplay_MenuEquip>();
		var rt = cardDisplayMenu.GetComponent<RectTransform>();

		cardDisplayMenu.Setup(cardDisplay.CardId);
		cardDisplayMenu.transform.SetParent(cardDisplay.transform, false);
		
		cardDisplayMenu.btnUse.GetComponent<TriggerButton>().OnButtonClicked.AddListener(()=> {
			var cardId = cardDisplay.CardId;
            _callback?.Invoke(cardId);
            Close();
            CardDisplay_MenuEquip.Close(null);
        });
    }

	#endregion
}
