/*
 * Drives the campaign battle screen through the OnBattle_* hooks of BattleLayer. It writes
 * character count, attack time, battle time and round to text fields, and HP to two progress bars.
 * OnBattle_Loaded stores both HP totals, forcing zero to one, and sets the bars without animation;
 * later health changes animate through UpdateHp. Buttons call straight into the battle for attack,
 * auto-attack and pause, and the attack button is disabled from turn begin to turn finish.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Battle campaign layer.
/// </summary>
public class BattleCampaignLayer : BattleLayer
{
  #region Public fields

  public Transform _debug = null;
  public Text _charCount = null;
  public Text _attackTime = null;
  public Text _battleTime = null;
  public Text _txtRound = null;
  public Button _attack = null;
  public BRIVETO.ProgressBarUI _pbPlayer = null;
  public BRIVETO.ProgressBarUI _pbEnemy = null;
  public BRIVETO.ProgressBarUI _pbPlayerEnergy = null;
  public BRIVETO.ProgressBarUI _pbEnemyEnergy = null;
  public RoundUI _roundUI = null;
  public BattlePauseUI _battlePauseUI = null;
  public AdvisorUI _advisorPlayer = null;
  public AdvisorUI _advisorEnemy = null;
  public GameObject _resultLayerRef = null;

  #endregion

  #region Private fields

  private int _totalEnemyHp = 0;
  private int _totalPlayerHp = 0;

  #endregion

  #region Unity Method

  /// <summary>
  /// Both advisor UIs start hidden, and nothing in this layer activates them again.
  /// </summary>
  protected override void OnAwake()
  {
    base.OnAwake();

    _advisorPlayer.gameObject.SetActive(false);
    _advisorEnemy.gameObject.SetActive(false);
  }
  
  /// <summary>
  /// Gives the pause UI the battle before any pause click can show it.
  /// </summary>
  protected override void OnStart()
  {
    base.OnStart();

    _battlePauseUI.SetBattle(_battle);
  }

  #endregion

  #region Events

  public void OnAttackClick()
  {
    _battle.Attack();
  }

  public void OnAutoAttackClick(bool isOn)
  {
    _battle.AutoNextTurn = isOn;
  }

  public void OnPauseClick()
  {
    _battle.BattlePause();
    _battlePauseUI.gameObject.SetActive(true);
  }

  #endregion

  #region LayerBase

  protected override void OnBattle_GroupCreated(Team team, int numOfGroup, int groupId, int charAmount)
  {
  }

  protected override void OnBattle_CharacterSpawned(Team team, int charUid)
  {
    // The base class has already adjusted _totalCharacter before this hook runs.
    _charCount.text = "Char Count: " + _totalCharacter;
  }

  protected override void OnBattle_CharacterDestroyed(Team team, int charUid)
  {
    _charCount.text = "Char Count: " + _totalCharacter;
  }

  protected override void OnBattle_Start()
  {
  }

  protected override void OnBattle_AttackTimeChanged(float time, float maxTime)
  {
    _attackTime.text = string.Format("Attack: {0:0.0}", time);
  }

  protected override void OnBattle_TimeChanged(int time)
  {
    _battleTime.text = "Time: " + time;
  }

  protected override void OnBattle_TurnBegan()
  {
    _attack.interactable = false;
  }

  protected override void OnBattle_TurnFinished()
  {
    _attack.interactable = true;
  }

  protected override void OnBattle_RoundChanged(int round)
  {
    _txtRound.text = "Round: " + round;
    _roundUI.Text = "Round " + round;
    _roundUI.Play();
  }

  /// <summary>
  /// Instantiated at root, then parented to this layer with worldPositionStays false so it keeps
  /// its local layout.
  /// </summary>
  protected override void OnBattle_Finished(BattleResultData resultData)
  {
    var resultObj = Instantiate(_resultLayerRef);
    var resultLayer = resultObj.GetComponent<BattleResultLayer>();
    resultLayer.SetBattleResult(resultData);
    resultObj.transform.SetParent(transform, false);
  }

  protected override void OnBattle_Loaded()
  {
    int enemyHp = _battle.TotalEnemyHp;
    int currentEnemyHp = _battle.CurrentEnemyHp;
    int playerHp = _battle.TotalPlayerHp;
    int currentPlayerHp = _battle.CurrentPlayerHp;
    
    // A zero total is stored as one so UpdateHp can divide; the text then shows current/1.
    if (enemyHp == 0) {
      enemyHp = 1;
    }

    if (playerHp == 0) {
      playerHp = 1;
    }

    _totalEnemyHp = enemyHp;
    _totalPlayerHp = playerHp;

    UpdateHp(Team.Enemy, currentEnemyHp, false);
    UpdateHp(Team.Player, currentPlayerHp, false);

    _debug.gameObject.SetActive(false);
  }

  protected override void OnBattle_AdvisorLoaded(Advisor advisor)
  {
    Team team = advisor.Team;
  }

  protected override void OnBattle_TotalHealthChanged(Team team, int currentHp)
  {
    UpdateHp(team, currentHp, true);
  }

  protected override void OnBattle_Resumed()
  {
  }

  /// <summary>
  /// Leaves the battle by loading the scene at build index 0.
  /// </summary>
  protected override void OnBattle_Exited()
  {
    SceneManager.LoadScene(0);
  }

  #endregion

  #region Private fields

  /// <summary>
  /// Writes current/total to the bar's text, then sets current over total clamped to 0..1, either
  /// animated or at once. Example: 250 of 1000 shows 250/1000 and 0.25; -40 of 1000 shows -40/1000
  /// and 0.
  /// </summary>
  private void UpdateHp(Team team, int currentHp, bool animation)
  {
    int totalHp = 1;
    BRIVETO.ProgressBarUI pb = null;

    if (team == Team.Enemy) {
      totalHp = _totalEnemyHp;
      pb = _pbEnemy;
    
    } else {
      totalHp = _totalPlayerHp;
      pb = _pbPlayer;
    }

    pb._txtValue.SetText(string.Format("{0}/{1}", currentHp, totalHp));

    float percent = currentHp / (float)totalHp;
    
    percent = (percent < 0) ? 0 : percent;
    percent = (percent > 1) ? 1 : percent;
    
    if (animation) {
      pb.Percent = percent;
    } else {
      pb.SetProgressWithoutAnim(percent);
    }
  }

  #endregion
}
