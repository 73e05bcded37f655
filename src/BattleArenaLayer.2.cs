/*
 * Drives the arena battle screen through the OnBattle_* hooks that BattleLayer forwards from the
 * battle. On load it records both teams' total HP, sets the auto-start and auto-next-turn flags,
 * and fills the HP bars. Each later health change goes through UpdateHP, which adds the HP lost to
 * a kill label and sets the bar percent. Advisor prefabs are created hidden as their advisors load
 * and are shown 1.2 seconds after the battle starts. Each new turn updates the round text, runs or
 * skips the turn animation, resets the kill labels and prompts both HP bars.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using TMPro;
using BRIVETO.UI;

/// <summary>
/// Battle arena layer
/// </summary>
public class BattleArenaLayer : BattleLayer
{
  #region Public fields

  public TextMeshProUGUI _txtRound = null;
  public BRIVETO.ProgressBarUI _pbPlayerHp = null;
  public BRIVETO.ProgressBarUI _pbEnemyHp = null;
  public Transform _leftAdvisorAnchor = null;
  public Transform _rightAdvisorAnchor = null;
  /// <summary>
  /// Particle objects that follow their bar's midground: shown on begin, moved to the reported
  /// anchored position on update, hidden 0.1 seconds after end.
  /// </summary>
  public RectTransform _parPlayer = null;
  public RectTransform _parEnemy = null;
  public GameRoundAnimator _turnAnimator = null;
  /// <summary>
  /// Used only when it holds exactly two entries: index 0 gathers HP lost by the enemy and index 1
  /// HP lost by the player, and both reset at each new turn.
  /// </summary>
  public KillLabel[] _killLabel = null;
  public GameObject _battleHUB = null;
  public GameObject _resultLayerRef = null;
  public GameObject _damageLabelRef = null;
  public PowerBar _powerBar = null;

  #endregion

  #region Private fields
  
  /// <summary>
  /// Created in OnBattle_AdvisorLoaded and left null when no advisor of that team loads, which
  /// AdvisorAppearDelay checks.
  /// </summary>
  private AdvisorUI _advisorPlayer = null;
  private AdvisorUI _advisorEnemy = null;

  // HP
  private int _totalPlayerHp = 0;
  private int _totalEnemyHp = 0;

  // Round
  private int _limitRound = 0;

  // Keep the current HP for KillLabel
  private int _curPlayerHp = 0;
  private int _curEnemyHp = 0;

  #endregion

  #region Unity Method

  /// <summary>
  /// Links the midground begin, update and end callbacks of both HP bars to their particle
  /// handlers, and sends the turn animator's finish back to the battle; base.OnAwake runs first
  /// because it registers the battle event listeners.
  /// </summary>
  protected override void OnAwake()
  {
    base.OnAwake();

    _pbPlayerHp.SetOnMidgroungBegin(OnPlayerMidgroundBegin);
    _pbPlayerHp.SetOnMidgroungUpdate(OnPlayerMidgroundUpdate);
    _pbPlayerHp.SetOnMidgroungEnd(OnPlayerMidgroundEnd);

    _pbEnemyHp.SetOnMidgroungBegin(OnEnemyMidgroundBegin);
    _pbEnemyHp.SetOnMidgroungUpdate(OnEnemyMidgroundUpdate);
    _pbEnemyHp.SetOnMidgroungEnd(OnEnemyMidgroundEnd);

    _turnAnimator.SetAnimFinishListener(_battle.OnGameRoundAnimationFinished);
  }

  /// <summary>
  /// base.OnAttachController stores the cast BattleController in _controller, so it must run before
  /// _controller is handed to the battle.
  /// </summary>
  protected override void OnAttachController(BaseController controller)
  {
    base.OnAttachController(controller);
    _battle.SetController(_controller);
  }

  #endregion

  #region LayerBase

  /// <summary>
  /// Plays the HUD's Appear trigger only when it has an Animator, then starts the delay before the
  /// hidden advisor UIs are shown.
  /// </summary>
  protected override void OnBattle_Start()
  {
    var targetAnimator = _battleHUB.GetComponent<Animator>();

    if (targetAnimator != null) {
      targetAnimator.SetTrigger("Appear");
    }

    StartCoroutine(AdvisorAppearDelay());
  }

  protected override void OnBattle_Loaded()
  {
    _totalPlayerHp = _battle.TotalPlayerHp;
    _totalEnemyHp = _battle.TotalEnemyHp;

    // Current HP starts at the total, so the first UpdateHP calls add total minus current to the
    // kill labels; loading at 800 of 1000 player HP adds 200 to label 1.
    _curPlayerHp = _totalPlayerHp;
    _curEnemyHp = _totalEnemyHp;

    _limitRound = _battle.LimitRound;

    int currentPlayerHp = _battle.CurrentPlayerHp;
    int currentEnemyHp = _battle.CurrentEnemyHp;

    UpdateHP(Team.Player, currentPlayerHp);
    UpdateHP(Team.Enemy, currentEnemyHp);

    // Setup battle feature
    bool autoStart = true;
    bool autoNextTurn = true;

    // Both flags default to true; only an Attack battle with a BattleParam on the controller takes
    // them from that parameter.
    if (_battle.BattleType == BattleType.Attack && _controller.BattleParam != null) {
      var battleParam = _controller.BattleParam;
      autoStart = battleParam.AutoStart;
      autoNextTurn = battleParam.AutoNextTurn;
    }

    _battle.AutoStartBattle = autoStart;
    _battle.AutoNextTurn = autoNextTurn;

    _turnAnimator.SetCurrentTurn(TurnOrder.Cav);

    if (_powerBar != null) {
      _powerBar.SetValue(_battle.CurrentPlayerPower, _battle.CurrentEnemyPower);
    }

    LoadingEffect.Default.FadeOut(null);
  }

  /// <summary>
  /// Loads the prefab at AdvisorUI/UI.&lt;charId&gt; from Resources and instantiates it under the
  /// team's anchor without keeping world position. It then binds the prefab to the advisor and its
  /// turn interval, and subscribes to the AI's turn changes so the turn circle updates. The object
  /// stays inactive until AdvisorAppearDelay shows it.
  /// </summary>
  protected override void OnBattle_AdvisorLoaded(Advisor advisor)
  {
    AdvisorAI data = advisor.AdvisorAI;
    string charId = advisor.CharId;
    Team team = advisor.Team;

    string path = "AdvisorUI/UI." + charId;

    if (team == Team.Player) {
      var playerAdvisor = Instantiate(Resources.Load<GameObject>(path), _leftAdvisorAnchor, false);
      _advisorPlayer = playerAdvisor.GetComponent<AdvisorUI>();
      _advisorPlayer.SetAdvisor(advisor);
      _advisorPlayer.SetUIDot(data.IntervalTurn);

      data.SetTurnChangedListener(OnPlayerAdvisorTurnChanged);

      playerAdvisor.SetActive(false);

    } else {
      var enemyAdvisor = Instantiate(Resources.Load<GameObject>(path), _rightAdvisorAnchor, false);
      _advisorEnemy = enemyAdvisor.GetComponent<AdvisorUI>();
      _advisorEnemy.SetAdvisor(advisor);
      _advisorEnemy.SetUIDot(data.IntervalTurn);

      data.SetTurnChangedListener(OnEnemyAdvisorTurnChanged);

      enemyAdvisor.SetActive(false);
    }
  }

  protected override void OnBattle_TotalHealthChanged(Team team, int currentHp)
  {
    UpdateHP(team, currentHp);
  }

  protected override void OnBattle_AttackTimeChanged(float time, float maxTime)
  { }

  protected override void OnBattle_NextTurn(CharClass charClass, int turn)
  {
    _txtRound.text = turn.ToString();

    // When the HUD is inactive no turn animation plays, so the battle gets the same finished call
    // directly that the animator's finish listener would make.
    if (_battleHUB.activeSelf) {
      _turnAnimator.ChangeNextTurn();

    } else {
      _battle.OnGameRoundAnimationFinished();
    }

    // Clearing the labels here means their damage totals cover only the current turn.
    if (_killLabel.Length == 2) {
      _killLabel[0].Reset();
      _killLabel[1].Reset();
    }

    _pbPlayerHp.ManualLearpMidground();
    _pbEnemyHp.ManualLearpMidground();
  }

  protected override void OnBattle_RoundChanged(int round)
  { }

  /// <summary>
  /// The result layer is created as a sibling of this layer under the same parent.
  /// </summary>
  protected override void OnBattle_Finished(BattleResultData resultData)
  {
    var resultObj = Instantiate(_resultLayerRef, transform.parent);
    var resultLayer = resultObj.GetComponent<BattleResultLayer>();
    resultLayer.SetBattleResult(resultData);
  }

  /// <summary>
  /// Maps Inf, Skr and Cav to the turn slot of the same name; any other class is ignored.
  /// </summary>
  protected override void OnBattle_CharClassAlive(CharClass charClass, bool isAlive)
  {
    if (charClass == CharClass.Inf) {
      _turnAnimator.SetTurnEnable(TurnOrder.Inf, isAlive);

    } else if (charClass == CharClass.Skr) {
      _turnAnimator.SetTurnEnable(TurnOrder.Skr, isAlive);

    } else if (charClass == CharClass.Cav) {
      _turnAnimator.SetTurnEnable(TurnOrder.Cav, isAlive);

    }
  }

  protected override void OnBattle_Exited()
  {
    _controller.ExitBattle(_battle.BattleType);
  }

  #endregion

  #region Events

  public void OnRetreatClick()
  {
    _battle.ExitBattle();
  }

  public void OnFastClick()
  {
  }

  #endregion

  #region Private fields

  private void OnPlayerMidgroundBegin(float percent)
  {
    _parPlayer.gameObject.SetActive(true);
  }

  private void OnPlayerMidgroundUpdate(float percent, Vector2 position)
  {
    _parPlayer.anchoredPosition = position;
  }

  private void OnPlayerMidgroundEnd(float percent)
  {
    StartCoroutine(ParticleStopDelay(_parPlayer.gameObject));
  }

  private void OnEnemyMidgroundBegin(float percent)
  {
    _parEnemy.gameObject.SetActive(true);
  }

  private void OnEnemyMidgroundUpdate(float percent, Vector2 position)
  {
    _parEnemy.anchoredPosition = position;
  }

  private void OnEnemyMidgroundEnd(float percent)
  {
    StartCoroutine(ParticleStopDelay(_parEnemy.gameObject));
  }

  private void OnPlayerAdvisorTurnChanged(int turnCount, int turnMax, bool animate)
  {
    _advisorPlayer.SetTurnCircle(turnCount, turnMax, animate);
  }

  private void OnEnemyAdvisorTurnChanged(int turnCount, int turnMax, bool animate)
  {
    _advisorEnemy.SetTurnCircle(turnCount, turnMax, animate);
  }

  /// <summary>
  /// Hides the given particle object 0.1 seconds after its bar's midground ends.
  /// </summary>
  private IEnumerator ParticleStopDelay(GameObject go)
  {
    yield return new WaitForSeconds(0.1f);
    go.SetActive(false);

    yield return null;
  }

  /// <summary>
  /// After 1.2 seconds, activates whichever advisor UIs exist by then.
  /// </summary>
  private IEnumerator AdvisorAppearDelay()
  {
    yield return new WaitForSeconds(1.2f);

    if (_advisorPlayer != null) {
      _advisorPlayer.gameObject.SetActive(true);
    }

    if (_advisorEnemy != null) {
      _advisorEnemy.gameObject.SetActive(true);
    }
  }
  
  /// <summary>
  /// Picks the team's total, previous HP and bar, and stores the new HP. It then adds the drop
  /// since the last call to that team's kill label and sets the bar to current over total. A rise
  /// in HP adds a negative amount to the label.
  /// </summary>
  private void UpdateHP(Team team, int currentHp)
  {
    BRIVETO.ProgressBarUI pb;
    int totalHp;
    int prevHp;

    if (team == Team.Player) {
      totalHp = _totalPlayerHp;
      prevHp = _curPlayerHp;
      pb = _pbPlayerHp;

      _curPlayerHp = currentHp;
    } else {
      totalHp = _totalEnemyHp;
      prevHp = _curEnemyHp;
      pb = _pbEnemyHp;
      
      _curEnemyHp = currentHp;
    }

    if (_killLabel.Length == 2) {
      if (team == Team.Player) {
        _killLabel[1].Damage += prevHp - _curPlayerHp;
      } else {
        _killLabel[0].Damage += prevHp - _curEnemyHp;
      }
    }

    // A zero total is treated as one to avoid dividing by zero; any positive current HP then gives
    // 1.
    if (totalHp == 0) {
      totalHp = 1;
    }
    
    // Example: 420 of 1000 gives 0.42; -5 clamps to 0 and 1200 clamps to 1.
    float percent = currentHp / (float)totalHp;

    if (percent > 1.0f) {
      percent = 1.0f;
    }
    if (percent < 0.0f) {
      percent = 0.0f;
    }

    pb.Percent = percent;
  }

  /// <summary>
  /// Refreshes the optional power bar with both teams' current power after each destroyed
  /// character.
  /// </summary>
  protected override void OnBattle_CharacterDestroyed(Team team, int charUid)
  {
    if (_powerBar != null) {
      _powerBar.SetValue(_battle.CurrentPlayerPower, _battle.CurrentEnemyPower);
    }
  }

  #endregion
}
