/*
 * The card bar of the pre-battle screen: the player's cards (one for each filled slot of the
 * army: infantry, skirmishers, cavalry, general, advisor) and the enemy's cards (each troop and
 * general of its battle army, then its advisor), one side shown at a time. The player's troop
 * cards take taps that change their unit counts, reported to the listener given with the army;
 * SetCardOverSize tells them whether the army is full.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StageInfo_CardBar : MonoBehaviour
{
    [SerializeField] private GameObject _cardRef;
    [SerializeField] private Transform _playerCards;
    [SerializeField] private Transform _enemyCards;

    private List<CardBattle> _playerCardList = new List<CardBattle>();
    private List<CardBattle> _enemyCardList = new List<CardBattle>();
    private bool _isOverSize;
    /// <summary>
    /// Units a card starts with when it is placed in a conquer slot (Player_LoadArmy_Conquer).
    /// </summary>
    private int _fixedInitSize;

    public void Player_LoadArmy(ArmyData_Server armyData, UnityAction<CardBattle, int, int> onTroopCountChanged)
    {
        ClearCards(_playerCardList);

        AddPlayerCard(armyData.Inf, true, onTroopCountChanged);
        AddPlayerCard(armyData.Skr, true, onTroopCountChanged);
        AddPlayerCard(armyData.Cav, true, onTroopCountChanged);
        AddPlayerCard(armyData.Gen, false, onTroopCountChanged);
        AddPlayerCard(armyData.Adv, false, onTroopCountChanged);
    }

    /// <summary>
    /// The conquer slots, each starting with the blank card of armyData; a tap on a slot places the
    /// attack deck's card of that slot in it (a troop with the fixed starting units, a general
    /// alone) and tells the listener the old card's id and units and the new card.
    /// </summary>
    public void Player_LoadArmy_Conquer(ArmyData_Server armyData, UnityAction<string, int, CardBattle> onCardChanged)
    {
        ClearCards(_playerCardList);

        ArmyData_Server deck = Player.Default.GetArmySetup(KEYS.ARMY.ATK_1);
        AddConquerSlot(armyData.Inf, deck.Inf, onCardChanged);
        AddConquerSlot(armyData.Skr, deck.Skr, onCardChanged);
        AddConquerSlot(armyData.Cav, deck.Cav, onCardChanged);
        AddConquerSlot(armyData.Gen, deck.Gen, onCardChanged);
        AddConquerSlot(armyData.Adv, deck.Adv, onCardChanged);
    }

    public void Player_ShowCards(bool show)
    {
        _playerCards.gameObject.SetActive(show);
        if (show)
        {
            _enemyCards.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The player's card of charId, or null.
    /// </summary>
    public CardBattle Player_GetCard(string charId)
    {
        return _playerCardList.Find(card => card.CharId == charId);
    }

    public void Enemy_LoadArmy(ArmyData_Battle armyData)
    {
        ClearCards(_enemyCardList);

        for (int i = 0; i < armyData.charDatas.Count; i++)
        {
            CharData_Battle charData = armyData.charDatas[i];
            _enemyCardList.Add(CreateCard(_enemyCards, charData._charId, charData._level, charData._quantity, false, null));
        }

        CharData_Battle advisorData = armyData.advisorData;
        if (advisorData != null && !string.IsNullOrEmpty(advisorData._charId))
        {
            _enemyCardList.Add(CreateCard(_enemyCards, advisorData._charId, advisorData._level, advisorData._quantity, false, null));
        }
    }

    public void Enemy_ShowCards(bool show)
    {
        _enemyCards.gameObject.SetActive(show);
        if (show)
        {
            _playerCards.gameObject.SetActive(false);
        }
    }

    public void SetFixedInitSize(int initSize)
    {
        _fixedInitSize = initSize;
    }

    public void SetCardOverSize(bool isOverSize)
    {
        _isOverSize = isOverSize;
        for (int i = 0; i < _playerCardList.Count; i++)
        {
            _playerCardList[i].SetOverSize(isOverSize);
        }
    }

    private void AddPlayerCard(CharData_Server charData, bool editable, UnityAction<CardBattle, int, int> onTroopCountChanged)
    {
        if (charData == null || charData.IsEmpty())
        {
            return;
        }

        CardBattle card = CreateCard(_playerCards, charData.CharId, charData.Level, charData.Quantity, editable, onTroopCountChanged);
        card.SetOverSize(_isOverSize);
        _playerCardList.Add(card);
    }

    private void AddConquerSlot(CharData_Server blank, CharData_Server deckChar, UnityAction<string, int, CardBattle> onCardChanged)
    {
        CardBattle card = CreateCard(_playerCards, blank.CharId, blank.Level, blank.Quantity, false, null);
        _playerCardList.Add(card);
        card.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (deckChar == null || deckChar.IsEmpty() || card.CharId == deckChar.CharId)
            {
                return;
            }
            string oldCharId = card.CharId;
            int oldAmount = card.TroopCount;
            bool isTroop = deckChar.CharId.StartsWith("Troop.");
            card.Setup(deckChar.CharId, deckChar.Level, isTroop ? _fixedInitSize : 1, false, null);
            onCardChanged(oldCharId, oldAmount, card);
        });
    }

    private CardBattle CreateCard(Transform content, string charId, int level, int troopCount, bool editable, UnityAction<CardBattle, int, int> onTroopCountChanged)
    {
        GameObject cardObj = Instantiate(_cardRef, content, false);
        cardObj.SetActive(true);
        CardBattle card = cardObj.GetComponent<CardBattle>();
        card.Setup(charId, level, troopCount, editable, onTroopCountChanged);
        return card;
    }

    private void ClearCards(List<CardBattle> cards)
    {
        for (int i = 0; i < cards.Count; i++)
        {
            Destroy(cards[i].gameObject);
        }
        cards.Clear();
    }
}
