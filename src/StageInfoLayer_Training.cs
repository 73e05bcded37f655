/*
 * The pre-battle screen of a training mission: the army the mission gives the player (with its
 * unit counts) against the mission's enemy army from the battle data manager, under the mission's
 * own size limit instead of the player level's. A tap on a card adds or removes one unit. Fight
 * hands both armies and the player's techs to the battle data manager and starts the training
 * battle, unless the army is over its limit (a toast says so); nothing is saved. Retreat goes
 * back.
 */
using System.Collections.Generic;
using BRIVETO.Data;
using BRIVETO.Toast;
using UnityEngine;
using UnityEngine.UI;

public class StageInfoLayer_Training : StageInfoLayer
{
    [SerializeField] private TMProUGUIText _txtPlayerUnit;
    [SerializeField] private Button _btnFight;

    private ArmyData_Server _playerArmy;
    private int _maxPlayerCharSize;

    // ===================================================================== //
    #region MonoBehaviour

    protected override void OnStart()
    {
        base.OnStart();

        LoadEnemyArmy();

        // The screen works on a copy, since selecting an army clears its troop counts.
        OnPlayerArmySelected(new ArmyData_Server((IArmyData)_playerArmy));
        SetTroopCount(_playerArmy.Inf);
        SetTroopCount(_playerArmy.Skr);
        SetTroopCount(_playerArmy.Cav);
        NotifyUnitChanged();
    }
    #endregion

    public void SetPlayerArmy(ArmyData_Server playerArmy)
    {
        _playerArmy = playerArmy;
    }

    public void SetMaxPlayerCharSize(int maxCharSize)
    {
        _maxPlayerCharSize = maxCharSize;
    }

    public override int OnGetPlayerArmyMaxSize(int lvl)
    {
        return _maxPlayerCharSize;
    }

    // ===================================================================== //
    #region BUTTON EVENT METHODS

    public void OnStartClick()
    {
        if (_charSizeQuantity > _charSizeTotal)
        {
            Toast.Message("stageinfo.army_over_size");
            return;
        }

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

    private void SetTroopCount(CharData_Server charData)
    {
        if (charData != null && !charData.IsEmpty())
        {
            CardBattle card = _cardBar.Player_GetCard(charData.CharId);
            if (card != null)
            {
                card.SetTroopCount(charData.Quantity);
            }
        }
    }

    /// <summary>
    /// Copies the enemy army of the battle data manager into _enemyArmyData, a general counting
    /// as one, shows its cards and lays its units out.
    /// </summary>
    private void LoadEnemyArmy()
    {
        ArmyData_Battle armyData = _battleDataMan.GetArmyData(Team.Enemy);
        _cardBar.Enemy_LoadArmy(armyData);

        _enemyArmyData.charDatas.Clear();
        for (int i = 0; i < armyData.charDatas.Count; i++)
        {
            CharData_Battle charData = armyData.charDatas[i];
            int amount = charData._charType == CharType.General ? 1 : charData._quantity;
            int addedQuantity = 0;
            GameUtils.UpdateBattleHero(charData._charId, charData._charType, charData._charClass, charData._level, amount, ref _enemyArmyData.charDatas, ref addedQuantity);
        }

        CharData_Battle advisorData = armyData.advisorData;
        SetAdvisor(Team.Enemy, advisorData != null ? advisorData._charId : string.Empty, advisorData != null ? advisorData._level : 0);

        ArmyPreview enemyArmy = _battle.GetArmyByTeam(Team.Enemy);
        for (int i = 0; i < _enemyArmyData.charDatas.Count; i++)
        {
            GameUtils.AddBattlePreviewChar(_enemyArmyData.charDatas[i], enemyArmy);
        }
    }
    #endregion
}
