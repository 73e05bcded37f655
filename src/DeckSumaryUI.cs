/*
 * Summary card for one deck. SetDeckArmy stores the model, shows its deck number and fills five
 * card slots from the army's Inf, Skr, Cav, Gen and Adv entries. OnClick raises the stored model
 * to every registered listener.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DeckSumaryUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _txtDeckNumber;

    [SerializeField] private CardDisplay_Simple _card_Inf;
    [SerializeField] private CardDisplay_Simple _card_Skr;
    [SerializeField] private CardDisplay_Simple _card_Cav;
    [SerializeField] private CardDisplay_Simple _card_Gen;
    [SerializeField] private CardDisplay_Simple _card_Adv;

    private DeckModel _deckModel;

    public void SetDeckArmy(DeckModel model)
    {
        _deckModel = model;

        var armyData = _deckModel._armyData;
        var deckNumber = _deckModel._deckNumber;
        _txtDeckNumber.text = string.Empty + deckNumber;

        SetCard(armyData.Inf, _card_Inf);
        SetCard(armyData.Skr, _card_Skr);
        SetCard(armyData.Cav, _card_Cav);
        SetCard(armyData.Gen, _card_Gen);
        SetCard(armyData.Adv, _card_Adv);
    }

    public void SetDeckSelectedListener(UnityAction<DeckModel> listener)
    {
        _onDeckSelected.AddListener(listener);
    }

    public void OnClick()
    {
        // Before SetDeckArmy has run, this passes null.
        _onDeckSelected.Invoke(_deckModel);
    }

    private void SetCard(CharData_Server charData, CardDisplay_Simple cardSimple)
    {
        // A slot is hidden when its entry is null, has an empty char id, or names a character
        // whose asset cannot be loaded. The last case also logs a warning.
        if (charData != null && string.IsNullOrEmpty(charData.CharId) == false)
        {
            var charicter = CharacterAsset.LoadCharacter(charData.CharId);
            if (charicter == null)
            {
                Debug.LogWarning("Null asset: " + charData.CharId);
                cardSimple.Hide();
                return;
            }
            // Cards are set up by the character asset's card id, not by the char id itself.
            string cardId = charicter._cardId;
            cardSimple.Setup(cardId);
        }
        else
        {
            cardSimple.Hide();
        }
    }

    public class OnDeckSelected : UnityEvent<DeckModel> { }
    private OnDeckSelected _onDeckSelected = new OnDeckSelected();
}
