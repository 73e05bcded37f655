/*
 * Conquer variant of the pre-battle screen, where the player starts from a blank setup and fills
 * slots card by card against an enemy army read from the battle data manager. OnStart loads
 * placeholder slots into the card bar, copies the enemy army into _enemyArmyData and adds the
 * enemy units to the preview one by one in a coroutine. Each card swap goes through OnCardChanged,
 * which removes the old character and adds the new one. NotifyUnitChanged keeps the fight button,
 * over-size flag and counter in step. OnStartClick hands both armies and the tech data to the
 * battle data manager and starts the battle.
 */
using System.Collections;
using System.Collections.Generic;
using BRIVETO.Data;
using UnityEngine;
using UnityEngine.UI;

public class StageInfoLayer_Conquer : StageInfoLayer {
    [SerializeField] private TMProUGUIText _txtPlayerUnit;
    [SerializeField] private Button _btnFight;

    private BattleType _battleType;
    private ArmyData_Server _currentArmyData;
    /// <summary>
    /// This value is passed to the card bar in OnStart, so SetInitCharSize only has an effect when
    /// called before OnStart runs.
    /// </summary>
    private int _initCharSize = 0;
    // ===================================================================== //
    #region MonoBehaviour

    protected override void OnStart () {
        base.OnStart ();
        _battleType = _battleDataMan.BattleType;
        _currentArmyData = Player.Default.GetArmySetup(KEYS.ARMY.ATK_1);

     
        // Every slot holds a placeholder id with level and quantity 0, so the player starts with
        // nothing selected; OnStartClick strips out the advisor placeholder id.
        ArmyData_Server emptyBlankData = new ArmyData_Server();

        emptyBlankData.Inf = new CharData_Server();
        emptyBlankData.Inf.CharId = "Troop.Inf.EmptyInf";
        emptyBlankData.Inf.Level = 0;
        emptyBlankData.Inf.Quantity = 0;

        emptyBlankData.Skr = new CharData_Server();
        emptyBlankData.Skr.CharId = "Troop.Skr.EmptySkr";
        emptyBlankData.Skr.Level = 0;
        emptyBlankData.Skr.Quantity = 0;

        emptyBlankData.Cav = new CharData_Server();
        emptyBlankData.Cav.CharId = "Troop.Cav.EmptyCav";
        emptyBlankData.Cav.Level = 0;
        emptyBlankData.Cav.Quantity = 0;

        emptyBlankData.Gen = new CharData_Server();
        emptyBlankData.Gen.CharId = "General.Inf.EmptyGen";
        emptyBlankData.Gen.Level = 0;
        emptyBlankData.Gen.Quantity = 0;

        emptyBlankData.Adv = new CharData_Server();
        emptyBlankData.Adv.CharId = "Advisor.None.EmptyAdv";
        emptyBlankData.Adv.Level = 0;
        emptyBlankData.Adv.Quantity = 0;

        _cardBar.SetFixedInitSize(_initCharSize);
        LoadPlayerConquerCardBar(emptyBlankData);

        // LoadEnemyArmy must run before the coroutine, which works through the
        // _enemyArmyData.charDatas list filled there.
        LoadEnemyArmy ();
        StartCoroutine(Delay_AddEnemy_Char(_enemyArmyData.charDatas));
    }
    #endregion

    public void SetInitCharSize(int initSize)
    {
        _initCharSize = initSize;
    }
    // ===================================================================== //
    #region BUTTON EVENT METHODS

    public void OnStartClick () {
        // The placeholder advisor is dropped so the battle gets no advisor rather than the
        // placeholder.
        if (_playerArmyData.advisorData != null && _playerArmyData.advisorData._charId == "Advisor.None.EmptyAdv") {
            _playerArmyData.advisorData = null;
        }

        ConstList<TechData> researchList = _researchManager.Player_GetAllTechData();

        List<TechData> playerEssence = new List<TechData>();
        List<TechData> enemyEssence = new List<TechData>();  //적측의 테크는 현재 비워두고 있음.

        // Only the tech entries that Fill_TechData_Valid accepts are passed on for the player.
        GameUtils.Fill_TechData_Valid(researchList, ref playerEssence);

        _battleDataMan.SetTechData(playerEssence, Team.Player);
        _battleDataMan.SetTechData(enemyEssence, Team.Enemy);

        _battleDataMan.SetArmyData (_playerArmyData, Team.Player);
        _battleDataMan.SetArmyData (_enemyArmyData, Team.Enemy);

        _battleDataMan.LimitRound = 0;

        _controller.StartBattle();
    }

    public void OnRetreatClick () {
        _controller.BackScene ();
    }
    #endregion

    // ===================================================================== //
    #region NOTIFY

    protected override void NotifyUnitChanged () {
        base.NotifyUnitChanged ();
        
        // The over-size flag is set once occupied size reaches the limit: with a limit of 20, a
        // total of 20 or more sets it.
        _cardBar.SetCardOverSize(_charSizeQuantity >= _charSizeTotal);
        
        bool unitExist = _charSizeQuantity > 0;
        // Fight is allowed only while some size is occupied; a lone general adds zero, so it does
        // not enable the button.
        _btnFight.interactable = unitExist;

        _txtPlayerUnit.text = string.Empty + _charSizeQuantity;
        // Replays the PopOut animation on every refresh.
        _txtPlayerUnit.GetComponent<Animator>().SetTrigger("PopOut");
    }
    #endregion

    // ===================================================================== //
    #region HELPER METHODS

    private void LoadEnemyArmy () {
        Team team = Team.Enemy;
        // Rebuilds the enemy army stored in the battle data manager into _enemyArmyData through
        // UpdateBattleHero, counting any general as exactly one; only troops and generals enter
        // charDatas.
        ArmyData_Battle armyData = _battleDataMan.GetArmyData(team);

        List<CharData_Battle> charDatas = armyData.charDatas;

        _cardBar.Enemy_LoadArmy (armyData);

        // Insert Char Data
        for(int i = 0, max = charDatas.Count; i < max; i++){
            CharData_Battle charData = charDatas [i];
            string charId = charData._charId;
            int level = charData._level;
            int amount = charData._quantity;

            CharType charType = charData._charType;
            CharClass charClass = charData._charClass;

            if (charType == CharType.General) {
                amount = 1;
            }

            if (charType == CharType.Troop || charType == CharType.General) {
                int addedCharSize = 0;

                // addedCharSize here only receives UpdateBattleHero's quantity output and is not
                // used afterwards.
                GameUtils.UpdateBattleHero(charId, charType, charClass, level, amount, ref _enemyArmyData.charDatas ,ref addedCharSize);
            }
        }

        CharData_Battle advisorData = armyData.advisorData;
        if (advisorData != null) {
            // The enemy advisor is copied into a fresh entry carrying only its id and level, with
            // quantity 1.
            SetAdvisor (team, advisorData._charId, advisorData._level);
        }

        // Sorting by the class's integer value sets the order in which the coroutine adds enemy
        // units; List.Sort is not stable, so entries of the same class may change places.
        _enemyArmyData.charDatas.Sort((a, b) =>
        {
            int aCharClass = (int)a._charClass;
            int bCharClass = (int)b._charClass;
            return aCharClass.CompareTo(bCharClass);
        }
        );
    }

    private void LoadPlayerConquerCardBar (ArmyData_Server armyData) {
        _cardBar.Player_LoadArmy_Conquer (armyData, OnCardChanged);
        _cardBar.Player_ShowCards (true);
    }

    private void OnCardChanged (string oldCharId, int oldAmount, CardBattle cardBattle) {
        // Passing 0 as the new amount makes ChangePlayerChar remove all oldAmount units of the old
        // card, at level 0.
        ChangePlayerChar(oldCharId, 0, oldAmount, 0);

        //리포지토리 변화 반영
        for (int i = 0; i < _playerArmyData.charDatas.Count; i++)
        {
            // Only the first entry with the old id is removed, and the loop stops there.
            CharData_Battle battleData = _playerArmyData.charDatas[i];
            if (battleData == null) continue;
            
            if (battleData._charId == oldCharId)
            {
                _playerArmyData.charDatas.RemoveAt(i);
                break;
            }
        }

        if (cardBattle.Data != null) 
        {
            // If Advisor
            if (cardBattle.Data.charType == CharType.Advisor)
            {
                // A level of 0 marks an empty advisor slot and clears the advisor.
                if (cardBattle.Level == 0)
                {
                    SetAdvisor(Team.Player, string.Empty, 0);
                }
                else
                {
                    SetAdvisor(Team.Player, cardBattle.CharId, cardBattle.Level);
                }
                // ChangePlayerChar at the top of the method has already run NotifyUnitChanged.
                return;
            }
            else
            {
                // The new card is added from zero with its full troop count.
                ChangePlayerChar(cardBattle.CharId, cardBattle.Data.level, 0, cardBattle.TroopCount);
            }
        }
    }

    private IEnumerator Delay_AddPlayer_Char(ArmyData_Server armyData)
    {
        // Waits about two frames, based on the current frame time, before adding.
        yield return new WaitForSeconds(Time.deltaTime * 2);
        Add_Or_Remove_PlayerChar(armyData, true);
    }

    private void Add_Or_Remove_PlayerChar(ArmyData_Server armyData, bool isAdd=true)
    {
        // With isAdd true each filled slot's Qty is added from zero, and with false it is removed
        // back to zero; the advisor is set or cleared instead.
        CharData_Server charInfo_Adv = armyData.Adv;
        CharData_Server charInfo_Gen = armyData.Gen;
        CharData_Server charInfo_Inf = armyData.Inf;
        CharData_Server charInfo_Skr = armyData.Skr;
        CharData_Server charInfo_Cav = armyData.Cav;

        if (charInfo_Adv != null && !charInfo_Adv.IsEmpty())
        {
            if (isAdd)
            {
                SetAdvisor(Team.Player, charInfo_Adv.CharId, charInfo_Adv.Level);
            }
            else
            {
                SetAdvisor(Team.Player, string.Empty, 0);
            }
        }
        if (charInfo_Gen != null && !charInfo_Gen.IsEmpty())
        {
            if (isAdd)
            {
                ChangePlayerChar(charInfo_Gen.CharId, charInfo_Gen.Level, 0, charInfo_Gen.Qty);
            }
            else
            {
                ChangePlayerChar(charInfo_Gen.CharId, charInfo_Gen.Level, charInfo_Gen.Qty, 0);
            }

        }
        if (charInfo_Inf != null && !charInfo_Inf.IsEmpty())
        {
            if (isAdd)
            {
                ChangePlayerChar(charInfo_Inf.CharId, charInfo_Inf.Level, 0, charInfo_Inf.Qty);
            }
            else
            {
                ChangePlayerChar(charInfo_Inf.CharId, charInfo_Inf.Level, charInfo_Inf.Qty, 0);
            }
        }
        if (charInfo_Skr != null && !charInfo_Skr.IsEmpty())
        {
            if (isAdd)
            {
                ChangePlayerChar(charInfo_Skr.CharId, charInfo_Skr.Level, 0, charInfo_Skr.Qty);
            }
            else
            {
                ChangePlayerChar(charInfo_Skr.CharId, charInfo_Skr.Level, charInfo_Skr.Qty, 0);
            }
        }
        if (charInfo_Cav != null && !charInfo_Cav.IsEmpty())
        {
            if (isAdd)
            {
                ChangePlayerChar(charInfo_Cav.CharId, charInfo_Cav.Level, 0, charInfo_Cav.Qty);
            }
            else
            {
                ChangePlayerChar(charInfo_Cav.CharId, charInfo_Cav.Level, charInfo_Cav.Qty, 0);
            }
        }
    }
    private IEnumerator Delay_AddEnemy_Char(List<CharData_Battle> charDatas)
    {
        Team team = Team.Enemy;
        // After the same short wait, each enemy entry joins the preview 0.2 seconds apart; Count
        // is read on every pass, so the loop follows the live list.
        yield return new WaitForSeconds(Time.deltaTime * 2);
        for (int i = 0; i < charDatas.Count; i++)
        {
            GameUtils.AddBattlePreviewChar(charDatas[i], _battle.GetArmyByTeam(team));
            yield return new WaitForSeconds(0.2f);
        }
    }
    #endregion
}
