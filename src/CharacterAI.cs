/*
 * The battle behaviour of one unit, the base the class AIs override through the OnAI_ virtuals.
 * Its group AI starts each turn (AI_BeginTurn, with selfTurn when the unit's class is the one
 * attacking) and ticks it every frame (AI_Update) while a turn runs: a unit set to Attack picks a
 * target, runs at it until the target is within its skill's range, then fires the skill whenever
 * the skill is ready; a unit set to Follow keeps its place behind the unit it follows. The battle
 * asks for special skills, finishes the turn and sends the unit back to its formation node.
 * Projectiles tell the target's AI when they aim at it, hit it and impact it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAI : MonoBehaviour
{
    public enum AIAction
    {
        None,
        Attack,
        Follow
    }

    protected Character _character;
    protected Battle _battle;
    protected Formation.NodeManager _nodeManager;
    protected Skill _skill;
    protected Health _health;
    protected Movement _movement;
    protected GroupAI _groupAI;
    protected Team _team;
    protected Team _targetTeam;

    protected AIAction _action = AIAction.None;
    protected AttackRole _attackRole = AttackRole.Normal;
    protected CharacterAI _targetFollowing;
    protected CharacterAI _targetFollower;

    /// <summary>
    /// The opponent standing in front of this unit, found at its first attack in a turn.
    /// </summary>
    protected Character _targetInFront;

    /// <summary>
    /// The living opponents, collected again on every attack update.
    /// </summary>
    protected List<Character> _targetChars = new List<Character>();

    protected int _lastAttackedByCharId;

    private bool _selfTurn;
    private bool _firstAttackDone;

    /// <summary>
    /// Skirmisher projectiles aimed at this unit in the running turn; past the cap in
    /// BattleConfigs further shots at it miss.
    /// </summary>
    private int _aimedCount;

    void Awake()
    {
        _character = GetComponent<Character>();
        _skill = GetComponent<Skill>();
        _health = GetComponent<Health>();
        _movement = GetComponent<Movement>();
    }

    void Start()
    {
        _battle = Battle.Instance;
        _nodeManager = Formation.NodeManager.Instance;
        _team = _character.Team;
        _targetTeam = GameUtils.GetOpponentTeam(_team);

        // One group per character id and side; the first unit of the group creates it.
        AIManager aiManager = AIManager.Instance;
        string charId = _character.CharId;
        _groupAI = aiManager.GetGroupAI(charId, _team);
        if (_groupAI == null)
        {
            _groupAI = OnAI_CreateGroup(charId, _team);
            aiManager.AddGroupAI(_battle, _groupAI);
        }
        _groupAI.AddMember(this);

        _character.SetAttackBeginListener(OnAI_AttackBegin);
        _movement.SetOnMoveFinishListener(OnMoveFinished);

        OnAIStart();

        StartCoroutine(ListenAnimIdle());
    }

    /// <summary>
    /// CharAnim is found by the Character's Start, so the idle listener waits for the end of the
    /// frame.
    /// </summary>
    private IEnumerator ListenAnimIdle()
    {
        yield return new WaitForEndOfFrame();
        if (_character.CharAnim != null)
        {
            _character.CharAnim.SetAnimIdleEnterListener(OnAnimIdleEnter);
        }
    }

    #region Properties

    public AIAction Action
    {
        get { return _action; }
        set { _action = value; }
    }

    public AttackRole Role
    {
        get { return _attackRole; }
        set { _attackRole = value; }
    }

    public CharacterAI TargetFollowing
    {
        get { return _targetFollowing; }
        set { _targetFollowing = value; }
    }

    public CharacterAI TargetFollower
    {
        get { return _targetFollower; }
        set { _targetFollower = value; }
    }

    public Character Character
    {
        get { return _character; }
    }

    public Skill Skill
    {
        get { return _skill; }
    }

    public GroupAI GroupAI
    {
        get { return _groupAI; }
    }

    public int AimedCount
    {
        get { return _aimedCount; }
    }

    #endregion

    #region Called by the battle, the group AI and projectiles

    public void AI_BeginTurn(int turn, bool selfTurn)
    {
        if (_character.IsGoingToDie)
        {
            return;
        }

        _selfTurn = selfTurn;
        _firstAttackDone = false;
        _aimedCount = 0;
        _targetInFront = null;
        _lastAttackedByCharId = 0;
        _action = AIAction.None;
        _attackRole = AttackRole.Normal;
        _skill.ResetDelayTick_ForNextTurn();

        OnAI_BeginTurn(turn, selfTurn);
    }

    /// <summary>
    /// Returns how long the battle should wait for the special skill, 0 when none was used.
    /// </summary>
    public float AI_SpecialSkill(int attackingGroupId)
    {
        if (_character.IsGoingToDie)
        {
            return 0f;
        }
        return OnAI_SpecialSkill(attackingGroupId, _character.GroupId == attackingGroupId);
    }

    public void AI_Update()
    {
        if (_character == null || _character.IsGoingToDie || _battle == null || !_battle.IsTurnRunning)
        {
            return;
        }

        if (_action == AIAction.Attack)
        {
            UpdateAttack();
        }
        else if (_action == AIAction.Follow)
        {
            UpdateFollow();
        }
    }

    public void AI_FinishTurn(int turn)
    {
        if (_character.IsGoingToDie)
        {
            return;
        }
        OnAI_FinishTurn(turn);
    }

    /// <summary>
    /// Sends the unit back to its formation node, or leaves it idle when it is already there.
    /// </summary>
    public void ReturnToNode()
    {
        if (_character.IsGoingToDie || _character.Node == null)
        {
            return;
        }

        Vector3 home = _character.Node.Position3;
        Vector3 offset = home - transform.position;
        offset.z = 0f;
        if (offset.sqrMagnitude > 0.0001f)
        {
            _movement.MoveTo(home, Movement.MoveType.Back);
            _character.MoveBack();
        }
        else
        {
            _movement.Stop();
            _character.Idle();
        }
    }

    public void AI_GoingToDie()
    {
        _movement.Stop();
        _action = AIAction.None;
    }

    public void AI_Dead()
    {
        OnAI_Dead();
        if (_groupAI != null)
        {
            _groupAI.RemoveMember(this);
        }
    }

    /// <summary>
    /// This unit fired the projectile.
    /// </summary>
    public void AI_Attacked(Projectile projectile)
    {
        OnAI_Attacked(projectile);
    }

    /// <summary>
    /// A projectile was launched at this unit. Skirmisher shots are counted, and the unit may move
    /// the point the projectile lands on.
    /// </summary>
    public void AI_NotifyBeAimed(int attackerId, Projectile projectile)
    {
        Character attacker = _battle.GetChar(attackerId);
        if (attacker != null)
        {
            if (attacker.CharClass == CharClass.Skr)
            {
                _aimedCount++;
            }

            Vector3 targetPosition = projectile.TargetPosition;
            Vector2 position = new Vector2(targetPosition.x, targetPosition.y);
            if (OnAI_OverrideImpactedPosition(attacker.CharClass, ref position))
            {
                targetPosition.x = position.x;
                targetPosition.y = position.y;
                projectile.TargetPosition = targetPosition;

                MovementGraph graph = projectile.GetComponent<MovementGraph>();
                if (graph != null)
                {
                    graph.UpdateEndPoint(targetPosition);
                }
            }
        }

        OnAI_NotifyBeAimed(attackerId, projectile);
    }

    public void NotifyBeAttacked(int attackerId, int projectileId)
    {
        if (!BattleUID.IsAdvisorId(attackerId))
        {
            _lastAttackedByCharId = attackerId;
        }
    }

    public void NotifyBeImpacted(int attackerId, bool willShake)
    {
        if (willShake && _character.Graphic != null)
        {
            _character.Graphic.DamageShake();
        }
    }

    public void AI_MeetEndLine()
    {
        OnAI_MeetEndLine();
    }

    #endregion

    #region Helpers for the class AIs

    /// <summary>
    /// Leads: follows nobody and attacks in the aggressive role.
    /// </summary>
    protected void MoveAndAttack()
    {
        _targetFollowing = null;
        _action = AIAction.Attack;
        _attackRole = AttackRole.Aggressive;
    }

    /// <summary>
    /// The skill for the role, as the group chooses it.
    /// </summary>
    protected SkillModel GetSkillModel(AttackRole attackRole)
    {
        if (_groupAI != null)
        {
            return _groupAI.SelectSkill(this, attackRole);
        }
        return GetRoleSkill(attackRole);
    }

    /// <summary>
    /// The next defensive skill in the defensive role (the offensive one when there is none), else
    /// the next offensive skill.
    /// </summary>
    public SkillModel GetRoleSkill(AttackRole attackRole)
    {
        SkillModel skillModel = null;
        if (attackRole == AttackRole.Defensive)
        {
            skillModel = _skill.DefensiveSkill;
        }
        if (skillModel == null)
        {
            skillModel = _skill.OffensiveSkill;
        }
        return skillModel;
    }

    protected Character AI_FindTarget(List<Character> targetChars, float range, SkillModel skillModel)
    {
        return OnAI_FindTarget(targetChars, range, skillModel);
    }

    #endregion

    #region Virtuals

    protected virtual void OnAIStart()
    {
    }

    /// <summary>
    /// By default a unit leads an attack on its own turn and waits on the others.
    /// </summary>
    protected virtual void OnAI_BeginTurn(int turn, bool selfTurn)
    {
        if (selfTurn)
        {
            MoveAndAttack();
        }
    }

    protected virtual void OnAI_FinishTurn(int turn)
    {
        _action = AIAction.None;
        _attackRole = AttackRole.Normal;
        _targetInFront = null;
    }

    protected virtual float OnAI_SpecialSkill(int attackingGroupId, bool selfTurn)
    {
        return 0f;
    }

    protected virtual Character OnAI_FindOpponent_InFrontOf()
    {
        return null;
    }

    protected virtual void OnAI_FirstAttack_InTurn()
    {
    }

    /// <summary>
    /// The nearest living opponent within range, measured on the battle plane; null when none is.
    /// </summary>
    protected virtual Character OnAI_FindTarget(List<Character> targetChars, float range, SkillModel skillModel)
    {
        float sqrRange = range * range;
        float minSqr = float.MaxValue;
        Character nearest = null;

        for (int i = 0; i < targetChars.Count; i++)
        {
            Character target = targetChars[i];
            if (target == null || target.IsGoingToDie)
            {
                continue;
            }

            float sqr = SqrDistance(target);
            if (sqr <= sqrRange && sqr < minSqr)
            {
                minSqr = sqr;
                nearest = target;
            }
        }
        return nearest;
    }

    protected virtual bool OnAI_Enough_AttackRange(Character target, float sqrTargetRange, float sqrAtkRange)
    {
        return sqrTargetRange <= sqrAtkRange;
    }

    protected virtual void OnAI_LockTarget(Character target, Accuracy accuracy)
    {
        Target lockTarget = new Target(target);
        lockTarget.Accuracy = accuracy;
        _character.SetTarget(lockTarget);
    }

    protected virtual void OnAI_NotifyBeAimed(int attackerId, Projectile projectile)
    {
    }

    protected virtual void OnAI_Attacked(Projectile projectile)
    {
    }

    protected virtual void OnAI_Dead()
    {
    }

    protected virtual void OnAI_AttackBegin(int charId)
    {
    }

    protected virtual void OnAI_AnimIdle_Enter()
    {
    }

    protected virtual GroupAI OnAI_CreateGroup(string charId, Team team)
    {
        return new GroupAI(charId, team);
    }

    /// <summary>
    /// Return true after moving position to change where a projectile from an attacker of this
    /// class lands.
    /// </summary>
    protected virtual bool OnAI_OverrideImpactedPosition(CharClass charClass, ref Vector2 position)
    {
        return false;
    }

    /// <summary>
    /// The unit was held at the edge of the field: it stops attacking for this turn.
    /// </summary>
    protected virtual void OnAI_MeetEndLine()
    {
        _action = AIAction.None;
        _character.Idle();
    }

    #endregion

    #region Update

    private void UpdateAttack()
    {
        // An attack under way plays to its end first.
        if (_character.State == HeroState.Attack || _character.NextState == HeroState.Attack)
        {
            return;
        }

        CollectTargets();
        if (_targetChars.Count == 0)
        {
            StopAndIdle();
            return;
        }

        if (!_firstAttackDone)
        {
            _firstAttackDone = true;
            _targetInFront = OnAI_FindOpponent_InFrontOf();
            OnAI_FirstAttack_InTurn();
            if (_action != AIAction.Attack)
            {
                return;
            }
        }

        SkillModel skillModel = GetSkillModel(_attackRole);
        if (skillModel == null)
        {
            StopAndIdle();
            return;
        }

        Character target = ChooseTarget(skillModel);
        if (target == null)
        {
            StopAndIdle();
            return;
        }

        float atkRange = BattleUtils.GetSkillRange(skillModel._skillRange);
        if (OnAI_Enough_AttackRange(target, SqrDistance(target), atkRange * atkRange))
        {
            if (_movement.IsMoving)
            {
                _movement.Stop();
            }
            if (_character.State == HeroState.Run)
            {
                _character.Idle();
            }

            if (_skill.CanUse(skillModel) && _groupAI.CanAttack(this, skillModel))
            {
                OnAI_LockTarget(target, GetAccuracy(target));
                _skill.UseSkill(skillModel);
                if (_attackRole == AttackRole.Defensive)
                {
                    _skill.MoveNextDefensive();
                }
                else
                {
                    _skill.MoveNextOffensive();
                }
                _character.Attack(skillModel, _attackRole);
            }
        }
        else
        {
            MoveTo(target.transform.position);
        }
    }

    private void UpdateFollow()
    {
        if (_targetFollowing == null || _targetFollowing.Character == null || _targetFollowing.Character.IsGoingToDie)
        {
            MoveAndAttack();
            return;
        }

        // Keeps the same offset from the unit ahead as their two nodes have.
        Character leader = _targetFollowing.Character;
        Vector3 place = leader.transform.position;
        if (_character.Node != null && leader.Node != null)
        {
            place += _character.Node.Position3 - leader.Node.Position3;
        }

        Vector3 offset = place - transform.position;
        offset.z = 0f;
        if (offset.sqrMagnitude > 0.01f)
        {
            MoveTo(place);
        }
        else
        {
            StopAndIdle();
        }
    }

    /// <summary>
    /// In the defensive role the unit strikes back at its last attacker; else it takes the opponent
    /// in front of it, or the one its search finds.
    /// </summary>
    private Character ChooseTarget(SkillModel skillModel)
    {
        if (_attackRole == AttackRole.Defensive && _lastAttackedByCharId != 0)
        {
            Character attacker = _battle.GetChar(_lastAttackedByCharId);
            if (attacker != null && !attacker.IsGoingToDie)
            {
                return attacker;
            }
        }

        if (_targetInFront != null && !_targetInFront.IsGoingToDie)
        {
            return _targetInFront;
        }

        return AI_FindTarget(_targetChars, float.MaxValue, skillModel);
    }

    /// <summary>
    /// A skirmisher's shot at a unit that already has its cap of skirmisher shots this turn misses.
    /// </summary>
    private Accuracy GetAccuracy(Character target)
    {
        if (_character.CharClass == CharClass.Skr && target.CharacterAI != null)
        {
            int cap = target.CharType == CharType.Troop ? BattleConfigs.MAX_SKIRMISHER_PROJTILE_ON_TROOP : BattleConfigs.MAX_SKIRMISHER_PROJTILE_ON_HERO;
            if (target.CharacterAI.AimedCount >= cap)
            {
                return Accuracy.Miss;
            }
        }
        return Accuracy.None;
    }

    private void CollectTargets()
    {
        _targetChars.Clear();
        List<Character> chars = _battle.GetChars(_targetTeam);
        for (int i = 0; i < chars.Count; i++)
        {
            if (chars[i] != null && !chars[i].IsGoingToDie)
            {
                _targetChars.Add(chars[i]);
            }
        }
    }

    private void MoveTo(Vector3 place)
    {
        if (_movement.IsMoving)
        {
            _movement.UpdateTarget(place);
        }
        else
        {
            _movement.MoveTo(place, Movement.MoveType.Forward);
            _character.Move();
        }
    }

    private void StopAndIdle()
    {
        if (_movement.IsMoving)
        {
            _movement.Stop();
        }
        if (_character.State == HeroState.Run || _character.NextState == HeroState.Run)
        {
            _character.Idle();
        }
    }

    protected float SqrDistance(Character target)
    {
        Vector3 offset = target.transform.position - transform.position;
        offset.z = 0f;
        return offset.sqrMagnitude;
    }

    private void OnMoveFinished(Movement.MoveType moveType)
    {
        if (!_character.IsGoingToDie && (_character.State == HeroState.Run || _character.State == HeroState.MoveBack || _character.NextState == HeroState.Run || _character.NextState == HeroState.MoveBack))
        {
            _character.Idle();
        }
    }

    private void OnAnimIdleEnter()
    {
        OnAI_AnimIdle_Enter();
    }

    #endregion
}
