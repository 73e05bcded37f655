/*
 * One card shown in a list: Setup takes the card id and shows the card's icon and name; a tap
 * raises OnSelected with this display.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CardDisplay : MonoBehaviour
{
    [SerializeField] private Image _imgIcon;
    [SerializeField] private Text _txtName;

    public event Action<CardDisplay> OnSelected;

    public CardDisplayModel Data { get; private set; }

    public string CardId
    {
        get { return Data != null ? Data.id : string.Empty; }
    }

    public void Setup(string cardId)
    {
        Data = CardDisplayModel.Create(cardId);
        CardAsset asset = CardAsset.Load(cardId);
        if (asset != null)
        {
            _imgIcon.sprite = asset.cardIcon;
            _txtName.text = asset.displayName;
        }
    }

    public void OnClick()
    {
        if (OnSelected != null)
        {
            OnSelected(this);
        }
    }
}
