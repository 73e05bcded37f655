/// <summary>
/// Base for battle screens. In OnAwake it registers a private handler for each event of the
/// serialized Battle, and each handler forwards to a protected virtual OnBattle_ hook whose default
/// does nothing, so a subclass overrides only the events it shows. It also keeps a running count of
/// live characters and stores the controller given to OnAttachController as a BattleController.
/// _battle must be assigned before Awake, since every registration goes through it.
/// </summary>
public class BattleLayer : Layer
{
    [UnityEngine.SerializeField()] protected Battle _battle;
    /// <summary>
    /// Raised on each spawn and lowered on each destroy, always before the matching hook runs.
    /// </summary>
    protected int _totalCharacter;
    protected BattleController _controller;
    protected override void OnAwake()
    {
        base.OnAwake();
        _battle.SetGeneralLoadedListener(new UnityEngine.Events.UnityAction<Character>(OnGeneralLoaded));
        _battle.SetAdvisorLoadedListener(new UnityEngine.Events.UnityAction<Advisor>(OnAdvisorLoaded));
        _battle.SetCharacterSpawnedListener(new UnityEngine.Events.UnityAction<Team, int>(OnCharSpawned));
        _battle.SetCharacterDestroyedListener(new UnityEngine.Events.UnityAction<Team, int>(OnCharDestroyed));
        _battle.SetGroupCreatedListener(new UnityEngine.Events.UnityAction<Team, int, int, int>(OnGroupCreated));
        _battle.SetBattleStartListener(new UnityEngine.Events.UnityAction(OnBattleStart));
        _battle.SetAttackTimeChangedListener(new UnityEngine.Events.UnityAction<float, float>(OnAttackTimeChanged));
        _battle.SetBattleTimeChangedListener(new UnityEngine.Events.UnityAction<int>(OnBattleTimeChanged));
        _battle.SetBattleNextTurnListener(new UnityEngine.Events.UnityAction<CharClass, int>(OnNextTurn));
        _battle.SetBattleTurnBeganListener(new UnityEngine.Events.UnityAction(OnTurnBegan));
        _battle.SetBattleTurnFinishedListener(new UnityEngine.Events.UnityAction(OnTurnFinished));
        _battle.SetBattleRoundChanged(new UnityEngine.Events.UnityAction<int>(OnRoundChanged));
        _battle.SetBattleFinishedListener(new UnityEngine.Events.UnityAction<BattleResultData>(OnBattleFinished));
        _battle.SetBattleLoadedListener(new UnityEngine.Events.UnityAction(OnBattleLoaded));
        _battle.SetBattleHealthChangedListener(new UnityEngine.Events.UnityAction<Team, int>(OnTotalHealthChanged));
        _battle.SetBattleResumedListener(new UnityEngine.Events.UnityAction(OnBattleResumed));
        _battle.SetBattleExitedListener(new UnityEngine.Events.UnityAction(OnBattleExited));
        _battle.SetBattleCharClassAlive(new UnityEngine.Events.UnityAction<CharClass, bool>(OnBattleCharClassAlive));
        // Force changes are registered straight to the virtual hook rather than through a private
        // forwarder, so an override receives the event directly.
        _battle.SetBattleForceChanged(new UnityEngine.Events.UnityAction<Team, float>(OnBattleForceChanged));
        return;
    }

    protected override void OnAttachController(BaseController controller)
    {
        // The cast throws InvalidCastException if the controller is not a BattleController;
        // subclasses read _controller only after calling this.
        _controller = (BattleController)controller;
        return;
    }

    private void OnGeneralLoaded(Character character)
    {
        this.OnBattle_GeneralLoaded(character);
        return;
    }

    private void OnAdvisorLoaded(Advisor advisor)
    {
        this.OnBattle_AdvisorLoaded(advisor);
        return;
    }

    private void OnCharSpawned(Team team, int charUid)
    {
        // The count changes before the hook, so on the third spawn the hook already sees 3.
        _totalCharacter = _totalCharacter + 1;
        this.OnBattle_CharacterSpawned(team, charUid);
        return;
    }

    private void OnCharDestroyed(Team team, int charUid)
    {
        _totalCharacter = _totalCharacter - 1;
        this.OnBattle_CharacterDestroyed(team, charUid);
        return;
    }

    private void OnGroupCreated(Team team, int numOfGroup, int groupId, int charAmount)
    {
        this.OnBattle_GroupCreated(team, numOfGroup, groupId, charAmount);
        return;
    }

    private void OnAttackTimeChanged(float time, float maxTime)
    {
        this.OnBattle_AttackTimeChanged(time, maxTime);
        return;
    }

    private void OnBattleStart()
    {
        this.OnBattle_Start();
        return;
    }

    private void OnBattleTimeChanged(int time)
    {
        this.OnBattle_TimeChanged(time);
        return;
    }

    private void OnNextTurn(CharClass charClass, int turn)
    {
        this.OnBattle_NextTurn(charClass, turn);
        return;
    }

    private void OnTurnBegan()
    {
        this.OnBattle_TurnBegan();
        return;
    }

    private void OnTurnFinished()
    {
        this.OnBattle_TurnFinished();
        return;
    }

    private void OnRoundChanged(int round)
    {
        this.OnBattle_RoundChanged(round);
        return;
    }

    private void OnBattleFinished(BattleResultData result)
    {
        this.OnBattle_Finished(result);
        return;
    }

    private void OnBattleLoaded()
    {
        this.OnBattle_Loaded();
        return;
    }

    private void OnTotalHealthChanged(Team team, int currentHp)
    {
        this.OnBattle_TotalHealthChanged(team, currentHp);
        return;
    }

    private void OnBattleResumed()
    {
        this.OnBattle_Resumed();
        return;
    }

    private void OnBattleExited()
    {
        this.OnBattle_Exited();
        return;
    }

    private void OnBattleCharClassAlive(CharClass charClass, bool isAlive)
    {
        this.OnBattle_CharClassAlive(charClass, isAlive);
        return;
    }

    /// <summary>
    /// Every hook below defaults to doing nothing, so skipping an override simply ignores that
    /// event.
    /// </summary>
    protected virtual void OnBattleForceChanged(Team team, float rate)
    {
        return;
    }

    protected virtual void OnBattle_GeneralLoaded(Character character)
    {
        return;
    }

    protected virtual void OnBattle_AdvisorLoaded(Advisor advisor)
    {
        return;
    }

    protected virtual void OnBattle_CharacterSpawned(Team team, int charUid)
    {
        return;
    }

    protected virtual void OnBattle_CharacterDestroyed(Team team, int charUid)
    {
        return;
    }

    protected virtual void OnBattle_GroupCreated(Team team, int numOfGroup, int groupId, int charAmount)
    {
        return;
    }

    protected virtual void OnBattle_Start()
    {
        return;
    }

    protected virtual void OnBattle_AttackTimeChanged(float time, float maxTime)
    {
        return;
    }

    protected virtual void OnBattle_TimeChanged(int time)
    {
        return;
    }

    protected virtual void OnBattle_NextTurn(CharClass charClass, int turn)
    {
        return;
    }

    protected virtual void OnBattle_TurnBegan()
    {
        return;
    }

    protected virtual void OnBattle_TurnFinished()
    {
        return;
    }

    protected virtual void OnBattle_RoundChanged(int round)
    {
        return;
    }

    protected virtual void OnBattle_Finished(BattleResultData result)
    {
        return;
    }

    protected virtual void OnBattle_Loaded()
    {
        return;
    }

    protected virtual void OnBattle_TotalHealthChanged(Team team, int currentHp)
    {
        return;
    }

    protected virtual void OnBattle_Resumed()
    {
        return;
    }

    protected virtual void OnBattle_Exited()
    {
        return;
    }

    protected virtual void OnBattle_CharClassAlive(CharClass charClass, bool isAlive)
    {
        return;
    }

}
