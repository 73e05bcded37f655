/*
 * The pre-battle screen of an attack (campaign or arena): the enemy army read from the battle
 * data manager, laid out at once, and one of the player's attack decks ("Army.Attack.N", as many
 * as the profile allows) with the unit counts it was last saved with. The deck button opens the
 * deck selection; another deck takes the place of the current one's units. A tap on a card adds
 * or removes one unit; the counter shows the army size used against the player level's limit,
 * and a full army takes no more units. Fight saves the deck's counts (Player.SetArmySetup, which
 * sends Cmd.Army.Update), hands both armies and the player's techs to the battle data manager
 * and starts the battle; an army over its limit is refused with a toast. Retreat goes back. An
 * arena raid's enemy is the opponent scouted on the way in, with the stakes on the raid reward
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using BRIVETO.Data;
using BRIVETO.Json;
using BRIVETO.Toast;
using UnityEngine;
using UnityEngine.UI;

public class StageInfoLayer_Offensive : StageInfoLayer
{
    [SerializeField] private TMProUGUIText _txtPlayerUnit;
    [SerializeField] private Button _btnFight;

    private DeckSelectionUI _deckSelectionUI;
    private string _currentDeckId;

    // ===================================================================== //
    #region MonoBehaviour

    protected override void OnStart()
    {
        base.OnStart();

        if (_battleDataMan.BattleType == BattleType.Arena)
        {
            StartCoroutine(LoadScoutedArmy());
        }
        else
        {
            LoadEnemyArmyPreview();
        }

        _deckSelectionUI.SetAutoDestroy(false);
        _deckSelectionUI.SetDeckSelectedListener(OnDeckSelected);

        SelectDeck(KEYS.ARMY.ATK_1);
    }
    #endregion

    public void SetDeckSelectionUI(DeckSelectionUI deckSelectionUI)
    {
        _deckSelectionUI = deckSelectionUI;
    }

    // ===================================================================== //
    #region BUTTON EVENT METHODS

    public void OnDecksClick()
    {
        _deckSelectionUI.gameObject.SetActive(true);
        _deckSelectionUI.SetArmyDatas(GetDeckModels());
    }

    public void OnStartClick()
    {
        if (_charSizeQuantity > _charSizeTotal)
        {
            Toast.Message("stageinfo.army_over_size");
            return;
        }

        Player.Default.SetArmySetup(_currentDeckId, new ArmyData_Server(_playerArmyData));

        ConstList<TechData> researchList = _researchManager.Player_GetAllTechData();
        List<TechData> playerEssence = new List<TechData>();
        GameUtils.Fill_TechData_Valid(researchList, ref playerEssence);
        _battleDataMan.SetTechData(playerEssence, Team.Player);

        _battleDataMan.SetArmyData(_playerArmyData, Team.Player);
        _battleDataMan.SetArmyData(_enemyArmyData, Team.Enemy);
        _battleDataMan.LimitRound = 0;

        _controller.StartBattle();
    }

    public void OnRetreatClick()
    {
        _controller.Back();
    }
    #endregion

    // ===================================================================== //
    #region NOTIFY

    protected override void NotifyUnitChanged()
    {
        base.NotifyUnitChanged();

        _cardBar.SetCardOverSize(_charSizeQuantity >= _charSizeTotal);
        _btnFight.interactable = _charSizeQuantity > 0;
        _txtPlayerUnit.text = _charSizeQuantity + "/" + _charSizeTotal;
    }
    #endregion

    // ===================================================================== //
    #region HELPER METHODS

    private void OnDeckSelected(DeckModel deckModel)
    {
        if (deckModel != null)
        {
            SelectDeck(deckModel._deckId);
        }
    }

    /// <summary>
    /// Takes the current deck's units off the field, then lays out the deck deckId: its cards in
    /// the card bar and, through them, the unit counts it was saved with.
    /// </summary>
    private void SelectDeck(string deckId)
    {
        List<CharData_Battle> current = new List<CharData_Battle>(_playerArmyData.charDatas);
        for (int i = 0; i < current.Count; i++)
        {
            ChangePlayerChar(current[i]._charId, current[i]._level, current[i]._quantity, 0);
        }
        _charSizeQuantity = 0;

        _currentDeckId = deckId;
        LoadPlayerArmy(Player.Default.GetArmySetup(deckId));
    }

    private List<DeckModel> GetDeckModels()
    {
        string[] deckIds = { KEYS.ARMY.ATK_1, KEYS.ARMY.ATK_2, KEYS.ARMY.ATK_3 };
        int deckCount = Player.Default.Profile.MaxAttackDeck;

        List<DeckModel> deckModels = new List<DeckModel>();
        for (int i = 0; i < deckCount; i++)
        {
            deckModels.Add(new DeckModel(i + 1, deckIds[i], Player.Default.GetArmySetup(deckIds[i])));
        }
        return deckModels;
    }

    /// <summary>
    /// An arena raid's opponent is the one the scout sent on the way here finds (Spy): once it
    /// answers, its profile and stakes become the defender data and its defence army the enemy
    /// army. A scout that found nobody goes back with a toast.
    /// </summary>
    private IEnumerator LoadScoutedArmy()
    {
        _raidRewardHud.gameObject.SetActive(false);
        while (Spy.Scouting)
        {
            yield return null;
        }

        JsonReader data = new JsonReader(Spy.Result).Get("Data");
        ScoutData scoutData = data == null ? null : data.Deserialize<ScoutData>("ScoutData");
        if (scoutData == null)
        {
            Toast.Message("stageinfo.no_opponent");
            _controller.Back();
            yield break;
        }

        _battleDataMan.DefenderId = scoutData.DefenderProfile.PlayfabId;
        _battleDataMan.DefenderData = scoutData;
        _battleDataMan.SetArmyData(new ArmyData_Battle(data.Deserialize<ArmyData_Server>("ArmyData")), Team.Enemy);
        _raidRewardHud.gameObject.SetActive(true);
        _raidRewardHud.SetBattleType(BattleType.Arena);
        _raidRewardHud.UpdateUI(scoutData);
        LoadEnemyArmyPreview();
    }
    #endregion
}
