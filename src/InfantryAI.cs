/*
 * Base behaviour for infantry. On its own turn, a unit in the front row, or with nobody ahead of
 * it in its group, moves and attacks; any other unit follows the unit directly ahead, forming a
 * chain. Being aimed at by a charge switches a normal unit to a defensive attack. That widens its
 * reach against cavalry and speeds up its attack animation until it next goes idle. When a unit
 * dies mid-battle, the chain links are rejoined around it.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class InfantryAI : CharacterAI
{
    /// <summary>
    /// Multiplier applied to squared ranges in the defensive cavalry check and to the plain search
    /// range when aggressive.
    /// </summary>
    private const float INF_DEFENSIVE_RANGE_EXTENDED = 5f;

    /// <summary>
    /// Set when a defensive attack on cavalry raised the animation speed. The next entry into the
    /// idle animation clears it and restores speed 1.
    /// </summary>
    protected bool _fastSpeedDefend;
    protected float _animSpeed = 1f;

    /// <summary>
    /// Finds the first-row node of the opponent's cavalry first group in this unit's column and
    /// returns the character standing there. Returns null when that node is missing.
    /// </summary>
    protected override Character OnAI_FindOpponent_InFrontOf()
    {
        Character inFrontTarget = null;
        int inFrontId = 0;
        Formation.Node thisNode = _character.Node;
        int col = thisNode.Col;
        Team opponentTeam = GameUtils.GetOpponentTeam(_team);
        Formation.Node frontNode = _nodeManager.GetNode_At_FirstGroupFirstRow(opponentTeam, col, CharClass.Cav);

        if (frontNode != null)
        {
            inFrontId = frontNode.CharId;
            inFrontTarget = _battle.GetChar(inFrontId);
        }
        return inFrontTarget;
    }

    protected override void OnAI_BeginTurn(int turn, bool selfTurn)
    {
        if (!selfTurn)
        {
            return;
        }

        Formation.Node myNode = _character.Node;

        if (myNode.Row == 0)
        {
            MoveAndAttack();
        }
        else
        {
            Formation.NodeManager gridMap = Formation.NodeManager.Instance;
            Formation.Node nodeInFront = gridMap.GetNode_InFrontOf_InGroup(myNode);

            if (nodeInFront == null)
            {
                MoveAndAttack();
            }
            else
            {
                int nodeId = nodeInFront.Id;
                GameObject characterInFront = _battle.GetCharByNodeId(nodeId);

                // When no character stands on the node ahead, the unit moves and attacks itself.
                if (characterInFront != null)
                {
                    Action = AIAction.Follow;
                    CharacterAI aiInFront = characterInFront.GetComponent<CharacterAI>();
                    // Links both ways: this unit follows the one ahead, and that unit records this
                    // one as its follower. OnAI_Dead relies on both links.
                    _targetFollowing = aiInFront;
                    aiInFront.TargetFollower = this;
                }
                else
                {
                    MoveAndAttack();
                }
            }
        }
    }

    /// <summary>
    /// Links are dropped after base processing, so OnAI_BeginTurn rebuilds the chain each turn.
    /// </summary>
    protected override void OnAI_FinishTurn(int turn)
    {
        base.OnAI_FinishTurn(turn);
        _targetFollowing = null;
        _targetFollower = null;
    }

    protected override void OnAI_NotifyBeAimed(int attackerId, Projectile projectile)
    {
        // Attacks from advisors never trigger the defensive reaction.
        if (BattleUID.IsAdvisorId(attackerId))
        {
            return;
        }

        SkillRange skillRange = projectile.SkillRange;
        // Only a charge, during the attack phase, against a unit that is not about to die and is
        // still in the normal role causes the switch. A unit already defending or aggressive keeps
        // its role.
        if (skillRange == SkillRange.Charge && !_character.IsGoingToDie && _battle.BattlePhase == BattlePhase.Attack && _attackRole == AttackRole.Normal)
        {
            _lastAttackedByCharId = attackerId;
            Action = AIAction.Attack;
            _attackRole = AttackRole.Defensive;
        }
    }

    /// <summary>
    /// The distances are squared, so multiplying the squared attack range by 5 widens the plain
    /// reach about 2.24 times. An attack range of 1 accepts cavalry up to about 2.24 away.
    /// </summary>
    protected override bool OnAI_Enough_AttackRange(Character target, float sqrTargetRange, float sqrAtkRange)
    {
        if (_attackRole == AttackRole.Defensive && target.CharClass == CharClass.Cav)
        {
            if (sqrTargetRange <= sqrAtkRange * INF_DEFENSIVE_RANGE_EXTENDED)
            {
                return true;
            }
            return false;
        }
        return base.OnAI_Enough_AttackRange(target, sqrTargetRange, sqrAtkRange);
    }

    /// <summary>
    /// When nobody stands in front, searches for a target with the current role's skill range, or
    /// melee range when there is no skill model. If the unit was set to attack but both checks came
    /// up empty, it drops to no action and idles.
    /// </summary>
    protected override void OnAI_FirstAttack_InTurn()
    {
        Character targetCharFinded = null;

        if (_targetInFront == null)
        {
            SkillModel skillModel = GetSkillModel(_attackRole);
            SkillRange skillRange = SkillRange.Melee;
            if (skillModel!= null)
            {
                skillRange = skillModel._skillRange;
            }
            float range = BattleUtils.GetSkillRange(skillRange);
            targetCharFinded = AI_FindTarget(_targetChars, range, skillModel);
        }

        if (_action == AIAction.Attack && _targetInFront == null && targetCharFinded == null)
        {
            Action = AIAction.None;
            this._character.Idle();
        }
    }

    protected override Character OnAI_FindTarget(List<Character> targetChars, float range, SkillModel skillModel)
    {
        // Here the factor applies to the plain range, so an aggressive unit searches five times as
        // far; a range of 1 becomes 5.
        if (_attackRole == AttackRole.Aggressive)
        {
            range *= INF_DEFENSIVE_RANGE_EXTENDED;
        }

        return base.OnAI_FindTarget(targetChars, range, skillModel);
    }

    /// <summary>
    /// Rejoins the chain only during the attack or move-to-opponent phase. If this unit led the
    /// chain, its follower becomes a leader with this unit's role. If it was in the middle, its two
    /// neighbours are linked to each other. If it was last, its leader's follower link is cleared.
    /// </summary>
    protected override void OnAI_Dead()
    {
        if (_battle.BattlePhase == BattlePhase.Attack || _battle.BattlePhase == BattlePhase.MoveToOpponent)
        {
            if (_targetFollowing == null && _targetFollower != null)
            {
                _targetFollower.Action = AIAction.Attack;
                _targetFollower.Role = Role;
                _targetFollower.TargetFollowing = null;
            }
            // Notfiy another one to follow the one in behind
            else if (_targetFollowing != null && _targetFollower != null)
            {
                _targetFollower.TargetFollowing = _targetFollowing;
                _targetFollowing.TargetFollower = _targetFollower;
            }
            else if (_targetFollowing != null && _targetFollower == null)
            {
                _targetFollowing.TargetFollower = null;
            }
        }
    }

    protected override void OnAI_AttackBegin(int charId)
    {
        if (_attackRole == AttackRole.Defensive)
        {
            // The target's class is parsed from its character id string.
            string targetCharId = _character.Target.CharId;
            CharClass charClass = CharClass.None;
            GameUtils.ParseCharId(targetCharId, ref charClass);
            if (charClass == CharClass.Cav)
            {
                // Five times normal speed for the defensive strike against cavalry.
                // OnAI_AnimIdle_Enter puts it back to 1.
                _animSpeed = 5f;
                _character.CharAnim.SetSpeed(_animSpeed);
                _fastSpeedDefend = true;
            }
        }
    }

    protected override void OnAI_AnimIdle_Enter()
    {
        if (_fastSpeedDefend)
        {
            _animSpeed = 1f;
            _character.CharAnim.SetSpeed(_animSpeed);
            _fastSpeedDefend = false;
        }
    }
}
