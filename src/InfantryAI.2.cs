/*
 * Turn logic for infantry. On its own turn, a front-row character, or one with no node ahead of
 * it, moves and attacks. Any other character follows whoever stands in the node directly ahead,
 * which builds a chain of follower and following links; the end of a turn clears the chain and a
 * death splices it back together. While Aggressive, being aimed at by a charge projectile switches
 * the character to Defensive. In the Defensive role it accepts cavalry targets from farther away
 * and plays its attack animation at speed 5 until it next goes idle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class InfantryAI : CharacterAI
{
    /// <summary>
    /// Multiplies the squared attack range in OnAI_Enough_AttackRange, so a squared range of 4
    /// becomes 20, about 2.24 times the distance. In OnAI_FindTarget it multiplies the plain search
    /// range instead.
    /// </summary>
    private const float INF_DEFENSIVE_RANGE_EXTENDED = 5f;
    /// <summary>
    /// Records that the attack animation speed was raised, so OnAnimIdle_Enter restores it only
    /// after a fast defend.
    /// </summary>
    private bool _fastSpeedDefend;

    protected override void OnAIStart()
    {
        base.OnAIStart();
        // The listeners are registered by the coroutine at the end of the frame in which OnAIStart
        // runs, not right away.
        StartCoroutine(DelayStart());
    }

    private IEnumerator DelayStart()
    {
        yield return new WaitForEndOfFrame();
        _character.SetAttackBeginListener(OnAttackBegin);
        _character.CharAnim.SetAnimIdleEnterListener(OnAnimIdle_Enter);
    }

    protected override Character OnAI_FindOpponent_InFrontOf()
    {
        Character result = null;
        int targetId = 0;

        var node = _character.Node;
        var col = node.Col;
        var team = GameUtils.GetOpponentTeam(_team);
        
        // lihat lawan terdepan di kolom yang sama dengan karakter
        Formation.Node first = _nodeManager.GetNode_At_FirstGroupFirstRow(team, col, 6);
        if (first != null)
        {
            targetId = first.CharId;
            result = _battle.GetChar(targetId);
        }

        return result;
    }

    protected override void OnAI_BeginTurn(int turn, bool selfTurn)
    {
        if (!selfTurn)
            return;
        
        var node = _character.Node;
        // Row 0 attacks at once, without looking for a node ahead.
        if (node.Row == 0) // yang di depan
        {
            MoveAndAttack();
            return;
        }

        // cari node di depan karakter
        var formationManager = Formation.NodeManager.Instance;
        var inFrontOfNode = formationManager.GetNodeInFrontOf(node);
        
        // kalau nggak ada berarti ini paling depan
        if (inFrontOfNode == null)
        {
            MoveAndAttack();
            return;
        }

        int nodeId = inFrontOfNode.Id;
        // If the node ahead exists but holds no character, nothing below runs and Action keeps its
        // previous value.
        var info = _battle.GetCharByNodeId(nodeId);

        // lihat karakter di depannya
        if (info != null)
        {
            Action = AIAction.Follow;

            var front = info.GetComponent<CharacterAI>();
            _targetFollowing = front;
            // The link is set in both directions so that OnAI_Dead can splice the chain from
            // either side.
            front.TargetFollower = this;
        }
    }

    protected override void OnAI_FinishTurn(int turn)
    {
        base.OnAI_FinishTurn(turn);
        // Clears the links after the base handler runs, so each turn rebuilds the chain from
        // scratch in OnAI_BeginTurn.
        _targetFollowing = null;
        _targetFollower = null;
    }

    protected override void OnAI_NotifyBeAimed(int attackerId, Projectile projectile)
    {
        // Advisor attacks never change the role.
        if (BattleUID.IsAdvisorId(attackerId))
            return;
        
        var skillRange = projectile.SkillRange;
        // ditembak charge
        if (skillRange == SkillRange.Charge &&
            !_character.IsGoingToDie &&
            _battle.BattlePhase == BattlePhase.Attack &&
            _attackRole == AttackRole.Aggressive)
        {
            _lastAttackedByCharId = attackerId;
            Action = AIAction.Attack;
            // Switching to Defensive makes the condition false, so a second charge projectile in
            // the same phase does not reset the attacker id.
            _attackRole = AttackRole.Defensive;
        }
    }

    protected override bool OnAI_Enough_AttackRange(Character target, float sqrTargetRange, float sqrAtkRange)
    {
        if (_attackRole == AttackRole.Defensive && target.CharClass == CharClass.Cav)
        {
            // Example: with an attack range of 2, sqrAtkRange is 4, so cavalry up to a squared
            // distance of 20 counts as in range. Non-cavalry targets get the base check.
            if (sqrTargetRange <= sqrAtkRange * INF_DEFENSIVE_RANGE_EXTENDED)
                return true;
            return false;
        }
        return base.OnAI_Enough_AttackRange(target, sqrTargetRange, sqrAtkRange);
    }

    protected override void OnAI_FirstAttack_InTurn()
    {
        // On the first attack of a turn, a character with nothing in front of it cancels the
        // attack and goes idle.
        if (_targetInFront == null && _action == AIAction.Attack)
        {
            Action = AIAction.None;
            _character.Idle();
        }
    }

    protected override Character OnAI_FindTarget(System.Collections.Generic.List<Character> targetChars, float range, SkillModel skillModel)
    {
        if (_attackRole == AttackRole.Aggressive)
            range *= INF_DEFENSIVE_RANGE_EXTENDED;
        return base.OnAI_FindTarget(targetChars, range, skillModel);
    }

    protected override void OnAI_Dead()
    {
        // Deaths in other phases leave the links untouched.
        if (_battle.BattlePhase == BattlePhase.Attack ||
            _battle.BattlePhase == BattlePhase.MoveToOpponent)
        {
            if (_targetFollowing == null && _targetFollower != null)
            {
                // A dead chain head with a follower behind it hands over its role, and the
                // follower stops following and attacks. A lone character with no links changes
                // nothing.
                _targetFollower.Action = AIAction.Attack;
                _targetFollower.Role = Role;
                _targetFollower.TargetFollowing = null;
            }
            else if (_targetFollowing != null && _targetFollower != null)
            {
                // A dead middle link joins its two neighbours directly.
                _targetFollower.TargetFollowing = _targetFollowing;

                _targetFollowing.TargetFollower = _targetFollower;
            }
            else if (_targetFollowing != null && _targetFollower == null)
            {
                _targetFollowing.TargetFollower = null;
            }
        }
    }

    private void OnAttackBegin(int charId)
    {
        if (_attackRole == AttackRole.Defensive)
        {
            string otherCharId = _character.Target.CharId;
            
            CharClass otherClass = CharClass.None;
            // The class of the target is read by parsing its character id, not from the Character
            // object.
            GameUtils.ParseCharId(otherCharId, out otherClass);
            
            if (otherClass == CharClass.Cav)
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
            // Restores normal speed only when OnAttackBegin raised it, then clears the flag so
            // later idles do nothing.
            _character.CharAnim.SetSpeed(1f);
            _fastSpeedDefend = false;
        }
    }
}
