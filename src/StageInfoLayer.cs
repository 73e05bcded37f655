/*
 * Base pre-battle screen that keeps two views of the player's army in step: the ArmyData_Battle
 * lists later handed to the battle, and the BattlePreview army shown on screen. OnAwake caches the
 * data managers, and OnAttachController and OnPostAwake take the controller and its preview.
 * OnStart then sets the size limit from the player's level and wires the tooltip, hint and info
 * buttons. Card bar changes reach ChangePlayerChar, which routes through AddChar or RemoveChar and
 * accumulates occupied size in _charSizeQuantity. _cardBar is only assigned by SetCardBar, so that
 * call must come before any card-bar method.
 */
using Formation;
using UnityEngine;
using UnityEngine.UI;
using DataMan = DataManagement;

public class StageInfoLayer : Layer {
    #region VARIABLES

    [SerializeField] protected Button _troopToolTip;
    [SerializeField] protected Transform _troopToolTipPos;
    [SerializeField] protected RaidRewardHud _raidRewardHud;
    [SerializeField] protected Button _btnPlayerInfo;
    [SerializeField] protected Button _btnEnemyInfo;

    protected StageInfo_CardBar _cardBar;
    protected BattlePreview _battle;
    protected StageInfoController _controller;
    /// <summary>
    /// Army size occupied by the player's units, where generals add nothing; 0 means none, which
    /// shows the hint.
    /// </summary>
    protected int _charSizeQuantity;
    /// <summary>
    /// Maximum army size for the player's level, set once in OnStart.
    /// </summary>
    protected int _charSizeTotal;
    protected DataMan _dm;
    protected DatabaseManager _dbMan;
    protected BattleDataManager _battleDataMan;
    protected ResearchManager _researchManager;
    protected HintUI _hint;

    /// <summary>
    /// Battle-side army data: charDatas holds troops and generals, while the advisor is kept
    /// separately in advisorData.
    /// </summary>
    protected ArmyData_Battle _playerArmyData = new ArmyData_Battle();
    protected ArmyData_Battle _enemyArmyData = new ArmyData_Battle();

    // ===================================================================== //
    #region MonoBehaviour

    protected override void OnAwake () {
        base.OnAwake();
        _dm = DataMan.Instance;
        _dbMan = _dm.DatabaseManager;
        _battleDataMan = _dm.BattleDataManager;
        _researchManager = _dm.ResearchManager;
    }

    protected override void OnPostAwake () {
        // _controller is already set here because Layer.PostAwake calls OnAttachController right
        // before this hook.
        _battle = _controller.Battle;
    }

    protected override void OnStart () {
        Formation.NodeManager.Instance.Clear();
        int playerLevel = Player.Default.Profile.Level;
        _charSizeTotal = OnGetPlayerArmyMaxSize (playerLevel);

        if(_troopToolTip != null && _troopToolTipPos != null)
        {
            _troopToolTip.onClick.AddListener(delegate() {
                BRIVETO.UI.GameCanvas.Default.ShowResourceInfo(_troopToolTipPos.position, "info.troopsize");
            });
        }

        GameObject hintRef = _battleDataMan.HintRef;
        if(hintRef != null){
            // The hint is parented to this layer with its local layout kept; without a hint prefab
            // _hint stays null and NotifyUnitChanged skips it.
            GameObject hintGO = Instantiate (hintRef, transform, false);
            _hint = hintGO.GetComponent<HintUI> ();
        }

        // Raid Reward
        ScoutData defenderData = _battleDataMan.DefenderData;

        // The reward panel shows only for Arena battles that have defender data; every other case
        // hides it.
        if (_raidRewardHud != null) {
            if (_battleDataMan.BattleType == BattleType.Arena)
            {
                if (defenderData != null) {
                    _raidRewardHud.UpdateUI(_battleDataMan.DefenderData);
                }
                else {
                    _raidRewardHud.gameObject.SetActive(false);
                }
            }
            else {
                _raidRewardHud.gameObject.SetActive(false);
            }
        }

        // PreviewArmy Info View
        if (_btnPlayerInfo != null)
        { 
            _btnPlayerInfo.GetComponent<TriggerButton>().OnButtonClicked.AddListener(OnShowPlayerCardsClick);
        }

        if (_btnEnemyInfo != null)
        {
            _btnEnemyInfo.GetComponent<TriggerButton>().OnButtonClicked.AddListener(OnShowEnemyCardsClick);
        }
    }

    protected override void OnAttachController (BaseController controller) {
        // This is a hard cast, so a controller of any other type throws InvalidCastException here.
        _controller = (StageInfoController)controller;
    }

    #endregion
    #endregion

    // ===================================================================== //
    #region NOTIFY METHODS

    protected virtual void NotifyUnitChanged () {
        if (_hint != null) {
            if (_charSizeQuantity > 0) {
                _hint.Hide ();
            } else {
                _hint.Show ();
            }
        }
    }
    #endregion

    // ===================================================================== //
    #region VIRTUAL METHODS

    protected virtual void OnPlayerArmySelected (ArmyData_Server armyData) {
        // Rebuilds the player's battle data from a server army setup: quantities are cleared and
        // the advisor and list are reset. Then each filled troop slot goes through InitData_Troop,
        // the general through SetGeneral and the advisor through SetAdvisor.
        GameUtils.ClearArmyTroopsQuantity (armyData);

        // Init
        _playerArmyData.advisorData = null;
        _playerArmyData.charDatas.Clear ();

        // The card bar loads before the slots are replayed and reports later amount changes
        // through OnCardAmountChanged.
        LoadPlayerCardBar (armyData);

        CharData_Server charInfo_Inf = armyData.Inf;
        CharData_Server charInfo_Skr = armyData.Skr;
        CharData_Server charInfo_Cav = armyData.Cav;
        CharData_Server charInfo_Gen = armyData.Gen;
        CharData_Server charInfo_Adv = armyData.Adv;

        // Missing or empty slots are skipped, so a setup with only a general registers nothing
        // else.
        if (charInfo_Inf != null && !charInfo_Inf.IsEmpty ()) {
            InitData_Troop (Team.Player, charInfo_Inf.CharId, charInfo_Inf.Level);
        }
        if (charInfo_Skr != null && !charInfo_Skr.IsEmpty ()) {
            InitData_Troop (Team.Player, charInfo_Skr.CharId, charInfo_Skr.Level);
        }
        if (charInfo_Cav != null && !charInfo_Cav.IsEmpty ()) {
            InitData_Troop (Team.Player, charInfo_Cav.CharId, charInfo_Cav.Level);
        }
        if (charInfo_Gen != null && !charInfo_Gen.IsEmpty ()) {
            SetGeneral (Team.Player, charInfo_Gen.CharId, charInfo_Gen.Level);
        }
        if (charInfo_Adv != null && !charInfo_Adv.IsEmpty ()) {
            SetAdvisor (Team.Player, charInfo_Adv.CharId, charInfo_Adv.Level);
        }
    }

    public virtual int OnGetPlayerArmyMaxSize (int lvl) {
        // The limit is the ArmySize of the level table row for lvl.
        PlayerLevelData data = _dbMan.GetPlayerLevelData(lvl);
        return data.ArmySize;
    }

    #endregion

    // ===================================================================== //
    #region SET

    public void SetCardBar (StageInfo_CardBar cardBar) {
        _cardBar = cardBar;
    }
    #endregion

    // ===================================================================== //
    #region PUBLIC METHODS

    public void ChangePlayerChar (string charId, int level, int oldAmount, int newAmount) {
        // Only the difference is applied: going from 3 to 5 adds 2 units, from 5 to 3 removes 2,
        // and equal amounts change nothing but still refresh the hint.
        int deltaAmount = newAmount - oldAmount;

        int addedQuantity = 0;
        int addedCharSize = 0;

        if (deltaAmount > 0) {
            AddChar (Team.Player, charId, level, deltaAmount, ref addedQuantity, ref addedCharSize);
        } else if (deltaAmount < 0) {
            RemoveChar (Team.Player, charId, level, -deltaAmount, ref addedQuantity, ref addedCharSize);
        }

        // addedCharSize comes back from AddChar or RemoveChar as charSize times the quantity
        // UpdateBattleHero reported, and as zero for generals.
        _charSizeQuantity += addedCharSize;
        NotifyUnitChanged ();
    }

    private void AddChar (Team team, string charId, int level, int preferredQuantity, ref int addedQuantity, ref int addedCharSize) {
        // Updates the battle data list through UpdateBattleHero and the preview army, then reports
        // the size change. The preview receives preferredQuantity, while the size uses the
        // quantity UpdateBattleHero wrote into addedQuantity.
        CharacterAsset charAsset = CharacterAsset.LoadCharacter (charId);

        CharClass charClass = CharClass.None;
        CharType charType = CharType.Troop;
        string idPostfix = string.Empty;
        GameUtils.ParseCharId(charId, ref charType, ref charClass, ref idPostfix);

        // _formUnit goes to the preview as unitCount, and charSize is the size one unit occupies:
        // charSize 2 with addedQuantity 3 gives addedCharSize 6.
        int unitCount = (int)charAsset._formUnit;
        int charSize = (int)charAsset._charSize;

        // The group id comes from the character class and picks the preview group the units join
        // or leave.
        int groupId = GameUtils.GetGroupId (charClass);
        GameUtils.UpdateBattleHero(charId, charType, charClass, level, preferredQuantity, ref _playerArmyData.charDatas, ref addedQuantity);

        _battle.GetArmyByTeam (team).AddChar (groupId, preferredQuantity, unitCount, charId, charAsset);

        // Generals never count toward army size.
        if (charType == CharType.General) {
            addedCharSize = 0;
        } else {
            addedCharSize = charSize * addedQuantity;
        }
    }

    private void RemoveChar (Team team, string charId, int level, int amount, ref int addedQuantity, ref int addedCharSize) {
        // Mirrors AddChar with the quantity negated for the data list; the preview removes exactly
        // amount, whatever UpdateBattleHero reports.
        CharClass charClass = CharClass.None;
        CharType charType = CharType.Troop;
        string idPostfix = string.Empty;

        GameUtils.ParseCharId(charId, ref charType, ref charClass, ref idPostfix);
        CharacterAsset charAsset = CharacterAsset.LoadCharacter (charId);

        int groupId = GameUtils.GetGroupId (charClass);
        int charSize = (int)charAsset._charSize;

        GameUtils.UpdateBattleHero(charId, charType, charClass, level, -amount, ref _playerArmyData.charDatas, ref addedQuantity);
        RemoveBattleChar (team, groupId, amount, charId);

        if (charType == CharType.General) {
            addedCharSize = 0;
        } else {
            addedCharSize = charSize * addedQuantity;
        }
    }

    private void OnCardAmountChanged (CardBattle cardBattle, int oldAmount, int newAmount) {
        // Forwards card bar amount changes using the level stored on the card.
        ChangePlayerChar(cardBattle.CharId, cardBattle.Data.level, oldAmount, newAmount);
      
    }

    protected void SetGeneral (Team team, string charId, int level) {
        // Adds one general, whose size is zero, so _charSizeQuantity is left unchanged and only
        // the hint is refreshed.
        int addedQuantity = 0;
        int addedUnitCount = 0;

        AddChar (team, charId, level, 1, ref addedQuantity, ref addedUnitCount);
        NotifyUnitChanged ();
    }

    protected void InitData_Troop (Team team, string charId, int level) {
        // Adds one unit and immediately removes it again, both passing through UpdateBattleHero
        // and the preview. _charSizeQuantity and the hint are untouched because ChangePlayerChar
        // is bypassed.
        int addedQuantity = 0;
        int addedUnitCount = 0;

        AddChar (team, charId, level, 1, ref addedQuantity, ref addedUnitCount);
        RemoveChar (team, charId, level, 1, ref addedQuantity, ref addedUnitCount);
    }

    protected void SetAdvisor (Team team, string charId, int level) {

        // Advisors never enter charDatas or the preview; each team keeps one quantity-one entry,
        // and a null or empty id clears that team's advisor.
        if (!string.IsNullOrEmpty (charId)) {
            CharData_Battle battleData = new CharData_Battle ();
            battleData._charId = charId;
            battleData._quantity = 1;
            battleData._level = level;

            if (team == Team.Player) {
                _playerArmyData.advisorData = battleData;

            } else {
                _enemyArmyData.advisorData = battleData;
            }

        } else {
            if (team == Team.Player) {
                _playerArmyData.advisorData = null;
            } else {
                _enemyArmyData.advisorData = null;
            }
        }
    }
    protected void LoadPlayerCardBar(ArmyData_Server armyData)
    {
        // OnCardAmountChanged becomes the callback for later card amount changes, and the cards
        // are shown right after loading.
        _cardBar.Player_LoadArmy (armyData, OnCardAmountChanged);
        _cardBar.Player_ShowCards (true);
    }

    /// <summary>
    /// Selects a copy of army, since selecting clears its troop counts, then gives each troop card
    /// the unit count army was saved with.
    /// </summary>
    protected void LoadPlayerArmy (ArmyData_Server army) {
        OnPlayerArmySelected (new ArmyData_Server ((IArmyData)army));
        CharData_Server[] troops = { army.Inf, army.Skr, army.Cav };
        for (int i = 0; i < troops.Length; i++) {
            CardBattle card = troops[i] != null && !troops[i].IsEmpty () ? _cardBar.Player_GetCard (troops[i].CharId) : null;
            if (card != null) {
                card.SetTroopCount (troops[i].Quantity);
            }
        }
        NotifyUnitChanged ();
    }

    /// <summary>
    /// Copies the enemy army of the battle data manager into _enemyArmyData, a general counting
    /// as one, shows its cards and lays its units out.
    /// </summary>
    protected void LoadEnemyArmyPreview () {
        ArmyData_Battle armyData = _battleDataMan.GetArmyData (Team.Enemy);
        _cardBar.Enemy_LoadArmy (armyData);

        _enemyArmyData.charDatas.Clear ();
        for (int i = 0; i < armyData.charDatas.Count; i++) {
            CharData_Battle charData = armyData.charDatas[i];
            int amount = charData._charType == CharType.General ? 1 : charData._quantity;
            int addedQuantity = 0;
            GameUtils.UpdateBattleHero (charData._charId, charData._charType, charData._charClass, charData._level, amount, ref _enemyArmyData.charDatas, ref addedQuantity);
        }

        CharData_Battle advisorData = armyData.advisorData;
        SetAdvisor (Team.Enemy, advisorData != null ? advisorData._charId : string.Empty, advisorData != null ? advisorData._level : 0);

        ArmyPreview enemyArmy = _battle.GetArmyByTeam (Team.Enemy);
        for (int i = 0; i < _enemyArmyData.charDatas.Count; i++) {
            GameUtils.AddBattlePreviewChar (_enemyArmyData.charDatas[i], enemyArmy);
        }
    }
    #endregion

    // ===================================================================== //
    #region HELPER METHODS

    private void RemoveBattleChar (Team team, int groupId, int amount, string typeId) {
        _battle.GetArmyByTeam (team).RemoveChar (groupId, amount, typeId);
    }

    private void UpdateAdvisorIcon (Image skillIcon, Team team, string charId) {
        // The current sprite is kept when the id is empty or no asset loads.
        if (!string.IsNullOrEmpty (charId)) {
            CharacterAsset charAsset = CharacterAsset.LoadCharacter (charId);
            if (charAsset != null) {
                skillIcon.sprite = charAsset._icon;
            }
        }
    }
    #endregion

    // ===================================================================== //
    #region BUTTON EVENT METHODS

    public void OnShowEnemyCardsClick()
    {
        _cardBar.Enemy_ShowCards(true);

    }
    public void OnShowPlayerCardsClick()
    {
        _cardBar.Player_ShowCards(true);

    }
    #endregion
}
