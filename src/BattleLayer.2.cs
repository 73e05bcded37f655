/*
 * Base class for battle screens that turns the Battle component's listener callbacks into hooks
 * that subclasses can override. OnAwake registers a private handler for each battle event. Each
 * handler calls a protected virtual OnBattle_* method whose default does nothing, so a subclass
 * overrides only the events it shows. The base also keeps a running character count and the
 * attached BattleController for subclasses.
 */
using UnityEngine;

/// <summary>
/// Battle layer base class
/// </summary>
public class BattleLayer : Layer
{
  #region Protected fields

  /// <summary>
  /// Must be assigned in the inspector, since OnAwake calls into it with no null check.
  /// </summary>
  [SerializeField] protected Battle _battle = null;

  /// <summary>
  /// Raised on each spawn event and lowered on each destroy event, before the subclass hook runs;
  /// it counts events rather than reading from the battle.
  /// </summary>
  protected int _totalCharacter = 0;
  protected BattleController _controller = null;

  #endregion

  #region Unity Method

  /// <summary>
  /// Listeners are registered only here, so a subclass that overrides OnAwake must call
  /// base.OnAwake or it gets no battle events.
  /// </summary>
  protected override void OnAwake()
  {
    base.OnAwake();

    _battle.SetAdvisorLoadedListener(OnAdvisorLoaded);
    _battle.SetCharacterSpawnedListener(OnCharSpawned);
    _battle.SetCharacterDestroyedListener(OnCharDestroyed);
    _battle.SetGroupCreatedListener(OnGroupCreated);
    _battle.SetBattleStartListener(OnBattleStart);
    _battle.SetAttackTimeChangedListener(OnAttackTimeChanged);
    _battle.SetBattleTimeChangedListener(OnBattleTimeChanged);
    _battle.SetBattleNextTurnListener(OnNextTurn);
    _battle.SetBattleTurnBeganListener(OnTurnBegan);
    _battle.SetBattleTurnFinishedListener(OnTurnFinished);
    _battle.SetBattleRoundChanged(OnRoundChanged);
    _battle.SetBattleFinishedListener(OnBattleFinished);
    _battle.SetBattleLoadedListener(OnBattleLoaded);
    _battle.SetBattleHealthChangedListener(OnTotalHealthChanged);
    _battle.SetBattleResumedListener(OnBattleResumed);
    _battle.SetBattleExitedListener(OnBattleExited);
    _battle.SetBattleCharClassAlive(OnBattleCharClassAlive);
  }

  /// <summary>
  /// The cast throws InvalidCastException when the controller is not a BattleController; overrides
  /// call this first so _controller is set.
  /// </summary>
  protected override void OnAttachController(BaseController controller)
  {
    _controller = (BattleController)controller;
  }

  #endregion

  #region Event

  /// <summary>
  /// Each private handler only forwards its arguments to the matching hook, so listener
  /// registration stays in this class.
  /// </summary>
  private void OnAdvisorLoaded(Advisor advisor)
  {
    OnBattle_AdvisorLoaded(advisor);
  }

  /// <summary>
  /// The count changes before the hook, so OnBattle_CharacterSpawned already sees the new total.
  /// </summary>
  private void OnCharSpawned(Team team, int charUid)
  {
    _totalCharacter++;
    OnBattle_CharacterSpawned(team, charUid);
  }

  private void OnCharDestroyed(Team team, int charUid)
  {
    _totalCharacter--;
    OnBattle_CharacterDestroyed(team, charUid);
  }

  private void OnGroupCreated(Team team, int numOfGroup, int groupId, int charAmount)
  {
    OnBattle_GroupCreated(team, numOfGroup, groupId, charAmount);
  }

  private void OnAttackTimeChanged(float time, float maxTime)
  {
    OnBattle_AttackTimeChanged(time, maxTime);
  }

  private void OnBattleStart()
  {
    OnBattle_Start();
  }

  private void OnBattleTimeChanged(int time)
  {
    OnBattle_TimeChanged(time);
  }

  private void OnNextTurn(CharClass charClass, int turn)
  {
    OnBattle_NextTurn(charClass, turn);
  }

  private void OnTurnBegan()
  {
    OnBattle_TurnBegan();
  }

  private void OnTurnFinished()
  {
    OnBattle_TurnFinished();
  }

  private void OnRoundChanged(int round)
  {
    OnBattle_RoundChanged(round);
  }

  private void OnBattleFinished(BattleResultData result)
  {
    OnBattle_Finished(result);
  }

  private void OnBattleLoaded()
  {
    OnBattle_Loaded();
  }

  private void OnTotalHealthChanged(Team team, int currentHp)
  {
    OnBattle_TotalHealthChanged(team, currentHp);
  }

  private void OnBattleResumed()
  {
    OnBattle_Resumed();
  }

  private void OnBattleExited()
  {
    OnBattle_Exited();
  }

  private void OnBattleCharClassAlive(CharClass charClass, bool isAlive)
  {
    OnBattle_CharClassAlive(charClass, isAlive);
  }

  #endregion

  #region Virtual method

  /// <summary>
  /// Default hooks do nothing, so an event whose hook is not overridden is ignored.
  /// </summary>
  protected virtual void OnBattle_AdvisorLoaded(Advisor advisor)
  { }

  protected virtual void OnBattle_CharacterSpawned(Team team, int charUid)
  { }

  protected virtual void OnBattle_CharacterDestroyed(Team team, int charUid)
  { }

  protected virtual void OnBattle_GroupCreated(Team team, int numOfGroup, int groupId, int charAmount)
  { }

  protected virtual void OnBattle_Start()
  { }

  protected virtual void OnBattle_AttackTimeChanged(float time, float maxTime) 
  { }

  protected virtual void OnBattle_TimeChanged(int time) 
  { }

  protected virtual void OnBattle_NextTurn(CharClass charClass, int turn) 
  { }

  protected virtual void OnBattle_TurnBegan() 
  { }

  protected virtual void OnBattle_TurnFinished() 
  { }

  protected virtual void OnBattle_RoundChanged(int round) { }

  protected virtual void OnBattle_Finished(BattleResultData result) 
  { }

  protected virtual void OnBattle_Loaded() 
  { }

  protected virtual void OnBattle_TotalHealthChanged(Team team, int currentHp) 
  { }

  protected virtual void OnBattle_Resumed() 
  { }

  protected virtual void OnBattle_Exited() 
  { }

  protected virtual void OnBattle_CharClassAlive(CharClass charClass, bool isAlive)
  { }

  #endregion
}
