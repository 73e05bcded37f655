/*
 * The pre-battle screen in its defensive layout: the player sets the army that defends the
 * caravan ("Army.Defence"), shown on the right with the unit counts it was last saved with, and
 * no enemy. A tap on a card adds or removes one unit against the player level's army size. Save
 * stores the army (Player.SetArmySetup, which sends Cmd.Army.Update) and goes back; an army over
 * its limit is refused with a toast. Retreat goes back without saving.
 */
using BRIVETO.Toast;
using UnityEngine;
using UnityEngine.UI;

public class StageInfoLayer_Defensive : StageInfoLayer
{
    [SerializeField] private TMProUGUIText _txtPlayerUnit;
    [SerializeField] private Button _btnSave;

    // ===================================================================== //
    #region MonoBehaviour

    protected override void OnStart()
    {
        base.OnStart();

        LoadPlayerArmy(Player.Default.GetArmySetup(KEYS.ARMY.DEF));
    }
    #endregion

    // ===================================================================== //
    #region BUTTON EVENT METHODS

    public void OnSaveClick()
    {
        if (_charSizeQuantity > _charSizeTotal)
        {
            Toast.Message("stageinfo.army_over_size");
            return;
        }

        Player.Default.SetArmySetup(KEYS.ARMY.DEF, new ArmyData_Server(_playerArmyData));
        _controller.BackScene();
    }

    public void OnRetreatClick()
    {
        _controller.BackScene();
    }
    #endregion

    // ===================================================================== //
    #region NOTIFY

    protected override void NotifyUnitChanged()
    {
        base.NotifyUnitChanged();

        _cardBar.SetCardOverSize(_charSizeQuantity >= _charSizeTotal);
        _btnSave.interactable = _charSizeQuantity > 0;
        _txtPlayerUnit.text = _charSizeQuantity + "/" + _charSizeTotal;
    }
    #endregion
}
