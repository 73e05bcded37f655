/*
 * The small face of a card, as a deck summary shows it: the card's icon and name, from its card
 * asset. Hide takes it off the screen for an empty slot.
 */
using BRIVETO.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardDisplay_Simple : MonoBehaviour
{
    [SerializeField] private Image _imgIcon;
    [SerializeField] private TextMeshProUGUI _txtName;

    public void Setup(string cardId)
    {
        gameObject.SetActive(true);

        // A card with no asset still shows its id.
        CardAsset cardAsset = CardAsset.Load(cardId);
        string name = cardId;
        if (cardAsset != null)
        {
            _imgIcon.sprite = cardAsset.cardIcon;
            // The short name when the card has one, else its full name.
            string phrase = string.IsNullOrEmpty(cardAsset.shortName) ? cardAsset.displayName : cardAsset.shortName;
            if (!string.IsNullOrEmpty(phrase))
            {
                name = Translator.Default.GetTranslation(phrase);
            }
        }
        _txtName.text = name;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
