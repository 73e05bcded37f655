/// <summary>
/// Runs a simpler battle screen with text readouts and progress bars, overriding the BattleLayer
/// hooks for health, time, rounds and turns. OnBattle_Loaded caches each side's total HP and sets
/// the bars without animation, and later health changes animate through the same UpdateHp. The
/// attack, auto and pause handlers pass straight to the battle, and the attack button is disabled
/// while a turn runs. When the battle ends, a result popup is created inside this layer; exiting
/// reloads scene 0.
/// </summary>
public class BattleCampaignLayer : BattleLayer
{
    public UnityEngine.Transform _debug;
    public UnityEngine.UI.Text _charCount;
    public UnityEngine.UI.Text _attackTime;
    public UnityEngine.UI.Text _battleTime;
    public UnityEngine.UI.Text _txtRound;
    public UnityEngine.UI.Button _attack;
    public BRIVETO.ProgressBarUI _pbPlayer;
    public BRIVETO.ProgressBarUI _pbEnemy;
    public BRIVETO.ProgressBarUI _pbPlayerEnergy;
    public BRIVETO.ProgressBarUI _pbEnemyEnergy;
    public RoundUI _roundUI;
    public BattlePauseUI _battlePauseUI;
    public AdvisorUI _advisorPlayer;
    public AdvisorUI _advisorEnemy;
    public UnityEngine.GameObject _resultLayerRef;
    /// <summary>
    /// Totals are at least 1, set in OnBattle_Loaded, so UpdateHp never divides by zero.
    /// </summary>
    private int _totalEnemyHp;
    private int _totalPlayerHp;
    protected override void OnAwake()
    {
        base.OnAwake();
        // Both advisor widgets start hidden.
        _advisorPlayer.gameObject.SetActive(false);
        _advisorEnemy.gameObject.SetActive(false);
        return;
    }

    protected override void OnStart()
    {
        base.OnStart();
        // The pause panel gets the battle in Start, after the base Awake has registered the battle
        // listeners.
        _battlePauseUI.SetBattle(_battle);
        return;
    }

    public void OnAttackClick()
    {
        _battle.Attack();
        return;
    }

    public void OnAutoAttackClick(bool isOn)
    {
        _battle.AutoNextTurn = isOn;
        return;
    }

    public void OnPauseClick()
    {
        _battle.BattlePause();
        _battlePauseUI.gameObject.SetActive(true);
        return;
    }

    protected override void OnBattle_GroupCreated(Team team, int numOfGroup, int groupId, int charAmount)
    {
        return;
    }

    protected override void OnBattle_CharacterSpawned(Team team, int charUid)
    {
        // The base has already changed _totalCharacter before this hook runs, so the text shows
        // the updated count.
        _charCount.text = "Char Count: " + _totalCharacter;
        return;
    }

    protected override void OnBattle_CharacterDestroyed(Team team, int charUid)
    {
        _charCount.text = "Char Count: " + _totalCharacter;
        return;
    }

    protected override void OnBattle_Start()
    {
        return;
    }

    protected override void OnBattle_AttackTimeChanged(float time, float maxTime)
    {
        System.Object[] v0 = new System.Object[1];
        v0[0] = time;
        // Shows one decimal place, so a time of 3.46 reads "Attack: 3.5".
        _attackTime.text = System.String.Format("Attack: {0:0.0}", v0);
        return;
    }

    protected override void OnBattle_TimeChanged(int time)
    {
        _battleTime.text = "Time: " + time;
        return;
    }

    protected override void OnBattle_TurnBegan()
    {
        // The attack button is off while a turn plays and comes back on when the turn ends, so
        // only one attack can be started at a time.
        _attack.interactable = false;
        return;
    }

    protected override void OnBattle_TurnFinished()
    {
        _attack.interactable = true;
        return;
    }

    protected override void OnBattle_RoundChanged(int round)
    {
        _txtRound.text = "Round: " + round;
        _roundUI.Text = "Round " + round;
        _roundUI.Play();
        return;
    }

    protected override void OnBattle_Finished(BattleResultData resultData)
    {
        // Unlike the arena screen, the popup becomes a child of this layer; SetParent with false
        // keeps the prefab's local layout values.
        UnityEngine.GameObject v0 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(_resultLayerRef);
        BattleResultLayer v1 = v0.GetComponent<BattleResultLayer>();
        v1.SetBattleResult(resultData);
        v0.transform.SetParent(this.transform, false);
        return;
    }

    protected override void OnBattle_Loaded()
    {
        int v1 = _battle.TotalEnemyHp;
        int v0 = _battle.CurrentEnemyHp;
        int v2 = _battle.TotalPlayerHp;
        int v3 = _battle.CurrentPlayerHp;
        // A zero total becomes 1 so the ratio in UpdateHp is defined: current 0 with total 0 shows
        // "0/1" and an empty bar.
        if (v1 == 0)
        {
            v1 = 1;
        }
        if (v2 == 0)
        {
            v2 = 1;
        }
        _totalEnemyHp = v1;
        _totalPlayerHp = v2;
        this.UpdateHp(Team.Enemy, v0, false);
        this.UpdateHp(Team.Player, v3, false);
        _debug.gameObject.SetActive(false);
        return;
    }

    protected override void OnBattle_AdvisorLoaded(Advisor advisor)
    {
        return;
    }

    protected override void OnBattle_TotalHealthChanged(Team team, int currentHp)
    {
        this.UpdateHp(team, currentHp, true);
        return;
    }

    protected override void OnBattle_Resumed()
    {
        return;
    }

    protected override void OnBattle_Exited()
    {
        // Exiting loads the first scene in the build list.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        return;
    }

    private void UpdateHp(Team team, int currentHp, bool animation)
    {
        int v6;
        BRIVETO.ProgressBarUI progressBar;
        if (team == Team.Enemy)
        {
            v6 = _totalEnemyHp;
            progressBar = _pbEnemy;
        }
        else
        {
            v6 = _totalPlayerHp;
            progressBar = _pbPlayer;
        }
        // Shows current over total and sets the fill to their ratio clamped to 0..1: 750 of 1000
        // gives "750/1000" and 0.75, and an HP above the total still fills to 1. Loading sets the
        // bar instantly, while health changes animate through Percent.
        progressBar._txtValue.SetText(System.String.Format("{0}/{1}", currentHp, v6));
        float percent = UnityEngine.Mathf.Clamp01(((float)currentHp) / ((float)v6));
        if (!animation)
        {
            progressBar.SetProgressWithoutAnim(percent);
        }
        else
        {
            progressBar.Percent = percent;
        }
        return;
    }

}
