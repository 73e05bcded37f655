/*
 * Counts turns for an advisor, triggers its attack every IntervalTurn turns, and reports the count
 * through a turn-changed event. BeginTurn must run before CheckSkill each turn. BeginTurn advances
 * the counter, or with _firstCast fills it on turn 1 so the skill fires at once. CheckSkill
 * attacks when the counter reaches the interval, resets it and returns how long the battle should
 * wait. The target point is the centre of either the advisor's own formation or the opponent's.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AdvisorAI : MonoBehaviour
{
    [SerializeField]
    private int _intervalTurn = 1;
    [SerializeField]
    private float _battleWaitingTime = 1;
    [SerializeField]
    private bool _firstCast = false;

    private Advisor _advisor;
    private int _turnCount;

    private Events.OnAdvisorTurnChanged _onAdvisorTurnChanged = new Events.OnAdvisorTurnChanged();


    void Awake()
    {
        _advisor = GetComponent<Advisor>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public int IntervalTurn
    {
        get
        {
            return _intervalTurn;
        }
    }

    public void SetTurnChangedListener(UnityAction<int, int, bool> listener)
    {
        _onAdvisorTurnChanged.AddListener(listener);
    }

    public void BeginTurn(int turn)
    {
        if (_firstCast && turn == 1)
        {
            _turnCount = _intervalTurn;
        }
        else
        {
            _turnCount++;
        }

        _onAdvisorTurnChanged.Invoke(_turnCount, _intervalTurn, true);
    }

    public float CheckSkill(int turn)
    {
        var waitingTime = 0f;

        // With interval 3 and no first cast, BeginTurn gives counts 1, 2 and 3, so the attack
        // happens on turn 3 and the count restarts at 0.
        if (_turnCount == _intervalTurn)
        {
            _advisor.Attack();
            waitingTime = _battleWaitingTime;
            _turnCount = 0;

            // The reset count is broadcast 0.3 seconds before the returned wait ends (0.7 s with
            // the default 1 s); the false flag tells it apart from the BeginTurn broadcast.
            StartCoroutine(ChangeTurn(_turnCount, _intervalTurn, waitingTime - 0.3f));
        }

        return waitingTime;
    }

    public void FinishTurn(int turn)
    {

    }

    public Vector3 GetTargetPosition(SkillModel skillModel)
    {
        return OnGetTargetPosition(skillModel);
    }

    protected virtual Vector3 OnGetTargetPosition(SkillModel skillModel)
    {
        // Without a model the result is Vector3.zero, and any preferred target other than Opponent
        // uses the advisor's own team.
        var position = Vector3.zero;
        var team = _advisor.Team;

        if (skillModel != null)
        {
            if (skillModel._preferredTarget == PreferredTarget.Opponent)
            {
                team = GameUtils.GetOpponentTeam(_advisor.Team);
            }

            position = BattleUtils.GetCenterOfFormationTeam(team);
        }

        return position;
    }

    IEnumerator ChangeTurn(int turn, int max, float delay)
    {
        yield return new WaitForSeconds(delay);

        _onAdvisorTurnChanged.Invoke(turn, max, false);
    }
}
