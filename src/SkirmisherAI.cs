/*
 * Base behaviour for ranged units. Every own turn, the unit drops any leader and attacks
 * aggressively, searching five times its normal range. In the defensive role it accepts cavalry
 * targets within a wider reach and plays that attack at five times animation speed until it next
 * goes idle. The attack-begin and idle listeners are registered only at the end of the first
 * frame, so attacks that begin before then get no speed change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkirmisherAI : CharacterAI
{
    private bool _fastSpeedDefend;

    protected override void OnAIStart()
    {
        base.OnAIStart();
        StartCoroutine(DelayStart());
    }

    /// <summary>
    /// Waiting for WaitForEndOfFrame means the listeners are set only after the rest of that frame
    /// has run.
    /// </summary>
    private IEnumerator DelayStart()
    {
        yield return new WaitForEndOfFrame();
        _character.SetAttackBeginListener(OnAttackBegin);
        _character.CharAnim.SetAnimIdleEnterListener(OnAnimIdle_Enter);
    }

    protected override void OnAI_BeginTurn(int turn, bool selfTurn)
    {
        if (!selfTurn)
        {
            return;
        }

        TargetFollowing = null;
        Action = AIAction.Attack;
        Role = AttackRole.Aggressive;
    }

    protected override GroupAI OnAI_CreateGroup(string charId, Team team)
    {
        return new SkirmisherGroupAI(charId, team);
    }

    protected override bool OnAI_Enough_AttackRange(Character target, float sqrTargetRange, float sqrAtkRange)
    {
        if (_attackRole == AttackRole.Defensive && target.CharClass == CharClass.Cav)
        {
            // The distances are squared, so a factor of 5 here is about 2.24 times the plain
            // range.
            if (sqrTargetRange <= sqrAtkRange * 5f)
            {
                return true;
            }
            return false;
        }
        return base.OnAI_Enough_AttackRange(target, sqrTargetRange, sqrAtkRange);
    }

    protected override Character OnAI_FindTarget(List<Character> targetChars, float range, SkillModel skillModel)
    {
        if (_attackRole == AttackRole.Aggressive)
        {
            range *= 5f;
        }
        return base.OnAI_FindTarget(targetChars, range, skillModel);
    }

    /// <summary>
    /// Returns a random member of the opponent's group for the given class, each equally likely, or
    /// null when that group is empty.
    /// </summary>
    private Character FindRandomTarget(float range, CharClass charClass)
    {
        Team opponentTeam = GameUtils.GetOpponentTeam(_team);
        int groupId = BattleUtils.GetGroupId(charClass);
        List<Character> candidates = _battle.GetCharsInGroup(opponentTeam, groupId);
        if (candidates.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, candidates.Count);
            Character opponent = candidates[index];
            return opponent;
        }
        return null;
    }

    /// <summary>
    /// The target's class comes from parsing its id; only cavalry triggers the speed-up.
    /// </summary>
    private void OnAttackBegin(int charId)
    {
        if (_attackRole == AttackRole.Defensive)
        {
            string targetCharId = _character.Target.CharId;
            CharClass charClass = CharClass.None;
            GameUtils.ParseCharId(targetCharId, ref charClass);
            if (charClass == CharClass.Cav)
            {
                _character.CharAnim.SetSpeed(5f);
                _fastSpeedDefend = true;
            }
        }
    }

    private void OnAnimIdle_Enter()
    {
        if (_fastSpeedDefend)
        {
            _character.CharAnim.SetSpeed(1f);
            _fastSpeedDefend = false;
        }
    }
}
