/*
 * Skirmisher controller that attacks aggressively on each of its own turns instead of following,
 * creates SkirmisherGroupAI groups and exposes a target class set in the inspector. As with
 * infantry, while Defensive it accepts cavalry within five times the squared attack range, and
 * while Aggressive it multiplies the search range by five. A Defensive attack on cavalry plays at
 * animation speed 5 until the next idle. The listeners are registered at the end of the frame in
 * which the AI starts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class SkirmisherAI : CharacterAI
{
    public CharClass _specificTarget;
    public CharClass SpecificTarget { get { return _specificTarget; } }

    private bool _fastSpeedDefend;

    protected override void OnAIStart()
    {
        base.OnAIStart();
        StartCoroutine(DelayStart());
    }

    private IEnumerator DelayStart()
    {
        yield return new WaitForEndOfFrame();
        _character.SetAttackBeginListener(OnAttackBegin);
        _character.CharAnim.SetAnimIdleEnterListener(OnAnimIdle_Enter);
    }

    protected override void OnAI_BeginTurn(int turn, bool selfTurn)
    {
        if (!selfTurn)
            return;

        // Dropping any following link makes the character act on its own each turn.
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
            // Example: a squared attack range of 9 accepts cavalry up to a squared distance of 45.
            if (sqrTargetRange <= sqrAtkRange * 5f)
                return true;
            return false;
        }

        return base.OnAI_Enough_AttackRange(target, sqrTargetRange, sqrAtkRange);
    }

    protected override Character OnAI_FindTarget(System.Collections.Generic.List<Character> targetChars, float range, SkillModel skillModel)
    {
        if (_attackRole == AttackRole.Aggressive)
            range *= 5f;
        return base.OnAI_FindTarget(targetChars, range, skillModel);
    }

    private Character FindRandomTarget(float range, CharClass charClass)
    {
        Team otherTeam = GameUtils.GetOpponentTeam(_team);
        // Picks uniformly from the opponent group of the given class; the integer Random.Range
        // excludes Count, so the index stays valid. An empty group returns null.
        int group = _battle.GetGroup(otherTeam, charClass);
        var targets = _battle.GetCharsInGroup(otherTeam, group);
        if (targets.Count > 0)
        {
            int index = Random.Range(0, targets.Count);
            var target = targets[index];
            return target;
        }

        return null;
    }

    private void OnAttackBegin(int charId)
    {
        if (_attackRole == AttackRole.Defensive)
        {
            string otherCharId = _character.Target.CharId;

            CharClass otherClass = CharClass.None;
            // The target's class comes from parsing its character id; only cavalry triggers the
            // speed-up.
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
            // Resets the speed once on the first idle after a fast defend.
            _character.CharAnim.SetSpeed(1f);
            _fastSpeedDefend = false;
        }
    }
}
