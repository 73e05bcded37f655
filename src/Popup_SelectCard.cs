/*
 * Base popup for choosing a card: subclasses fill the list in OnLoadCards after Start, and
 * OnSelected attaches a use menu to the tapped card whose button reports that card to the
 * callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup_SelectCard : Popup
{
    [SerializeField] GameObject _cardDisplay_MenuEquip;
    protected Action<CardDisplay> _callback;

    protected override void Start()
    {
        base.Start();
        OnLoadCards();
    }

    public void Show(Action<CardDisplay> callback = null)
    {
        base.Show();
        _callback = callback;
    }

    /// <summary>
    /// Closing always reports null, so after a card is used the callback gets the card and then
    /// null.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (_callback != null)
        {
            _callback(null);
        }
    }

    protected virtual void OnLoadCards()
    {
    }

    /// <summary>
    /// CardDisplay_MenuEquip.Close runs before a new menu is attached under the tapped card, and
    /// the new menu copies that card's canSelect flag.
    /// </summary>
    protected void OnSelected(CardDisplay cardDisplay)
    {
        //Close MenuEquip
        CardDisplay_MenuEquip.Close();
        //Create new menuequip
        var cardDisplayEquip = Instantiate(_cardDisplay_MenuEquip).GetComponent<CardDisplay_MenuEquip>();
        var rectTransform = cardDisplayEquip.GetComponent<RectTransform>();
        cardDisplayEquip.Setup(cardDisplay.CardId);
        cardDisplayEquip.transform.SetParent(cardDisplay.transform, false);
        cardDisplayEquip.Data.canSelect = cardDisplay.Data.canSelect;
        cardDisplayEquip.RefreshUI();
        cardDisplayEquip.btnUse.GetComponent<TriggerButton>().OnButtonClicked.AddListener(() =>
        {
            if (_callback != null)
            {
               
                _callback(cardDisplay);  
            }
            Close();
            CardDisplay_MenuEquip.Close();
        });
    }
}
