/*
 * One card on screen: its icon and level, from the player's progress on it (Data). Setup shows a
 * card by id; an empty id leaves the view empty, with no Data and an empty CardId. A tap on
 * btnSelect raises OnSelected with this view.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardDisplay : MonoBehaviour
{
    public Image imgCard;
    public TextMeshProUGUI txtLevel;
    public TriggerButton btnSelect;

    public Action<CardDisplay> OnSelected;

    public CardDisplayModel Data { get; private set; }

    public string CardId
    {
        get { return Data != null ? Data.id : string.Empty; }
    }

    protected virtual void Awake()
    {
        btnSelect.OnButtonClicked.AddListener(() =>
        {
            if (OnSelected != null)
            {
                OnSelected(this);
            }
        });
    }

    public void Setup(string cardId)
    {
        Data = string.IsNullOrEmpty(cardId) ? null : CardDisplayModel.Create(cardId);
        RefreshUI();
    }

    /// <summary>
    /// Shows Data as it is now, so a change to it (a level, canSelect) shows after this call.
    /// </summary>
    public virtual void RefreshUI()
    {
        if (Data == null)
        {
            imgCard.sprite = null;
            txtLevel.text = string.Empty;
            return;
        }
        imgCard.sprite = Data.cardIcon;
        txtLevel.text = Data.Unlocked ? Data.level.ToString() : string.Empty;
    }
}
