/*
 * Lets the player pick one of three attack decks or the defence deck, shows that deck's equipped
 * cards in fixed slots, lists every other card of each group, and swaps a listed card into its
 * slot. Show selects the first deck of the chosen mode. SelectDeck then loads the army from Player
 * data into the slots and builds the group lists from the card ids cached in AllCardIds. Tapping
 * any card opens the upgrade popup, and an equip result there runs EquipCard. Close turns the
 * slots back into an army, stores it for attack decks, and hands the deck id and army to the
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Popup_ManageCard : Popup
{
    [SerializeField] GameObject cardFullTroopRef;
    [SerializeField] GameObject cardFullHeroRef;
    [SerializeField] GameObject popupUpgradeRef;
    [SerializeField] Transform cardContent;

    /// <summary>
    /// Slots indexed by group: 0–2 are troops by class, 3 the general and 4 the advisor.
    /// LoadEquipCards fills six slots, but GetArmyDataFromDeck reads only 0–4.
    /// </summary>
    [SerializeField] CardDisplay_Full[] _equipedCards;
    /// <summary>
    /// One list parent per group index, each with an Animator that EquipCard sends "Hide".
    /// </summary>
    [SerializeField] Transform[] _cardGroups;
    /// <summary>
    /// Deck tab images; the defence deck highlights tab 0 just as attack deck 1 does.
    /// </summary>
    [SerializeField] Image[] _imgDecks;
    [SerializeField] Sprite _sprDeckNormal, _sprDeckSelect;

    [SerializeField] GameObject popup_typeInfo;

    /// <summary>
    /// Id of the loaded deck; SelectDeck compares against it, so choosing the same deck again does
    /// no work.
    /// </summary>
    private string _currentDeckId;
    private bool _isAttackMode;
    private Action<string, ArmyData_Server> _callback;

    static Popup_ManageCard _default;

    public List<List<string>> _allCardIds;

    /// <summary>
    /// Every card view built so far, keyed by card id; a later view with the same id replaces the
    /// earlier entry.
    /// </summary>
    public readonly Dictionary<string, CardDisplay> AllCards = new Dictionary<string, CardDisplay>();

    public static Popup_ManageCard Default { get => _default; }

    protected override void Awake()
    {
        base.Awake();
        _hudDisplayFlag = MainHudDisplayFlag.Bar_Level;
    }

    public void OnDeck1_Selected()
    {
        // Sprites change only when the deck really changed; tapping the open tab leaves them as
        // they are.
        if (SelectDeck(KEYS.ARMY.ATK_1))
        {
            _imgDecks[0].sprite = _sprDeckSelect;
            _imgDecks[1].sprite = _sprDeckNormal;
            _imgDecks[2].sprite = _sprDeckNormal;
        }
    }

    public void OnDeck2_Selected()
    {
        if (SelectDeck(KEYS.ARMY.ATK_2))
        {
            _imgDecks[0].sprite = _sprDeckNormal;
            _imgDecks[1].sprite = _sprDeckSelect;
            _imgDecks[2].sprite = _sprDeckNormal;
        }
    }

    public void OnDeck3_Selected()
    {
        if (SelectDeck(KEYS.ARMY.ATK_3))
        {
            _imgDecks[0].sprite = _sprDeckNormal;
            _imgDecks[1].sprite = _sprDeckNormal;
            _imgDecks[2].sprite = _sprDeckSelect;
        }
    }

    public void OnDeck1_DefSelected()
    {
        if (SelectDeck(KEYS.ARMY.DEF))
        {
            _imgDecks[0].sprite = _sprDeckSelect;
            _imgDecks[1].sprite = _sprDeckNormal;
            _imgDecks[2].sprite = _sprDeckNormal;
        }
    }

    public bool SelectDeck(string deckId)
    {
        Debug.Log("Current Deck:" + deckId);
        // Returning false tells the tab handlers to leave the highlight sprites alone and skips
        // rebuilding the slots and lists.
        if (deckId == _currentDeckId) return false;
        _currentDeckId = deckId;
        LoadCardsFromArmyId(_currentDeckId);
        return true;
    }

    protected override void Start()
    {
        _default = this;
        for (int i = 0; i < _equipedCards.Length; i++)
        {
            // Equipped slots route taps to the same upgrade popup as the list cards.
            _equipedCards[i].OnSelected += new Action<CardDisplay>((card) => ShowUpgradePopup(card));
            // Set once from the id the slot holds at Start; LoadEquipCards and EquipCard leave it
            // as is.
            _equipedCards[i].btnSelect.overrideMessage = _equipedCards[i].CardId;
        }
        base.Start();
    }

    /// <summary>
    /// Built on first use and kept for the popup's life: six buckets filled with the ids of
    /// non-hidden card assets whose id contains "Card.", placed by GetGroupIndex. GetGroupIndex
    /// returns only 0–4, so the sixth bucket stays empty and the range check always passes.
    /// </summary>
    protected List<List<string>> AllCardIds
    {
        get
        {
            if (_allCardIds == null)
            {
                _allCardIds = new List<List<string>>();
                for (int i = 0; i < 6; i++) _allCardIds.Add(new List<string>());
                var cardAssets = Resources.LoadAll<CardAsset>(Define.CardAssetFolder);

                foreach (var asset in cardAssets)
                {
                    if (!asset.Hidden && asset.CardId.Contains("Card."))
                    {
                        var index = GetGroupIndex(asset.CharType, asset.CharClass);
                        if (index > -1 && index < 6) _allCardIds[index].Add(asset.CardId);
                    }
                }
            }
            return _allCardIds;
        }
    }

    /// <summary>
    /// Troops go by class (Inf 0, Skr 1, Cav 2), General is 3 and Advisor 4. Any other type, or a
    /// troop of another class, falls through to 0.
    /// </summary>
    public int GetGroupIndex(CharType charType, CharClass charClass)
    {
        switch (charType)
        {
            case CharType.Troop:
                switch (charClass)
                {
                    case CharClass.Inf: return 0;
                    case CharClass.Skr: return 1;
                    case CharClass.Cav: return 2;
                }
                break;

            case CharType.General: return 3;
            case CharType.Advisor: return 4;
        }

        return 0;
    }

    /// <summary>
    /// equipIds must hold at least six entries, one per slot.
    /// </summary>
    public void LoadEquipCards(string[] equipIds)
    {
        for (int i = 0; i < 6; i++)
        {
            var id = equipIds[i];
            //Setup Equip content
            if (string.IsNullOrEmpty(id))
            {
                // An empty id hides the slot through its CanvasGroup and stops it taking taps;
                // Setup empties it, so it keeps no card of the previous deck.
                _equipedCards[i].Setup(id);
                _equipedCards[i].GetComponent<CanvasGroup>().alpha = 0;
                _equipedCards[i].GetComponent<CanvasGroup>().blocksRaycasts = false;
            }
            else
            {
                _equipedCards[i].GetComponent<CanvasGroup>().alpha = 1;
                _equipedCards[i].GetComponent<CanvasGroup>().blocksRaycasts = true;
                _equipedCards[i].Setup(id);
            }
            // Registered even when hidden, under whatever id the slot currently holds.
            AllCards[_equipedCards[i].CardId] = _equipedCards[i];
        }
    }

    /// <summary>
    /// Builds one group's list with a new card view for every id in the group except equipId, which
    /// already sits in the slot.
    /// </summary>
    public void LoadGroupCards(string equipId, int groupIndex)
    {
        // Groups 0–2 are troops and use the troop prefab; 3 and 4 use the hero prefab.
        var cardRef = groupIndex <= 2 ? cardFullTroopRef : cardFullHeroRef;
        var cardIds = AllCardIds[groupIndex];
        // The previous deck's list goes first, so a deck switch does not stack the lists.
        foreach (Transform child in _cardGroups[groupIndex]) Destroy(child.gameObject);
        var cards = new List<CardDisplay>();
        foreach (var asset in cardIds)
        {
            if (equipId != asset)
            {
                //Instantiate the card
                var card = Instantiate(cardRef).GetComponent<CardDisplay>();

                //Setup card
                card.Setup(asset);
                card.OnSelected += new Action<CardDisplay>((c) => ShowUpgradePopup(c));
                card.btnSelect.overrideMessage = asset;

                cards.Add(card);
                AllCards[card.CardId] = card;
            }
        }

        //Sort and Set Parent
        cards.Sort((x, y) => { return y.Data.Unlocked.CompareTo(x.Data.Unlocked); });
        // The sort above puts unlocked cards first, because true compares greater than false and y
        // is compared to x. Parenting in that order sets the on-screen order.
        var groupTransform = _cardGroups[groupIndex];
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].transform.SetParent(groupTransform, false);
        }
    }

    /// <summary>
    /// Runs on every real deck change. ids is read by index, as slots 0–5 and as groups 0–4.
    /// </summary>
    public void LoadCardsFromArmyId(string armyId)
    {
        var armyData = Player.GetData<ArmyData_Server>(armyId);
        var ids = GameUtils.GetCardDeck(armyData);

        LoadEquipCards(ids);

        for (int i = 0; i < 5; i++)
        {
            LoadGroupCards(ids[i], i);
        }
    }

    /// <summary>
    /// Opening always starts on attack deck 1 or on the defence deck, depending on the mode.
    /// </summary>
    public void Show(bool isAttackMode, Action<string, ArmyData_Server> callBack)
    {
        Show();
        _callback = callBack;
        _isAttackMode = isAttackMode;
        if (isAttackMode)
        {
            OnDeck1_Selected();
        }
        else
        {
            OnDeck1_DefSelected();
        }

    }

    /// <summary>
    /// Without a callback nothing is saved. With one, the army is rebuilt from the current slots.
    /// Only attack mode writes it to Player through SetArmySetup; defence mode just passes it to
    /// the callback.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (_callback != null)
        {
            var army = GetArmyDataFromDeck();
            if (_isAttackMode)
            {
                Player.Default.SetArmySetup(_currentDeckId, army);
            }
            _callback(_currentDeckId, army);
        }
    }

    /// <summary>
    /// A slot with no Data gives null, leaving that army position empty; otherwise the slot's data
    /// is copied into a new CharData_Server, which keeps the saved slot's troop count.
    /// </summary>
    private CharData_Server ConvertSlotToCharData(int index)
    {
        if (_equipedCards[index].Data != null)
        {
            var saved = Player.Default.GetArmySetup(_currentDeckId);
            var kept = new[] { saved.Infantry, saved.Skirmisher, saved.Cavalry, saved.General, saved.Advisor }[index];
            var charData = kept != null ? new CharData_Server(kept) : new CharData_Server();
            _equipedCards[index].Data.FillCharData(charData);
            return charData;
        }
        return null;
    }

    public ArmyData_Server GetArmyDataFromDeck()
    {
        var army = new ArmyData_Server();
        army.Inf = ConvertSlotToCharData(0);
        army.Skr = ConvertSlotToCharData(1);
        army.Cav = ConvertSlotToCharData(2);
        army.Gen = ConvertSlotToCharData(3);
        army.Adv = ConvertSlotToCharData(4);
        return army;
    }

    /// <summary>
    /// Locked cards get an info-only popup with no upgrade, no equip and no result handler.
    /// </summary>
    public void ShowUpgradePopup(CardDisplay card)
    {
        if (card.Data.Unlocked)
        {
            //Show Popup upgrade
            var popupUpgrade = Instantiate(popupUpgradeRef).GetComponent<Popup_UpgradeCard>();
            // isInDeck below is true when this card is not the one in its group's slot, so it is
            // true for cards that come from a list.
            var groupIndex = GetGroupIndex(card.Data.charType, card.Data.charClass);

            //Current card is in equiped where use equiped button
            var isInDeck = (_equipedCards[groupIndex].CardId != card.CardId);

            // Level cap by rarity; a rarity outside the switch keeps 13. Example: an Epic card at
            // level 7 may upgrade, but at level 8 it may not.
            var maxLevel = 13;
            switch (card.Data.rarity)
            {
                case CardRarity.Common: maxLevel = 13; break;
                case CardRarity.Rare: maxLevel = 11; break;
                case CardRarity.Epic: maxLevel = 8; break;
                case CardRarity.Legendary: maxLevel = 4; break;
            }
            var allowUpgrade = (card.Data.level < maxLevel);

            popupUpgrade.ShowWithCardInfo(card.CardId, allowUpgrade, -1, isInDeck, (result) =>
            {
                // CONFIRM (an upgrade done) plays the effect on the tapped view; EQUIP swaps the
                // tapped card into its slot.
                if (result == PopupResult.CONFIRM)
                {
                    ((CardDisplay_Full)card).ShowUpgradeEffect();
                }
                else if (result == PopupResult.EQUIP)
                {
                    StartCoroutine(EquipCard(card));
                }
            });
        }
        else
        {
            //Show Popup upgrade
            var popupUpgrade = Instantiate(popupUpgradeRef).GetComponent<Popup_UpgradeCard>();
            popupUpgrade.ShowWithCardInfo(card.CardId, false, -1, false, null);
        }


    }

    /// <summary>
    /// curId is read before the slot changes. If the slot was empty, the list card is destroyed.
    /// Otherwise the list card is reset to show the previously equipped card, so the two trade
    /// places.
    /// </summary>
    public IEnumerator EquipCard(CardDisplay card)
    {
        var index = GetGroupIndex(card.Data.charType, card.Data.charClass);
        var curId = _equipedCards[index].CardId;
        // Scrolls the lists back to the top before the hide animations.
        cardContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        for (int i = 0; i < _cardGroups.Length; i++)
        {
            _cardGroups[i].GetComponent<Animator>().SetTrigger("Hide");
        }
        // The waits let Hide start and then the slot's Equip animation play before the slot's
        // contents change.
        yield return new WaitForSeconds(0.1f);
        _equipedCards[index].GetComponent<Animator>().SetTrigger("Equip");
        yield return new WaitForSeconds(0.3f);

        _equipedCards[index].Setup(card.CardId);
        // Makes the slot visible in case it had been hidden as empty.
        _equipedCards[index].GetComponent<CanvasGroup>().alpha = 1;
        if (string.IsNullOrEmpty(curId))
        {
            card.transform.SetParent(null);
            Destroy(card.gameObject);
        }
        else
        {
            card.Setup(curId);
        }
    }

    public void ShowInfInfo()
    {
        LoadPopup("Inf");
    }

    public void ShowSkrInfo()
    {
        LoadPopup("Skr");
    }

    public void ShowCavInfo()
    {
        LoadPopup("Cav");
    }

    public void ShowGeneralInfo()
    {
        LoadPopup("General");
    }

    public void ShowAdvisorInfo()
    {
        LoadPopup("Advisor");
    }

    /// <summary>
    /// The clip name picks which type explanation Popup_TypeInfo shows.
    /// </summary>
    private void LoadPopup(string clipname)
    {
        var popup = Instantiate(popup_typeInfo).GetComponent<Popup_TypeInfo>();
        popup.Show(clipname);
    }
}
