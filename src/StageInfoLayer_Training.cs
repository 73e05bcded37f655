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

        LoadEnemyArmyPreview();
        LoadPlayerArmy(_playerArmy);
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
}
