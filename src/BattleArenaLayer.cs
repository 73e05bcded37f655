/// <summary>
/// Drives the arena battle screen by overriding the BattleLayer hooks that the shared Battle calls.
/// It sets up the HUD when the battle loads, creates advisor widgets, animates turn changes and
/// opens a result popup when the battle ends. Clan boss battles take their own path: the power bar
/// is swapped for a boss health bar fed by the enemy general's Health listener, and the enemy card
/// bar is hidden. Turn animations report back through _battle.OnGameRoundAnimationFinished. The
/// retreat buttons toggle between the flee button and its confirmation panel.
/// </summary>
public class BattleArenaLayer : BattleLayer
{
    public TMPro.TextMeshProUGUI _txtRound;
    public UnityEngine.Transform _leftAdvisorAnchor;
    public UnityEngine.Transform _rightAdvisorAnchor;
    public GameRoundAnimator _turnAnimator;
    public UnityEngine.GameObject _battleHUB;
    public UnityEngine.GameObject _resultLayerRef;
    public UnityEngine.GameObject _eventResultLayerRef;
    public UnityEngine.GameObject _clanBossResultLayerRef;
    public UnityEngine.GameObject _damageLabelRef;
    public PowerBar _powerBar;
    public BRIVETO.ProgressBarUI _pbHealthBoss;
    public CardBarDisplay _blueBar;
    public CardBarDisplay _redBar;
    public ArmyForceDisplay _forceDisplay;
    public UnityEngine.GameObject _btnFlee;
    public UnityEngine.GameObject _fleeConfirm;
    /// <summary>
    /// Advisor widgets created in OnBattle_AdvisorLoaded; each stays null if no advisor loads for
    /// that side, which AdvisorAppearDelay checks before showing them.
    /// </summary>
    private AdvisorUI _advisorPlayer;
    private AdvisorUI _advisorEnemy;
    /// <summary>
    /// Totals and current HP are copied from the battle in OnBattle_Loaded, and UpdateHP keeps the
    /// current values up to date.
    /// </summary>
    private int _totalPlayerHp;
    private int _totalEnemyHp;
    private int _limitRound;
    private int _curPlayerHp;
    private int _curEnemyHp;
    /// <summary>
    /// Set only in clan boss battles, from the enemy general; OnBoss_HpChanged reads its values.
    /// </summary>
    private Health _bossHealth;
    protected override void OnAwake()
    {
        base.OnAwake();
        // When the turn animator finishes a turn animation it reports straight to the battle;
        // OnBattle_NextTurn makes the same call itself when the HUD is hidden.
        _turnAnimator.SetAnimFinishListener(new UnityEngine.Events.UnityAction(_battle.OnGameRoundAnimationFinished));
        BattleDataManager v0 = DataManagement.Instance.BattleDataManager;
        // HideRetreat decides only whether the flee button shows; the confirm panel starts hidden
        // either way, and a null _fleeConfirm just ends the method early.
        if (!v0.HideRetreat)
        {
            if (_btnFlee != null)
            {
                _btnFlee.SetActive(true);
            }
            if (_fleeConfirm == null)
            {
                return;
            }
            _fleeConfirm.SetActive(false);
        }
        else
        {
            if (_btnFlee != null)
            {
                _btnFlee.SetActive(false);
            }
            if (_fleeConfirm == null)
            {
                return;
            }
            _fleeConfirm.SetActive(false);
        }
        return;
    }

    protected override void OnAttachController(BaseController controller)
    {
        base.OnAttachController(controller);
        // base.OnAttachController stores the cast controller in _controller, so it must run before
        // this hand-off to the battle.
        _battle.SetController(_controller);
        return;
    }

    protected override void OnBattle_Start()
    {
        // The HUD plays its Appear trigger if it has an Animator; advisors were instantiated
        // inactive and appear 1.2 s later through AdvisorAppearDelay.
        UnityEngine.Animator v0 = _battleHUB.GetComponent<UnityEngine.Animator>();
        if (v0 != null)
        {
            v0.SetTrigger("Appear");
        }
        this.StartCoroutine(this.AdvisorAppearDelay());
        return;
    }

    protected override void OnBattle_Loaded()
    {
        // Current values start equal to the totals, then UpdateHP overwrites them with the
        // battle's live values.
        _totalPlayerHp = _battle.TotalPlayerHp;
        _totalEnemyHp = _battle.TotalEnemyHp;
        _curPlayerHp = _totalPlayerHp;
        _curEnemyHp = _totalEnemyHp;
        _limitRound = _battle.LimitRound;
        int v1 = _battle.CurrentPlayerHp;
        int v2 = _battle.CurrentEnemyHp;
        this.UpdateHP(Team.Player, v1);
        this.UpdateHP(Team.Enemy, v2);
        // Auto start and auto next turn default to on; only a campaign battle whose controller has
        // a BattleParam can change them.
        bool autoStart = true;
        bool autoNextTurn = true;
        if (_powerBar != null)
        {
            _powerBar.gameObject.SetActive(true);
        }
        if (_pbHealthBoss != null)
        {
            _pbHealthBoss.gameObject.SetActive(false);
        }
        if (_battle.BattleType == BattleType.Campaign)
        {
            if (_controller.BattleParam != null)
            {
                BattleParam battleParam = _controller.BattleParam;
                autoStart = battleParam.AutoStart;
                autoNextTurn = battleParam.AutoNextTurn;
            }
        }
        else
        {
            // Clan boss battles show the boss health bar instead of the power bar; the boss bar is
            // filled once the enemy general loads.
            if (_battle.BattleType == BattleType.ClanBoss)
            {
                _powerBar.gameObject.SetActive(false);
                _pbHealthBoss.gameObject.SetActive(true);
            }
        }
        BattleDataManager v0 = DataManagement.Instance.BattleDataManager;
        if (_blueBar != null && _redBar != null)
        {
            _blueBar.LoadArmy(Team.Player, v0.GetArmyData(Team.Player), null);
            _redBar.LoadArmy(Team.Enemy, v0.GetArmyData(Team.Enemy), null);
        }
        _battle.AutoStartBattle = autoStart;
        _battle.AutoNextTurn = autoNextTurn;
        // The turn indicator always starts on the Cav slot.
        _turnAnimator.SetCurrentTurn(TurnOrder.Cav);
        if (_powerBar != null)
        {
            _powerBar.SetValue(_battle.CurrentPlayerPower, _battle.CurrentEnemyPower);
        }
        // Both paths fade out the loading effect; a clan boss battle also hides the enemy card bar
        // first.
        if (_battle.BattleType != BattleType.ClanBoss)
        {
            LoadingEffect.Default.FadeOut(null);
            return;
        }
        _redBar.gameObject.SetActive(false);
        LoadingEffect.Default.FadeOut(null);
        return;
    }

    protected override void OnBattle_GeneralLoaded(Character character)
    {
        Team team = character.Team;
        // Only the enemy general of a clan boss battle is tracked. The listener keeps the bar in
        // step with later HP changes, and the direct call, with the current Hp as both old and new
        // value, fills the bar once right away.
        if (_battle.BattleType == BattleType.ClanBoss)
        {
            if (team == Team.Enemy)
            {
                _bossHealth = character.Health;
                _bossHealth.SetHpChangedListener(new UnityEngine.Events.UnityAction<int, Team, int, int>(OnBoss_HpChanged));
                this.OnBoss_HpChanged(character.Id, team, _bossHealth.Hp, _bossHealth.Hp);
            }
        }
        return;
    }

    protected override void OnBattle_AdvisorLoaded(Advisor advisor)
    {
        AdvisorAI v0 = advisor.AdvisorAI;
        Team team = advisor.Team;
        // The prefab is loaded from Resources by the advisor's CharId, so CharId X gives
        // "AdvisorUI/UI.X". The player's copy goes under the left anchor and the enemy's under the
        // right. Each stays inactive until AdvisorAppearDelay, and its AdvisorAI's turn listener
        // drives the turn circle.
        string v2 = "AdvisorUI/UI." + advisor.CharId;
        if (team == Team.Player)
        {
            UnityEngine.GameObject v1 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(UnityEngine.Resources.Load<UnityEngine.GameObject>(v2), _leftAdvisorAnchor, false);
            _advisorPlayer = v1.GetComponent<AdvisorUI>();
            _advisorPlayer.SetAdvisor(advisor);
            _advisorPlayer.SetUIDot(v0.IntervalTurn);
            v0.SetTurnChangedListener(new UnityEngine.Events.UnityAction<int, int, bool>(OnPlayerAdvisorTurnChanged));
            v1.SetActive(false);
        }
        else
        {
            UnityEngine.GameObject v3 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(UnityEngine.Resources.Load<UnityEngine.GameObject>(v2), _rightAdvisorAnchor, false);
            _advisorEnemy = v3.GetComponent<AdvisorUI>();
            _advisorEnemy.SetAdvisor(advisor);
            _advisorEnemy.SetUIDot(v0.IntervalTurn);
            v0.SetTurnChangedListener(new UnityEngine.Events.UnityAction<int, int, bool>(OnEnemyAdvisorTurnChanged));
            v3.SetActive(false);
        }
        return;
    }

    protected override void OnBattle_TotalHealthChanged(Team team, int currentHp)
    {
        this.UpdateHP(team, currentHp);
        return;
    }

    protected override void OnBattle_AttackTimeChanged(float time, float maxTime)
    {
        return;
    }

    protected override void OnBattleForceChanged(Team team, float rate)
    {
        base.OnBattleForceChanged(team, rate);
        // Only the player's force rate is shown; enemy changes are ignored here.
        if (team == Team.Player && _forceDisplay != null)
        {
            _forceDisplay.Value = rate;
        }
        return;
    }

    protected override void OnBattle_NextTurn(CharClass charClass, int turn)
    {
        _txtRound.text = turn.ToString();
        // With the HUD hidden, the turn animation is skipped and the battle is told it finished
        // right away, the same call the animator's finish listener makes.
        if (!_battleHUB.activeSelf)
        {
            _battle.OnGameRoundAnimationFinished();
            return;
        }
        _turnAnimator.ChangeNextTurn();
        return;
    }

    protected override void OnBattle_RoundChanged(int round)
    {
        return;
    }

    protected override void OnBattle_Finished(BattleResultData resultData)
    {
        string v0;
        string[] v1;
        string v2;
        string v3;
        UnityEngine.GameObject v4;
        UnityEngine.GameObject v5;
        // The balance loop shows no result: it goes back for its next battle at once.
        if (resultData._battleType == BattleType.TestBalance)
        {
            _controller.ExitBattle(resultData._battleType);
            return;
        }
        // Failed campaign stages go to analytics with the dot-separated battle id split after its
        // second segment: "a.b.c.d" gives "a.b" and "c.d", the stage "Campaign.0.2" gives
        // "Campaign.0" and "2".
        if (resultData._result == ResultStatus.Lose && resultData._battleType == BattleType.Campaign)
        {
            v0 = resultData._battleId;
            v1 = v0.Split(new[] { '.' });
            v2 = v1[0] + "." + v1[1];
            v3 = System.String.Join(".", v1, 2, v1.Length - 2);
            AnalyticsUtils.Campaign_Stage_Failed(v2, v3);
        }
        // Event and Conquer share the event result popup, ClanBoss has its own, and every other
        // type uses the generic one. The popup is created under this layer's parent, beside the
        // layer rather than inside it. It gets the result through
        // BattleResultLayer.SetBattleResult, which subclasses override.
        if (resultData._battleType == BattleType.Event || resultData._battleType == BattleType.Conquer)
        {
            v4 = _eventResultLayerRef;
        }
        else
        {
            if (resultData._battleType == BattleType.ClanBoss)
            {
                v4 = _clanBossResultLayerRef;
            }
            else
            {
                v4 = _resultLayerRef;
            }
        }
        v5 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(v4, this.transform.parent);
        v5.GetComponent<BattleResultLayer>().SetBattleResult(resultData);
        return;
    }

    protected override void OnBattle_CharClassAlive(CharClass charClass, bool isAlive)
    {
        // Maps each class to the turn slot of the same name; any class other than Inf, Skr and Cav
        // leaves the turn animator unchanged.
        if (charClass == CharClass.Inf)
        {
            _turnAnimator.SetTurnEnable(TurnOrder.Inf, isAlive);
            return;
        }
        if (charClass == CharClass.Skr)
        {
            _turnAnimator.SetTurnEnable(TurnOrder.Skr, isAlive);
            return;
        }
        if (charClass == CharClass.Cav)
        {
            _turnAnimator.SetTurnEnable(TurnOrder.Cav, isAlive);
        }
        return;
    }

    protected override void OnBattle_Exited()
    {
        _controller.ExitBattle(_battle.BattleType);
        return;
    }

    public void OnRetreatClick()
    {
        // Retreat takes two steps: the first click swaps the flee button for the confirmation
        // panel, and cancel swaps them back.
        _btnFlee.SetActive(false);
        _fleeConfirm.SetActive(true);
        return;
    }

    public void OnConfirmRetreatClick()
    {
        // Only the confirmation actually asks the battle to exit.
        _battle.ExitBattle();
        return;
    }

    public void OnCancelRetreatClick()
    {
        _btnFlee.SetActive(true);
        _fleeConfirm.SetActive(false);
        return;
    }

    public void OnFastClick()
    {
        return;
    }

    private void OnPlayerAdvisorTurnChanged(int turnCount, int turnMax, bool animate)
    {
        _advisorPlayer.SetTurnCircle(turnCount, turnMax, animate);
        return;
    }

    private void OnEnemyAdvisorTurnChanged(int turnCount, int turnMax, bool animate)
    {
        _advisorEnemy.SetTurnCircle(turnCount, turnMax, animate);
        return;
    }

    private System.Collections.IEnumerator ParticleStopDelay(UnityEngine.GameObject go)
    {
        // Hides the given object 0.1 s after the coroutine starts.
        yield return new UnityEngine.WaitForSeconds(0.1f);
        go.SetActive(false);
        yield return null;
    }

    private System.Collections.IEnumerator AdvisorAppearDelay()
    {
        // Waits 1.2 s after battle start, then shows whichever advisors were created.
        yield return new UnityEngine.WaitForSeconds(1.2f);
        if (_advisorPlayer != null)
        {
            _advisorPlayer.gameObject.SetActive(true);
        }
        if (_advisorEnemy != null)
        {
            _advisorEnemy.gameObject.SetActive(true);
        }
    }

    private void UpdateHP(Team team, int currentHp)
    {
        // Any team other than Player is stored as the enemy's value.
        if (team == Team.Player)
        {
            _curPlayerHp = currentHp;
        }
        else
        {
            _curEnemyHp = currentHp;
        }
        return;
    }

    protected override void OnBattle_CharacterDestroyed(Team team, int charUid)
    {
        if (_powerBar == null)
        {
            return;
        }
        // Destroying a character changes each side's power, so the bar is refreshed from the
        // battle's current values.
        _powerBar.SetValue(_battle.CurrentPlayerPower, _battle.CurrentEnemyPower);
        return;
    }

    private void OnBoss_HpChanged(int charId, Team team, int oldHp, int hp)
    {
        string v2;
        string v3;
        // The arguments are not used; the bar always reads the cached boss Health. The text is
        // current over max HP, each formatted by NumberToString with a space as its second
        // argument.
        _pbHealthBoss.Percent = _bossHealth.Percent;
        v2 = BRIVETO.Utility.Formatter.NumberToString(_bossHealth.Hp, " ");
        v3 = BRIVETO.Utility.Formatter.NumberToString(_bossHealth.MaxHp, " ");
        _pbHealthBoss.Text = v2 + "/" + v3;
        return;
    }

}
