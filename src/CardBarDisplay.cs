/*
 * One side's cards on the battle screen: an item for each troop and general of the army, showing
 * its name, level and quantity. Tapping an item tells the listener given with the army, if any.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each LoadArmy replaces every card from the previous load.
/// </summary>
public class CardBarDisplay : MonoBehaviour
{
    /// <summary>
    /// Cloned for each character; when unset, each card is a bare object holding only a text.
    /// </summary>
    [SerializeField]
    private GameObject _cardRef;

    /// <summary>
    /// Parent of the cards; this component's own transform when unset.
    /// </summary>
    [SerializeField]
    private Transform _content;

    private Team _team;
    private List<GameObject> _cards = new List<GameObject>();

    public Team Team
    {
        get { return _team; }
    }

    public void LoadArmy(Team team, ArmyData_Battle army, UnityAction<CharData_Battle> onCardClicked)
    {
        _team = team;

        // Destroy takes effect at frame end, so old and new cards share this frame.
        for (int i = 0; i < _cards.Count; i++)
        {
            Destroy(_cards[i]);
        }
        _cards.Clear();

        Transform content = _content != null ? _content : transform;
        for (int i = 0; i < army.charDatas.Count; i++)
        {
            // A fresh local on each pass, so each button's listener passes its own character.
            CharData_Battle charData = army.charDatas[i];
            GameObject card;
            if (_cardRef != null)
            {
                card = Instantiate(_cardRef, content, false);
            }
            else
            {
                card = new GameObject();
                card.transform.SetParent(content, false);
                card.AddComponent<TextMeshProUGUI>();
            }
            card.name = charData._charId;
            // Activated so cards cloned from an inactive template still show.
            card.SetActive(true);

            TextMeshProUGUI text = card.GetComponentInChildren<TextMeshProUGUI>();
            if (text != null)
            {
                // E.g. name Archer, level 3, quantity 20 gives "Archer Lv.3 x20".
                text.text = charData._charName + " Lv." + charData._level + " x" + charData._quantity;
            }

            Button button = card.GetComponentInChildren<Button>();
            // Without a listener or a Button, a tap on the card does nothing.
            if (button != null && onCardClicked != null)
            {
                button.onClick.AddListener(() => onCardClicked(charData));
            }
            _cards.Add(card);
        }
    }
}
