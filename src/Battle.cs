/*
 * Runs one battle in the battle scene. At Start it spawns both armies of the BattleDataManager
 * (each troop's quantity as that many units, each unit from its CharacterAsset prefab, placed on a
 * formation node of its class group; advisors behind their side), then tells its listeners the
 * battle is loaded. It then plays turns class by class, cavalry, skirmishers, infantry, each round:
 * a turn is announced (the screen's turn animation reports back), the AIs start it, special skills
 * and advisors act, the units fight for the class's attack time, then go back to their formation
 * while affects, damage over time and buffs count the turn. The battle ends when a side has no
 * unit left or the round limit is reached: it fills the BattleResultData (result, casualty rates
 * and lists, turns, time, stats), sends the end of the battle through the BattleController and
 * raises BattleFinished when the answer comes. BattleFrame counts the frames of the running
 * battle, which the replay records go by.
 */
using System.Collections;
using System.Collections.Generic;
using Formation;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Only one battle is expected per scene: Awake points the static instance at this component, and
/// OnDestroy clears it only if it still points here, so a newer battle's instance is never wiped.
/// </summary>
public class Battle : MonoBehaviour
{
    /// <summary>
    /// The UnityEvent subclasses below give the battle's events their argument types; each
    /// Set…Listener method adds to one of them.
    /// </summary>
    public class OnGeneralLoaded : UnityEvent<Character> { }
    public class OnAdvisorLoaded : UnityEvent<Advisor> { }
    /// <summary>
    /// Carries a side and a unit's uid for spawns and deaths; the health event reuses it with the
    /// side's current hp total in place of a uid.
    /// </summary>
    public class OnTeamChar : UnityEvent<Team, int> { }
    /// <summary>
    /// Arguments are the side, how many class groups it has, the group id and how many units that
    /// group holds.
    /// </summary>
    public class OnGroupCreated : UnityEvent<Team, int, int, int> { }
    /// <summary>
    /// Arguments are the attack time left, never below zero, and the turn's full attack time.
    /// </summary>
    public class OnAttackTimeChanged : UnityEvent<float, float> { }
    public class OnIntChanged : UnityEvent<int> { }
    /// <summary>
    /// Arguments are the class about to attack and the turn number, which counts across rounds.
    /// </summary>
    public class OnNextTurn : UnityEvent<CharClass, int> { }
    public class OnBattleFinished : UnityEvent<BattleResultData> { }
    /// <summary>
    /// Arguments are a class and whether either side still has a living unit of it.
    /// </summary>
    public class OnCharClassAlive : UnityEvent<CharClass, bool> { }
    /// <summary>
    /// Arguments are a side and its living power as a share of its power at load.
    /// </summary>
    public class OnForceChanged : UnityEvent<Team, float> { }

    /// <summary>
    /// Rounds played when the battle data sets no limit.
    /// </summary>
    const int DEFAULT_LIMIT_ROUND = 10;

    /// <summary>
    /// Longest wait, in battle seconds, for the units to get back to their nodes after a turn.
    /// </summary>
    const float MOVE_BACK_TIME_MAX = 3f;

    /// <summary>
    /// Each round plays these classes in this order; ToCharClass turns each entry into the class
    /// that attacks.
    /// </summary>
    static readonly TurnOrder[] TURN_ORDERS = { TurnOrder.Cav, TurnOrder.Skr, TurnOrder.Inf };

    private static Battle _instance;

    [SerializeField]
    private Transform _playerPivot;

    [SerializeField]
    private Transform _enemyPivot;

    [SerializeField]
    private Transform _playerAdvisorAnchor;

    [SerializeField]
    private Transform _enemyAdvisorAnchor;

    [SerializeField]
    private Transform _charObjs;

    [SerializeField]
    private GameObject _hpBarRef;

    [SerializeField]
    private GameObject _dieRef;

    [SerializeField]
    private BRIVETO.Sound.AudioAsset _dieSFX;

    [SerializeField]
    private GameObject _shieldRef;

    private BattleDataManager _battleDataMan;
    private ReplayManager _replayManager;
    private BattleTimeManager _timeManager;
    private AIManager _aiManager;
    private NodeManager _nodeManager;
    private BattleController _controller;
    private BattleObjs _battleObjs = new BattleObjs();
    /// <summary>
    /// Lets GetCharByNodeId find a unit by its formation node; OnCharDead drops the entry when the
    /// unit dies.
    /// </summary>
    private Dictionary<int, Character> _charByNodeId = new Dictionary<int, Character>();
    private List<Advisor> _advisors = new List<Advisor>();
    /// <summary>
    /// Holds one model per unit and advisor ever spawned, dead ones included, so the casualty and
    /// survivor counts at the end can see every unit.
    /// </summary>
    private List<CharBattleModel> _charBattles = new List<CharBattleModel>();
    /// <summary>
    /// Set only in a clan boss battle, for the first enemy general spawned; its lost hp becomes the
    /// boss score.
    /// </summary>
    private BattleBoss _boss;

    private BattleType _battleType;
    private BattlePhase _battlePhase = BattlePhase.Prepare;
    /// <summary>
    /// Set by RunTurn for the turn and reset to None by FinishTurn.
    /// </summary>
    private CharClass _attackingClass = CharClass.None;
    private int _limitRound;
    private int _battleFrame;
    private float _battleTime;
    private int _turn;
    private int _round;
    private bool _running;
    private bool _turnRunning;
    private bool _finished;
    private bool _autoStartBattle = true;
    private bool _autoNextTurn = true;
    /// <summary>
    /// Set by OnGameRoundAnimationFinished; RunTurn clears it before announcing each turn and waits
    /// for it.
    /// </summary>
    private bool _roundAnimFinished;
    /// <summary>
    /// Set by Attack and read only by the manual waits for the start and the next turn, which clear
    /// it after reading it.
    /// </summary>
    private bool _attackRequested;

    /// <summary>
    /// The totals are the highest hp each side has had, and the current values follow every hp
    /// change.
    /// </summary>
    private int _totalPlayerHp;
    private int _totalEnemyHp;
    private int _currentPlayerHp;
    private int _currentEnemyHp;
    /// <summary>
    /// Each side's power right after loading, the base of the force share sent when a unit starts
    /// to die.
    /// </summary>
    private int _totalPlayerPower;
    private int _totalEnemyPower;

    private BattleStats _stats = new BattleStats();
    private BattleResultData _resultData;

    private OnGeneralLoaded _onGeneralLoaded = new OnGeneralLoaded();
    private OnAdvisorLoaded _onAdvisorLoaded = new OnAdvisorLoaded();
    private OnTeamChar _onCharacterSpawned = new OnTeamChar();
    private OnTeamChar _onCharacterDestroyed = new OnTeamChar();
    private OnGroupCreated _onGroupCreated = new OnGroupCreated();
    private UnityEvent _onBattleStart = new UnityEvent();
    private OnAttackTimeChanged _onAttackTimeChanged = new OnAttackTimeChanged();
    private OnIntChanged _onBattleTimeChanged = new OnIntChanged();
    private OnNextTurn _onNextTurn = new OnNextTurn();
    private UnityEvent _onTurnBegan = new UnityEvent();
    private UnityEvent _onTurnFinished = new UnityEvent();
    private OnIntChanged _onRoundChanged = new OnIntChanged();
    private OnBattleFinished _onBattleFinished = new OnBattleFinished();
    private UnityEvent _onBattleLoaded = new UnityEvent();
    private OnTeamChar _onHealthChanged = new OnTeamChar();
    private UnityEvent _onBattleResumed = new UnityEvent();
    private UnityEvent _onBattleExited = new UnityEvent();
    private OnCharClassAlive _onCharClassAlive = new OnCharClassAlive();
    private OnForceChanged _onForceChanged = new OnForceChanged();

    public static Battle Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;

        _battleDataMan = DataManagement.Instance.BattleDataManager;
        _replayManager = ReplayManager.Instance;
        _timeManager = BattleTimeManager.Instance;
        // Resumes the time manager so the battle starts unpaused.
        _timeManager.Resume();
        _nodeManager = NodeManager.Instance;
        // The nodes and unit ids are reset here, before Start spawns any unit, so this battle's
        // ids and formation start fresh.
        _nodeManager.Clear();
        BattleUID.Reset();

        // A component added here lets the turns run even when the scene holds no AIManager.
        _aiManager = GetComponent<AIManager>();
        if (_aiManager == null)
        {
            _aiManager = gameObject.AddComponent<AIManager>();
        }

        // Spawned units are parented under this transform, which falls back to the battle's own.
        if (_charObjs == null)
        {
            _charObjs = transform;
        }
    }

    /// <summary>
    /// Only listeners added before this point hear that the battle is loaded, since the event fires
    /// once here.
    /// </summary>
    void Start()
    {
        LoadBattle();
        _onBattleLoaded.Invoke();
        StartCoroutine(RunBattle());
    }

    /// <summary>
    /// Frames and battle time count only between the start of the battle and its end, and not while
    /// paused.
    /// </summary>
    void Update()
    {
        if (!_running || _finished || _timeManager.Paused)
        {
            return;
        }

        // Replay records are keyed on this count, so it must rise exactly once per counted frame.
        _battleFrame++;

        // The time event fires once a whole second has passed: from 2.9 to 3.1 it reports 3, and a
        // step from 2.9 to 4.2 reports only 4.
        int oldSeconds = (int)_battleTime;
        _battleTime += _timeManager.DeltaTime;
        if ((int)_battleTime != oldSeconds)
        {
            _onBattleTimeChanged.Invoke((int)_battleTime);
        }
    }

    /// <summary>
    /// Clears the instance only if it still points at this component.
    /// </summary>
    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    #region Properties

    public int BattleFrame
    {
        get { return _battleFrame; }
    }

    public BattleType BattleType
    {
        get { return _battleType; }
    }

    public BattlePhase BattlePhase
    {
        get { return _battlePhase; }
    }

    /// <summary>
    /// The class whose turn is running, None between turns.
    /// </summary>
    public CharClass AttackingClass
    {
        get { return _attackingClass; }
    }

    /// <summary>
    /// True while a turn's attack time runs: the AIs act only then.
    /// </summary>
    public bool IsTurnRunning
    {
        get { return _turnRunning && !_finished; }
    }

    public int LimitRound
    {
        get { return _limitRound; }
    }

    public int Turn
    {
        get { return _turn; }
    }

    public int Round
    {
        get { return _round; }
    }

    public bool AutoStartBattle
    {
        get { return _autoStartBattle; }
        set { _autoStartBattle = value; }
    }

    public bool AutoNextTurn
    {
        get { return _autoNextTurn; }
        set { _autoNextTurn = value; }
    }

    public int TotalPlayerHp
    {
        get { return _totalPlayerHp; }
    }

    public int TotalEnemyHp
    {
        get { return _totalEnemyHp; }
    }

    public int CurrentPlayerHp
    {
        get { return _currentPlayerHp; }
    }

    public int CurrentEnemyHp
    {
        get { return _currentEnemyHp; }
    }

    /// <summary>
    /// Power is summed from the living units on each call, so it falls as soon as a unit starts to
    /// die.
    /// </summary>
    public int CurrentPlayerPower
    {
        get { return GetPower(Team.Player); }
    }

    public int CurrentEnemyPower
    {
        get { return GetPower(Team.Enemy); }
    }

    public BattleResultData BattleResultData
    {
        get { return _resultData; }
    }

    #endregion

    #region Listeners

    /// <summary>
    /// Every Set…Listener method adds to the event and does not replace what is there, so adding
    /// the same listener twice makes it run twice.
    /// </summary>
    public void SetGeneralLoadedListener(UnityAction<Character> listener)
    {
        _onGeneralLoaded.AddListener(listener);
    }

    public void SetAdvisorLoadedListener(UnityAction<Advisor> listener)
    {
        _onAdvisorLoaded.AddListener(listener);
    }

    public void SetCharacterSpawnedListener(UnityAction<Team, int> listener)
    {
        _onCharacterSpawned.AddListener(listener);
    }

    public void SetCharacterDestroyedListener(UnityAction<Team, int> listener)
    {
        _onCharacterDestroyed.AddListener(listener);
    }

    public void SetGroupCreatedListener(UnityAction<Team, int, int, int> listener)
    {
        _onGroupCreated.AddListener(listener);
    }

    public void SetBattleStartListener(UnityAction listener)
    {
        _onBattleStart.AddListener(listener);
    }

    public void SetAttackTimeChangedListener(UnityAction<float, float> listener)
    {
        _onAttackTimeChanged.AddListener(listener);
    }

    public void SetBattleTimeChangedListener(UnityAction<int> listener)
    {
        _onBattleTimeChanged.AddListener(listener);
    }

    public void SetBattleNextTurnListener(UnityAction<CharClass, int> listener)
    {
        _onNextTurn.AddListener(listener);
    }

    public void SetBattleTurnBeganListener(UnityAction listener)
    {
        _onTurnBegan.AddListener(listener);
    }

    public void SetBattleTurnFinishedListener(UnityAction listener)
    {
        _onTurnFinished.AddListener(listener);
    }

    public void SetBattleRoundChanged(UnityAction<int> listener)
    {
        _onRoundChanged.AddListener(listener);
    }

    public void SetBattleFinishedListener(UnityAction<BattleResultData> listener)
    {
        _onBattleFinished.AddListener(listener);
    }

    public void SetBattleLoadedListener(UnityAction listener)
    {
        _onBattleLoaded.AddListener(listener);
    }

    /// <summary>
    /// These listeners get the side and that side's current hp total after every hp change.
    /// </summary>
    public void SetBattleHealthChangedListener(UnityAction<Team, int> listener)
    {
        _onHealthChanged.AddListener(listener);
    }

    public void SetBattleResumedListener(UnityAction listener)
    {
        _onBattleResumed.AddListener(listener);
    }

    public void SetBattleExitedListener(UnityAction listener)
    {
        _onBattleExited.AddListener(listener);
    }

    public void SetBattleCharClassAlive(UnityAction<CharClass, bool> listener)
    {
        _onCharClassAlive.AddListener(listener);
    }

    public void SetBattleForceChanged(UnityAction<Team, float> listener)
    {
        _onForceChanged.AddListener(listener);
    }

    #endregion

    #region Commands

    public void SetController(BattleController controller)
    {
        _controller = controller;
    }

    /// <summary>
    /// The screen's turn animation ended: the announced turn begins.
    /// </summary>
    public void OnGameRoundAnimationFinished()
    {
        // RunTurn clears this before each announcement, and only this method sets it, so a turn
        // waits here until the screen reports back or the battle is exited.
        _roundAnimFinished = true;
    }

    /// <summary>
    /// Starts the battle, or the next turn, when they do not start on their own.
    /// </summary>
    public void Attack()
    {
        // The flag stays set until a manual wait reads it, so a request made while waits are
        // automatic lets the next manual wait pass at once.
        _attackRequested = true;
    }

    public void BattlePause()
    {
        // Update stops counting frames and time while the time manager is paused.
        _timeManager.Pause();
    }

    public void BattleResume()
    {
        _timeManager.Resume();
        _onBattleResumed.Invoke();
    }

    /// <summary>
    /// Leaves the battle where it stands (the retreat): nothing more is played or sent.
    /// </summary>
    public void ExitBattle()
    {
        // Every wait in the turn coroutines also ends on this flag, and Finish returns early once
        // it is set, so no result is filled or sent after a retreat.
        _finished = true;
        _turnRunning = false;
        // Resumes the time manager so no pause outlives the battle.
        _timeManager.Resume();
        _onBattleExited.Invoke();
    }

    #endregion

    #region Queries

    public Character GetChar(int charUid)
    {
        return _battleObjs.GetChar(charUid);
    }

    public CharBattleModel GetCharBattle(int charUid)
    {
        return _battleObjs.GetCharBattle(charUid);
    }

    /// <summary>
    /// A new list of the side's units, the dying ones included.
    /// </summary>
    public List<Character> GetChars(Team team)
    {
        return new List<Character>(_battleObjs.GetChars(team));
    }

    public List<Character> GetCharsInGroup(Team team, int groupId)
    {
        return new List<Character>(_battleObjs.GetCharsFromGroup(team, groupId));
    }

    public GameObject GetCharByNodeId(int nodeId)
    {
        Character character;
        // Returns null when no unit holds the node or the unit's object has been destroyed.
        if (_charByNodeId.TryGetValue(nodeId, out character) && character != null)
        {
            return character.gameObject;
        }
        return null;
    }

    public List<Advisor> Advisors
    {
        get { return _advisors; }
    }

    #endregion

    #region Loading

    private void LoadBattle()
    {
        // Any limit of zero or less falls back to the default: a limit of 0 gives 10 rounds.
        _battleType = _battleDataMan.BattleType;
        _limitRound = _battleDataMan.LimitRound > 0 ? _battleDataMan.LimitRound : DEFAULT_LIMIT_ROUND;

        _resultData = new BattleResultData();
        _resultData._battleType = _battleType;
        // The result is identified by the stage, or by the defender when the stage id is null or
        // empty.
        _resultData._battleId = string.IsNullOrEmpty(_battleDataMan.StageId) ? _battleDataMan.DefenderId : _battleDataMan.StageId;
        // In replay playback both SendStart and SendEnd skip the server.
        _resultData._viewingReplay = _replayManager != null && _replayManager.ReplayMode == ReplayMode.Playback;

        LoadArmy(Team.Player, _battleDataMan.GetArmyData(Team.Player));
        LoadArmy(Team.Enemy, _battleDataMan.GetArmyData(Team.Enemy));

        // Taken after both armies have spawned, so the force share compares each side's living
        // power with its power at the start.
        _totalPlayerPower = GetPower(Team.Player);
        _totalEnemyPower = GetPower(Team.Enemy);
    }

    private void LoadArmy(Team team, ArmyData_Battle army)
    {
        // Groups are read after the spawn, so the report covers every unit the side has, in
        // ascending group id order.
        CreateTeamHero(team, army.charDatas);

        List<int> groupIds = new List<int>();
        List<Character> chars = _battleObjs.GetChars(team).ToList();
        for (int i = 0; i < chars.Count; i++)
        {
            if (!groupIds.Contains(chars[i].GroupId))
            {
                groupIds.Add(chars[i].GroupId);
            }
        }
        groupIds.Sort();
        for (int i = 0; i < groupIds.Count; i++)
        {
            int groupId = groupIds[i];
            // For example, with infantry and cavalry groups each group is reported with the group
            // count 2 and its own number of units.
            _onGroupCreated.Invoke(team, groupIds.Count, groupId, _battleObjs.GetCharsFromGroup(team, groupId).Count);
        }

        // An advisor is created only when the army has advisor data with a character id.
        if (army.advisorData != null && !string.IsNullOrEmpty(army.advisorData._charId))
        {
            CreateAdvisor(team, army.advisorData);
        }
    }

    /// <summary>
    /// Spawns each entry's quantity of units on free nodes of its class group (a unit that finds
    /// no free row is left out), lays the side's formation out again and puts the new units on
    /// their nodes. The units already there keep their places until they move back after a turn.
    /// </summary>
    public void CreateTeamHero(Team team, List<CharData_Battle> charDatas)
    {
        List<Character> created = new List<Character>();
        for (int i = 0; i < charDatas.Count; i++)
        {
            CharData_Battle charData = charDatas[i];
            CharacterAsset charAsset = CharacterAsset.LoadCharacter(charData._charId);
            if (charAsset == null || charAsset._charRef == null)
            {
                Debug.LogWarning("No character asset for " + charData._charId);
                continue;
            }

            HeroModel heroModel = DataManagement.Instance.GetHeroModel(charData._charId, charData._level);
            // A troop spawns exactly its quantity, so 0 spawns none; any other type spawns at
            // least one, so a general with quantity 0 still spawns once.
            int quantity = charData._charType == CharType.Troop ? charData._quantity : Mathf.Max(1, charData._quantity);
            for (int n = 0; n < quantity; n++)
            {
                Character character = CreateChar(team, charData, charAsset, heroModel);
                if (character != null)
                {
                    created.Add(character);
                }
            }
        }

        // Node places are computed here, so the new units are placed only after this call.
        LayoutTeam(team);

        for (int i = 0; i < created.Count; i++)
        {
            Character character = created[i];
            // Position3 is the node's world place, filled by OnNodeCoordUpdated during the layout.
            character.transform.position = character.Node.Position3;
            _onCharacterSpawned.Invoke(team, character.Id);
            if (character.CharType == CharType.General)
            {
                _onGeneralLoaded.Invoke(character);
            }
        }

        // A total only rises when the current hp passes it: with a total of 1000 and 600 left, a
        // reinforcement of 300 brings the current to 900 and the total stays 1000.
        _totalPlayerHp = Mathf.Max(_totalPlayerHp, _currentPlayerHp);
        _totalEnemyHp = Mathf.Max(_totalEnemyHp, _currentEnemyHp);
    }

    private Character CreateChar(Team team, CharData_Battle charData, CharacterAsset charAsset, HeroModel heroModel)
    {
        CharClass charClass = charData._charClass;
        // A class left as None in the data is taken from the character id.
        if (charClass == CharClass.None)
        {
            GameUtils.ParseCharId(charData._charId, ref charClass);
        }

        // The unit fills at least one cell of its row, however the asset sets its size.
        int formUnit = Mathf.Max(1, charAsset._formUnit);
        int groupId = BattleUtils.GetGroupId(charClass);
        // A negative row means the group has no room; the unit is skipped before a uid or node is
        // taken.
        int row = _nodeManager.GetRowAvailable(team, groupId, formUnit);
        if (row < 0)
        {
            return null;
        }

        int uid = BattleUID.GenerateCharId(team);
        // The node starts in column 0 and spans the unit's cells; the layout packs the group and
        // moves columns afterwards.
        Node node = _nodeManager.Obtain(team, groupId);
        node.Row = row;
        node.Col = 0;
        node.Space = formUnit;
        node.CharId = uid;

        GameObject go = Instantiate(charAsset._charRef, _charObjs, false);
        go.name = charData._charId + " " + uid;
        go.tag = Tags.Character;

        Character character = go.GetComponent<Character>();
        character.SetCharId(uid);
        character.SetGroupId(groupId);
        character.CharId = charData._charId;
        character.CharClass = charClass;
        character.CharType = charData._charType;
        character.Team = team;
        character.Level = charData._level;
        character.Node = node;
        // Only an enemy general in a clan boss battle counts as the boss.
        character.IsBoss = _battleType == BattleType.ClanBoss && team == Team.Enemy && charData._charType == CharType.General;

        // The graphic variant comes from the node's random index: 12345 gives 345, so the value
        // 0.345.
        float randValue = (node.RandomIndex % 1000) / 1000f;
        GameObject graphicRef = team == Team.Player ? charAsset.GenerateGraphicBlue(randValue) : charAsset.GenerateGraphicRed(randValue);
        if (graphicRef != null)
        {
            character.SetGraphic(Instantiate(graphicRef).transform);
        }
        if (_hpBarRef != null)
        {
            character.SetHPProgressBar(Instantiate(_hpBarRef).transform);
        }
        character.SetDieInfo(_dieRef, null, _dieSFX);
        character.SetShieldInfo(_shieldRef, null);
        character.Direction = team == Team.Player ? FaceDirection.Right : FaceDirection.Left;

        SetSkills(character.Skill, uid, heroModel);
        character.Health.Init(uid, team, heroModel._hp, heroModel._shield);
        // A unit's power is its full hp plus its full shield, and GetPower sums it over the living
        // units.
        character.PowerValue = character.Health.MaxHp + character.Health.MaxShield;

        // Through these listeners each unit's hp changes, start of dying and removal reach
        // OnCharHpChanged, OnCharBeingDie and OnCharDead.
        character.Health.SetHpChangedListener(OnCharHpChanged);
        character.SetBeingDieListener(OnCharBeingDie);
        character.SetDeadListener(OnCharDead);

        CharBattleModel model = new CharBattleModel();
        model._charUid = uid;
        model._team = team;
        model._charId = charData._charId;
        model._level = charData._level;
        model._charClass = charClass;
        model._charType = charData._charType;

        _battleObjs.AddChar(character);
        _battleObjs.AddCharBattle(model);
        _charBattles.Add(model);
        // The map is keyed by node id, so a later unit on the same node id replaces the entry.
        _charByNodeId[node.Id] = character;

        // The unit's starting hp is added to its side's current total after Health.Init has set
        // it.
        if (team == Team.Player)
        {
            _currentPlayerHp += character.Health.Hp;
        }
        else
        {
            _currentEnemyHp += character.Health.Hp;
        }

        // Only the first unit that qualifies becomes the boss; later ones are not tracked.
        if (character.IsBoss && _boss == null)
        {
            _boss = new BattleBoss(uid, character);
        }
        return character;
    }

    private void CreateAdvisor(Team team, CharData_Battle charData)
    {
        CharacterAsset charAsset = CharacterAsset.LoadCharacter(charData._charId);
        if (charAsset == null || charAsset._charRef == null)
        {
            Debug.LogWarning("No character asset for " + charData._charId);
            return;
        }

        // Advisors take no node, health or hp total; they stand at their side's anchor, or where
        // they spawn when the anchor is unset.
        Transform anchor = team == Team.Player ? _playerAdvisorAnchor : _enemyAdvisorAnchor;
        GameObject go = Instantiate(charAsset._charRef, _charObjs, false);
        go.name = charData._charId;
        if (anchor != null)
        {
            go.transform.position = anchor.position;
        }

        // An advisor is never added to the battle's unit lists, so the alive checks, power, layout
        // and turn loops that read those lists leave it out.
        Advisor advisor = go.GetComponent<Advisor>();
        int uid = BattleUID.GenerateAdvisorId();
        advisor.Team = team;
        advisor.CharId = charData._charId;
        advisor.Id = uid;

        // Advisors always use the first graphic variant, and it is attached only when the advisor
        // has a graphic anchor.
        GameObject graphicRef = team == Team.Player ? charAsset.GenerateGraphicBlue(0f) : charAsset.GenerateGraphicRed(0f);
        if (graphicRef != null && advisor._graphicAnchor != null)
        {
            Instantiate(graphicRef, advisor._graphicAnchor, false);
        }

        SetSkills(advisor.Skill, uid, DataManagement.Instance.GetHeroModel(charData._charId, charData._level));

        // The model marks the advisor as such, so FillCasualties leaves it out of the casualty
        // rates.
        CharBattleModel model = new CharBattleModel();
        model._charUid = uid;
        model._team = team;
        model._charId = charData._charId;
        model._level = charData._level;
        model._charType = CharType.Advisor;
        _battleObjs.AddCharBattle(model);
        _charBattles.Add(model);

        // RunTurn and FinishTurn run every advisor in this list each turn.
        _advisors.Add(advisor);
        _onAdvisorLoaded.Invoke(advisor);
    }

    /// <summary>
    /// The skills take the unit's uid, and the card's attack of each skill's range, where the card
    /// has one, as their damage.
    /// </summary>
    private void SetSkills(Skill skill, int uid, HeroModel heroModel)
    {
        skill.SetCharUid(uid);
        List<SkillModel> skillModels = skill.SkillModels;
        for (int i = 0; i < skillModels.Count; i++)
        {
            // An attack of zero or less leaves the skill's own damage unchanged.
            int attack = heroModel.GetAttack(skillModels[i]._skillRange);
            if (attack > 0)
            {
                skillModels[i]._damage = attack;
            }
        }
    }

    /// <summary>
    /// Packs each class group of the side, stacks the groups behind each other and computes every
    /// node's place.
    /// </summary>
    private void LayoutTeam(Team team)
    {
        // Every group of the side is packed first, then the offsets are computed, then each node
        // gets its place, in this order of groups.
        int[] groupIds = { Define.GroupId_Infantry, Define.GroupId_Skirmisher, Define.GroupId_Calvary, 0 };
        for (int i = 0; i < groupIds.Length; i++)
        {
            _nodeManager.FormatGroupLine(team, groupIds[i]);
        }
        // This step sits between the two loops, so it runs after every group is packed and before
        // any node is placed.
        _nodeManager.CalcGroupOffset(team);
        for (int i = 0; i < groupIds.Length; i++)
        {
            _nodeManager.Reformat(team, groupIds[i], OnNodeCoordUpdated);
        }
    }

    /// <summary>
    /// Rows run along x away from the other side, the group's rows behind those of the groups
    /// before it; columns run along y, centred on the side's pivot. Units higher up stand a little
    /// deeper, so they are drawn behind.
    /// </summary>
    private void OnNodeCoordUpdated(float offsetRow, Node node)
    {
        // The player stands on the negative x side of its pivot and the enemy on the positive
        // side; a missing pivot means the world origin.
        float sign = node.Team == Team.Player ? -1f : 1f;
        Transform pivot = node.Team == Team.Player ? _playerPivot : _enemyPivot;
        Vector3 pivotPosition = pivot != null ? pivot.position : Vector3.zero;

        // x is the centre of the unit's cells: column 0 with 3 cells gives 1.
        Vector3 position1 = new Vector3(node.Col + (node.Space - 1) * 0.5f, node.Row, 0f);
        // Rows step by UnitX away from the pivot; columns step by UnitY about the row's centre:
        // with 5 cells in a row the centre is 2, so x 1 sits one UnitY below the pivot.
        Vector3 position2 = new Vector3((position1.y + offsetRow) * BattleConfigs.UnitX * sign, (position1.x - (CellMatrix.CellsInRow - 1) * 0.5f) * BattleConfigs.UnitY, 0f);
        // Depth follows height, so a unit 2 units up gets z 0.02 and is drawn behind the one below
        // it.
        position2.z = position2.y * 0.01f;

        node.Position1 = position1;
        node.Position2 = position2;
        // Position3 is the world place that spawning and moving back use; Position4 starts there
        // too.
        node.Position3 = pivotPosition + position2;
        node.Position4 = node.Position3;
        node.NotifyUpdate();
    }

    #endregion

    #region Turns

    private IEnumerator RunBattle()
    {
        // Lets the spawned units run their Start (their AIs join their groups).
        yield return null;

        // With AutoStartBattle off, the battle waits for Attack or for an exit.
        if (!_autoStartBattle)
        {
            yield return new WaitUntil(() => _attackRequested || _finished);
            _attackRequested = false;
        }
        // An exit during the wait ends the coroutine before anything is sent or started.
        if (_finished)
        {
            yield break;
        }

        // The start goes to listeners and the server before _running is set, so frames and battle
        // time count only from here.
        _onBattleStart.Invoke();
        SendStart();
        _running = true;

        // The countdown runs in battle time and is cut short by an exit.
        yield return WaitBattleTime(BattleConfigs.BattleCountdown);

        _round = 1;
        _onRoundChanged.Invoke(_round);

        while (!_finished)
        {
            for (int i = 0; i < TURN_ORDERS.Length && !_finished; i++)
            {
                // A class neither side has is reported as not alive and its turn is skipped; a
                // round with no living class plays no turn and takes no frame.
                CharClass charClass = ToCharClass(TURN_ORDERS[i]);
                bool alive = HasAlive(Team.Player, charClass) || HasAlive(Team.Enemy, charClass);
                _onCharClassAlive.Invoke(charClass, alive);
                if (!alive)
                {
                    continue;
                }

                yield return RunTurn(charClass);

                // The battle ends as soon as either side has no living unit, before the next class
                // plays.
                if (!HasAlive(Team.Player) || !HasAlive(Team.Enemy))
                {
                    Finish();
                }
            }

            if (_finished)
            {
                break;
            }
            // The round limit is checked after a round's last turn: with a limit of 10 the battle
            // ends after round 10, and Finish scores it as a loss.
            if (_round >= _limitRound)
            {
                Finish();
                break;
            }

            _round++;
            _onRoundChanged.Invoke(_round);
        }
    }

    private IEnumerator RunTurn(CharClass charClass)
    {
        // The turn counter runs across rounds: when all three classes play in round 1, the cavalry
        // turn of round 2 is turn 4.
        _turn++;
        _attackingClass = charClass;

        // Cleared before the announcement, so a listener that reports at once while the event runs
        // still counts.
        _roundAnimFinished = false;
        _onNextTurn.Invoke(charClass, _turn);
        yield return new WaitUntil(() => _roundAnimFinished || _finished);

        // With AutoNextTurn off, each turn also waits for Attack.
        if (!_autoNextTurn)
        {
            yield return new WaitUntil(() => _attackRequested || _finished);
            _attackRequested = false;
        }
        if (_finished)
        {
            yield break;
        }

        _onTurnBegan.Invoke();
        // The phase stays MoveToOpponent until some unit enters its attack state.
        _battlePhase = BattlePhase.MoveToOpponent;

        int attackingGroupId = BattleUtils.GetGroupId(charClass);
        // The AIs learn the turn number and the attacking group before the special skills are
        // asked.
        _aiManager.BeginTurn(_turn, attackingGroupId);

        // Special skills and advisors act first; the battle waits the longest time they ask for.
        float waitTime = 0f;
        List<Character> chars = AliveChars();
        for (int i = 0; i < chars.Count; i++)
        {
            // Each unit and advisor returns how long its action needs; the battle waits the
            // longest, so a 1.5 and a 2 give a wait of 2.
            waitTime = Mathf.Max(waitTime, chars[i].CharacterAI.AI_SpecialSkill(attackingGroupId));
        }
        for (int i = 0; i < _advisors.Count; i++)
        {
            Advisor advisor = _advisors[i];
            advisor.AdvisorAI.BeginTurn(_turn);
            // Every advisor counts the turn, but only one with a UI is asked for its skill.
            if (advisor.AdvisorUI != null)
            {
                waitTime = Mathf.Max(waitTime, advisor.AdvisorAI.CheckSkill(_turn));
            }
        }
        if (waitTime > 0f)
        {
            yield return WaitBattleTime(waitTime);
        }

        // The attack window lasts the class's time in battle seconds, and the loop ends early on
        // an exit or when a side has no living unit.
        float maxTime = GetTurnAttackTime(charClass);
        float time = 0f;
        _turnRunning = true;
        while (time < maxTime && !_finished && HasAlive(Team.Player) && HasAlive(Team.Enemy))
        {
            time += _timeManager.DeltaTime;
            _onAttackTimeChanged.Invoke(Mathf.Max(0f, maxTime - time), maxTime);
            // The phase moves to Attack once, at the first frame a living unit is attacking.
            if (_battlePhase == BattlePhase.MoveToOpponent && AnyAttacking())
            {
                _battlePhase = BattlePhase.Attack;
            }
            yield return null;
        }
        // The AIs see IsTurnRunning as true only inside the loop above.
        _turnRunning = false;

        yield return FinishTurn();
    }

    private IEnumerator FinishTurn()
    {
        _battlePhase = BattlePhase.MoveBack;

        List<Character> chars = AliveChars();
        for (int i = 0; i < chars.Count; i++)
        {
            // Each unit and advisor closes its turn before the formation is laid out again.
            chars[i].CharacterAI.AI_FinishTurn(_turn);
        }
        for (int i = 0; i < _advisors.Count; i++)
        {
            _advisors[i].AdvisorAI.FinishTurn(_turn);
        }

        // The formation closes the places of the dead before everyone goes back.
        LayoutTeam(Team.Player);
        LayoutTeam(Team.Enemy);
        // The units alive at the end of the attack window walk back to the nodes the layout just
        // gave them.
        for (int i = 0; i < chars.Count; i++)
        {
            chars[i].CharacterAI.ReturnToNode();
        }

        float time = 0f;
        // The move back ends when nobody is moving or after 3 battle seconds, whichever comes
        // first.
        while (time < MOVE_BACK_TIME_MAX && !_finished && AnyMoving())
        {
            time += _timeManager.DeltaTime;
            yield return null;
        }

        // The list is read again so that only units still alive after the move back count the turn
        // for their affects, damage over time and buffs.
        chars = AliveChars();
        for (int i = 0; i < chars.Count; i++)
        {
            Character character = chars[i];
            character.NotifyFinishTurn_For_AffectData(_turn);
            character.CheckAttackedDamageOT();
            TickBuffstats(character);
        }

        _battlePhase = BattlePhase.Prepare;
        _attackingClass = CharClass.None;
        _onTurnFinished.Invoke();
    }

    /// <summary>
    /// Each buff counts the turn and is dropped once its turns are over.
    /// </summary>
    private void TickBuffstats(Character character)
    {
        List<Buffstat> buffstats = character.GetBuffstats();
        // The loop runs back to front so removing an expired buff does not shift the ones not yet
        // visited.
        for (int i = buffstats.Count - 1; i >= 0; i--)
        {
            buffstats[i].Tick();
            if (buffstats[i].IsExpired)
            {
                buffstats.RemoveAt(i);
            }
        }
    }

    private IEnumerator WaitBattleTime(float seconds)
    {
        float time = 0f;
        // Each frame adds the time manager's delta, so the wait can run over by up to one frame's
        // step.
        while (time < seconds && !_finished)
        {
            time += _timeManager.DeltaTime;
            yield return null;
        }
    }

    private static CharClass ToCharClass(TurnOrder turnOrder)
    {
        switch (turnOrder)
        {
            case TurnOrder.Cav:
                return CharClass.Cav;
            case TurnOrder.Skr:
                return CharClass.Skr;
            // Any other turn order maps to infantry.
            default:
                return CharClass.Inf;
        }
    }

    private static float GetTurnAttackTime(CharClass charClass)
    {
        switch (charClass)
        {
            case CharClass.Cav:
                return BattleConfigs.TurnAttackTime_Cav;
            case CharClass.Skr:
                return BattleConfigs.TurnAttackTime_Skr;
            // Any class other than cavalry or skirmishers gets the infantry time.
            default:
                return BattleConfigs.TurnAttackTime_Inf;
        }
    }

    #endregion

    #region Units

    private void OnCharHpChanged(int charUid, Team team, int oldHp, int hp)
    {
        // The change is signed: hp 80 from 100 gives -20, and a heal gives a positive change.
        int change = hp - oldHp;
        if (team == Team.Player)
        {
            _currentPlayerHp += change;
            // Damage the player takes counts as defence damage; a heal raises the current hp but
            // is not counted.
            if (change < 0)
            {
                _stats.DefDamage -= change;
            }
        }
        else
        {
            _currentEnemyHp += change;
            // Damage the enemy takes counts as the player's attack damage.
            if (change < 0)
            {
                _stats.AtkDamage -= change;
            }
        }

        // The boss's lost hp is summed and divided by its full hp, or by 1 when that is zero: 1250
        // lost of 5000 gives 0.25.
        if (_boss != null && _boss.Id == charUid && change < 0)
        {
            _boss.TotalHpChanged -= change;
            _boss.TotalHpChangedPercent = (double)_boss.TotalHpChanged / Mathf.Max(1, _boss.HpMax);
        }

        // Listeners get the side's new hp total, not the unit's hp.
        _onHealthChanged.Invoke(team, team == Team.Player ? _currentPlayerHp : _currentEnemyHp);
    }

    private void OnCharBeingDie(int charUid)
    {
        CharBattleModel model = _battleObjs.GetCharBattle(charUid);
        // The dead mark makes each death count once, even when Finish reports units whose death
        // had already been reported.
        if (model == null || model._isDead)
        {
            return;
        }

        model._isDead = true;
        // A player death counts as a defence kill and an enemy death as an attack kill.
        if (model._team == Team.Player)
        {
            _stats.DefKills++;
        }
        else
        {
            _stats.AtkKills++;
        }

        Team team = model._team;
        int total = team == Team.Player ? _totalPlayerPower : _totalEnemyPower;
        // The share is living power over power at load: 800 of 2000 gives 0.4, and a side that
        // started with no power reports 0.
        _onForceChanged.Invoke(team, total > 0 ? (float)GetPower(team) / total : 0f);
    }

    private void OnCharDead(int charUid)
    {
        Character character = _battleObjs.GetChar(charUid);
        if (character == null)
        {
            return;
        }

        Team team = character.Team;
        Node node = character.Node;
        if (node != null)
        {
            // The unit's node is freed, so the next layout closes its place in the group.
            _nodeManager.DeleteNode(team, node.GroupId, node.Id);
            _charByNodeId.Remove(node.Id);
        }
        _battleObjs.RemoveChar(character);

        _onCharacterDestroyed.Invoke(team, charUid);
    }

    private List<Character> AliveChars()
    {
        // GetChars returns a new list, so adding the enemy and removing the dying never touches
        // the battle's stored lists.
        List<Character> chars = GetChars(Team.Player);
        chars.AddRange(_battleObjs.GetChars(Team.Enemy));
        // A unit about to die counts as dead here, even before its death plays.
        chars.RemoveAll(character => character == null || character.IsGoingToDie);
        return chars;
    }

    private bool HasAlive(Team team)
    {
        List<Character> chars = _battleObjs.GetChars(team).ToList();
        // Units whose hp has run out are already excluded, so a side can count as wiped before its
        // last death plays.
        return chars.Exists(character => character != null && !character.IsGoingToDie);
    }

    private bool HasAlive(Team team, CharClass charClass)
    {
        List<Character> chars = _battleObjs.GetChars(team).ToList();
        return chars.Exists(character => character != null && !character.IsGoingToDie && character.CharClass == charClass);
    }

    private bool AnyAttacking()
    {
        List<Character> chars = AliveChars();
        return chars.Exists(character => character.State == HeroState.Attack);
    }

    private bool AnyMoving()
    {
        List<Character> chars = AliveChars();
        return chars.Exists(character => character.Movement.IsMoving);
    }

    /// <summary>
    /// The power of the side's living units.
    /// </summary>
    private int GetPower(Team team)
    {
        int power = 0;
        List<Character> chars = _battleObjs.GetChars(team).ToList();
        for (int i = 0; i < chars.Count; i++)
        {
            if (chars[i] != null && !chars[i].IsGoingToDie)
            {
                power += chars[i].PowerValue;
            }
        }
        return power;
    }

    #endregion

    #region Result

    /// <summary>
    /// The player wins when it still has units and the enemy has none; a battle that runs out of
    /// rounds is lost. Casualty rates are the share of each side's units that died.
    /// </summary>
    private void Finish()
    {
        // The guard makes the end run once, and also makes it do nothing after ExitBattle.
        if (_finished)
        {
            return;
        }
        _finished = true;
        _turnRunning = false;
        _battlePhase = BattlePhase.Prepare;

        // Both sides are checked before the dying are marked, and units about to die already count
        // as dead here.
        bool playerAlive = HasAlive(Team.Player);
        bool enemyAlive = HasAlive(Team.Enemy);

        // Units whose hp ran out this frame have not entered their Die state yet; they count as dead.
        List<Character> chars = GetChars(Team.Player);
        chars.AddRange(_battleObjs.GetChars(Team.Enemy));
        for (int i = 0; i < chars.Count; i++)
        {
            if (chars[i] != null && chars[i].IsGoingToDie)
            {
                OnCharBeingDie(chars[i].Id);
            }
        }

        // Only a living player facing no living enemy wins; both sides wiped, or the round limit
        // reached, is a loss.
        _resultData._result = playerAlive && !enemyAlive ? ResultStatus.Win : ResultStatus.Lose;
        _resultData._battleTurn = _turn;
        _resultData._battleTime = _battleTime;
        // The attacker's figures come from the player's side and the defender's from the enemy's.
        _resultData._casualtiesRateAtk = FillCasualties(Team.Player, _resultData._atkCasualtyModels);
        _resultData._casualtiesRateDef = FillCasualties(Team.Enemy, _resultData._defCasualtyModels);

        _stats.Turns = _turn;
        _stats.Time = _battleTime;
        _resultData._battleStats = _stats;
        if (_boss != null)
        {
            _resultData._bossScore = _boss.TotalHpChanged;
        }

        // Every unit still alive on either side stops and cheers, so at the round limit both sides
        // cheer.
        List<Character> winners = AliveChars();
        for (int i = 0; i < winners.Count; i++)
        {
            winners[i].Movement.Stop();
            winners[i].Cheer();
        }

        // BattleFinished is raised only when SendEnd calls back, which may be after the server
        // answers.
        StartCoroutine(SendEnd(() => _onBattleFinished.Invoke(_resultData)));
    }

    /// <summary>
    /// Lists the side's dead by character id and returns the share of its units (advisors left out)
    /// that died.
    /// </summary>
    private float FillCasualties(Team team, List<CasualtyModel> casualties)
    {
        casualties.Clear();
        int total = 0;
        int dead = 0;
        List<CharBattleModel> models = GetCharBattles(team);
        for (int i = 0; i < models.Count; i++)
        {
            CharBattleModel model = models[i];
            // Advisors are left out of both counts.
            if (model._charType == CharType.Advisor)
            {
                continue;
            }

            total++;
            if (!model._isDead)
            {
                continue;
            }

            dead++;
            // The dead are grouped by character id in spawn order: 10 units with 3 dead of one id
            // and 1 of another give two entries, 3 and 1, and a rate of 0.4.
            CasualtyModel casualty = casualties.Find(c => c.CharId == model._charId);
            if (casualty == null)
            {
                casualties.Add(new CasualtyModel(model._charId, 1));
            }
            else
            {
                casualty.Quantity++;
            }
        }
        // A side with no units has a rate of 0.
        return total > 0 ? (float)dead / total : 0f;
    }

    private List<CharBattleModel> GetCharBattles(Team team)
    {
        // FindAll returns a new list, so callers can read it without touching _charBattles.
        return _charBattles.FindAll(model => model._team == team);
    }

    /// <summary>
    /// The side's army as it stands now: each troop's quantity is its units left alive.
    /// </summary>
    private ArmyData_Server GetSurvivorArmy(Team team)
    {
        ArmyData_Battle army = _battleDataMan.GetArmyData(team);
        List<CharData_Battle> survivors = new List<CharData_Battle>();
        List<CharBattleModel> models = GetCharBattles(team);
        for (int i = 0; i < army.charDatas.Count; i++)
        {
            CharData_Battle charData = army.charDatas[i];
            // Each army entry gets a copy with only its quantity changed, and the advisor data is
            // passed on as it is.
            CharData_Battle survivor = new CharData_Battle();
            survivor._charId = charData._charId;
            survivor._level = charData._level;
            survivor._charType = charData._charType;
            survivor._charClass = charData._charClass;
            survivor._charName = charData._charName;
            survivor._sortValue = charData._sortValue;
            survivor._formUnit = charData._formUnit;
            // Living units are matched by character id alone, so every entry with an id gets the
            // count of all living units of that id.
            survivor._quantity = models.FindAll(m => m._charId == charData._charId && !m._isDead).Count;
            survivors.Add(survivor);
        }
        return new ArmyData_Server(survivors, army.advisorData);
    }

    private void SendStart()
    {
        // In replay playback, or with no controller, nothing is sent.
        if (_controller == null || _resultData._viewingReplay)
        {
            return;
        }

        ArmyData_Battle army = _battleDataMan.GetArmyData(Team.Player);
        // Each battle type has its own start message; a type not listed here, such as TestBalance,
        // sends none.
        switch (_battleType)
        {
            case BattleType.Campaign:
                _controller.Send_StartBattle_Campaign(army);
                break;
            case BattleType.Arena:
                _controller.Send_StartBattle_Arena(army);
                break;
            case BattleType.Training:
                _controller.Send_StartBattle_Training(army);
                break;
            case BattleType.Event:
                _controller.Send_StartBattle_Event(army);
                break;
            case BattleType.Conquer:
                _controller.Send_StartBattle_Conquer(army);
                break;
            case BattleType.ClanBoss:
                // The clan boss start also carries the player's clan id.
                _controller.Send_StartBattle_ClanBoss(army, Player.Default.Profile.ClanId);
                break;
        }
    }

    /// <summary>
    /// Sends the result the way the battle's type asks, and calls finished when the server has
    /// answered; types the server does not keep finish without waiting for one.
    /// </summary>
    private IEnumerator SendEnd(System.Action finished)
    {
        // Units that died this frame record their Die state in the next frame's Update; the end
        // (which stores the replay) waits for it.
        yield return null;
        // Without a controller, or in replay playback, the result is reported at once.
        if (_controller == null || _resultData._viewingReplay)
        {
            finished();
            yield break;
        }

        ArmyData_Server army = GetSurvivorArmy(Team.Player);
        switch (_battleType)
        {
            case BattleType.Campaign:
                _controller.Send_EndBattle_Campaign(army, _resultData, finished);
                break;
            case BattleType.Arena:
                _controller.Send_EndBattle_Arena(_replayManager, army, _resultData, finished);
                break;
            case BattleType.Training:
                _controller.Send_EndBattle_Training(army, _resultData, finished);
                break;
            case BattleType.Event:
                _controller.Send_EndBattle_Event(army, _resultData, finished);
                break;
            case BattleType.Conquer:
                _controller.Send_EndBattle_Conquer(army, _resultData, finished);
                break;
            case BattleType.ClanBoss:
                // The clan boss end also carries the boss's lost hp, or 0 when no boss was
                // spawned.
                _controller.Send_EndBattle_ClanBoss(army, _boss != null ? _boss.TotalHpChanged : 0, _resultData, finished);
                break;
            case BattleType.TestBalance:
                // A balance test sends the battle id and the attacker's casualty rate and finishes
                // without waiting for an answer.
                _controller.Send_EndBattle_Balance(_resultData._battleId, _resultData._casualtiesRateAtk);
                finished();
                break;
            default:
                finished();
                break;
        }
    }

    #endregion
}
