/*
 * A battle projectile that flies along an optional MovementGraph, detects hits on characters and
 * applies damage, damage over time, affects and buffstats. A hit starts either from
 * OnCollidedBegin or from OnMoveFinished when the flight ends without a collision. Both go through
 * OnExplode, OnExplode_Delay, OnExplode_Times, OnExplode_AOE, OnExplode_OnTarget and
 * OnExplode_Impact, and _explodedTargetIds caps the number of characters hit. In record mode,
 * collisions, per-target hits and the destroy frame are stored against the battle frame. In
 * playback, Update replays them at those frames, while the live hit paths return early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRIVETO.Collision;
using BRIVETO.Sound;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class Projectile : MonoBehaviour
{
    #region --- PUBLIC ---
    // Inspector
    [HideLabel]
    [InlineEditor]
    [Header("Data")]
    public ProjectileAsset _data;

    /// <summary>
    /// Start reads this into the replay key and the Damage actor id, so it must be set before Start
    /// runs.
    /// </summary>
    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }
    public Team Team
    {
        get { return _team; }
        // Setting the team also mirrors the graphic through ChangeGraphicDirection.
        set
        {
            _team = value;
            ChangeGraphicDirection();
        }
    }
    public Team EnemyTeam
    {
        // Any team other than Enemy maps to Enemy, so only an Enemy projectile gets Player as its
        // opponents.
        get { return (_team == Team.Enemy) ? Team.Player : Team.Enemy; }
    }
    public Damage Damage
    {
        get { return _damage; }
    }

    public SkillRange SkillRange
    {
        get { return _skillRange; }
        set { _skillRange = value; }
    }

    /// <summary>
    /// Write-only; it goes straight into the damage record that impacts use.
    /// </summary>
    public SkillType SkillType
    {
        set { _damage._skillType = value; }
    }

    public float DamageValue
    {
        set { _damage._value = value; }
    }
    public float DamageModifier
    {
        get { return _damageModifier; }
        set { _damageModifier = value; }
    }
    public PreferredTarget PreferredTarget
    {
        get { return _preferredTarget; }
        set { _preferredTarget = value; }
    }
    public Vector3 StartPosition
    {
        get { return _startPosition; }
        set
        {
            _startPosition = value;
            // Setting the start position also moves the object there at once.
            gameObject.transform.position = _startPosition;
        }
    }
    public Transform Target
    {
        // This transform is only followed in Update when the asset enables TargetFollowing and the
        // projectile is not a miss.
        set { _target = value; }
    }
    public Vector3 TargetPosition
    {
        get { return _targetPosition; }
        set { _targetPosition = value; }
    }
    public int TargetId
    {
        get { return _targetId; }
        set { _targetId = value; }
    }
    public string Owner
    {
        set { _owner = value; }
    }
    public int OwnerId
    {
        set { _ownerId = value; }
    }
    public CharClass OwnerClass
    {
        set { _ownerClass = value; }
    }
    /// <summary>
    /// Awake copies the asset's default into _targetLock. Awake runs during Instantiate, so a value
    /// set after instantiation overrides that default.
    /// </summary>
    public bool TargetLock
    {
        get { return _targetLock; }
        set { _targetLock = value; }
    }
    public Accuracy Accuracy
    {
        get { return _accuracy; }
        set { _accuracy = value; }
    }
    #endregion

    #region --- PROTECTED ---
    protected int _id;
    protected Team _team;
    protected PreferredTarget _preferredTarget;

    protected string _owner;
    protected int _ownerId = -1;
    protected CharClass _ownerClass;

    protected Vector3 _startPosition;

    protected Vector3 _targetPosition;
    protected int _targetId = -1;
    protected SkillRange _skillRange;
    protected bool _targetLock;
    protected Accuracy _accuracy = Accuracy.None;

    /// <summary>
    /// Ids of characters already hit. Its count is compared with TargetAmount, and it may hold
    /// duplicates when TargetDistinct is off.
    /// </summary>
    protected List<int> _explodedTargetIds = new List<int>();

    protected Damage _damage = new Damage();

    protected Battle _battle;

    #region --- REPLAY ---
    protected ReplayManager _replayManager;
    protected PB.RProjectile _rProjectile;
    protected bool _replayRecord;
    protected bool _replayPlayback;
    #endregion
    #endregion

    #region --- PRIVATE ---

    public Transform _graphic;

    private float _damageModifier;


    private MovementGraph _graph;
    /// <summary>
    /// Set by a valid collision. OnMoveFinished does nothing once this is true.
    /// </summary>
    private bool _collided;
    private Transform _target;

    private BRIVETO.Collision.Collider _bounding;
    #endregion

    #region // MonoBehavior

    /// <summary>
    /// The collider is looked up on this object first, then in its children. OnAwake runs last, so
    /// subclasses already see _bounding and _graph.
    /// </summary>
    void Awake()
    {
        _bounding = GetComponent<BRIVETO.Collision.Collider>();
        if (_bounding == null)
        {
            _bounding = GetComponentInChildren<BRIVETO.Collision.Collider>();
        }
        _graph = GetComponent<MovementGraph>();
        _targetLock = _data.TargetLock;

        if (_bounding)
        {
            _bounding.AddCollideBegin(OnCollidedBegin);
        }

        OnAwake();
    }

    /// <summary>
    /// Start runs after the creator has set Owner, OwnerId, OwnerClass and Id, so copying them into
    /// the damage record here picks up those values.
    /// </summary>
    void Start()
    {
        _battle = Battle.Instance;
        _replayManager = ReplayManager.Instance;
        _damage._owner = _owner;
        _damage._ownerId = _ownerId;
        _damage._ownerClass = _ownerClass;

        _damage._actor = gameObject.name;
        _damage._actorId = _id;

        SoundManager.SFX_Play(_data.CreateSFX);
        #region REPLAY
        if (_replayManager != null)
        {
            // Record and playback share this key. Playback finds the recorded data only if the
            // projectile gets the same id, which the spawner provides by passing the recorded
            // child id.
            string idName = "proj_" + _id;
            #region RECORD
            _replayRecord = (_replayManager.ReplayMode == ReplayMode.Record);
            if (_replayRecord)
            {
                _rProjectile = new PB.RProjectile();
                _replayManager.Add_IdRecord(idName, PB.RType.Projectile, _rProjectile);
            }
            #endregion
            #region PLAYBACK
            _replayPlayback = (_replayManager.ReplayMode == ReplayMode.Playback);
            if (_replayPlayback)
            {
                // Taking the record also removes it from the manager.
                _rProjectile = (PB.RProjectile)_replayManager.IdRecord_Get_And_Remove(idName);
            }
            #endregion
        }
        #endregion

        OnStart();

        // The aimed notice goes to the character named by _targetId after the subclass OnStart
        // hook has run.
        Character target = _battle.GetChar(_targetId);
        NotifyBeAimed(_ownerId, target);
    }

    void Update()
    {
        // A missing projectile keeps its original path even when following is enabled.
        if (_accuracy != Accuracy.Miss && _data.TargetFollowing)
        {
            if (_target != null && _graph != null)
            {
                _targetPosition = _target.position;
                _graph.UpdateEndPoint(_target.position);
            }
        }
        OnUpdate();
        #region REPLAY
        // In each playback loop the index only advances past entries that were kept. Removing an
        // entry therefore skips nothing, and every entry stamped with the current frame fires.
        if (_replayPlayback)
        {
            // collision
            for (int index = 0; index < _rProjectile.Collisions.Count;)
            {
                PB.RProjectile_Collision collision = _rProjectile.Collisions[index];
                if (collision.BattleFrame == _battle.BattleFrame)
                {
                    _rProjectile.Collisions.RemoveAt(index);
                    int targetId = collision.TargetId;
                    Character target = _battle.GetChar(targetId);
                    if (target != null)
                    {
                        // During playback OnExplode_Delay does not start OnExplode_Times. Damage
                        // therefore comes from the ExplodeOnTarget entries below, not from this
                        // call.
                        OnExplode(target, target.AimPosition);
                    }
                }
                else
                {
                    index++;
                }
            }

            // explode
            for (int index = 0; index < _rProjectile.ExplodeOnTarget.Count;)
            {
                PB.RProjectile_ExplodeOnTarget explode = _rProjectile.ExplodeOnTarget[index];
                if (explode.BattleFrame == _battle.BattleFrame)
                {
                    _rProjectile.ExplodeOnTarget.RemoveAt(index);
                    int targetId = explode.TargetId;
                    Character target = _battle.GetChar(targetId);
                    if (target != null)
                    {
                        OnExplode_OnTarget(target);
                    }
                }
                else
                {
                    index++;
                }
            }

            // destroying
            if (_rProjectile.DestroyAtFrame == _battle.BattleFrame)
            {
                DestroyProjectile();
            }
        }
        #endregion
    }

    void OnCollidedBegin(BRIVETO.Collision.Collider other)
    {
        #region REPLAY
        if (_replayPlayback)
        {
            return;
        }
        #endregion
        // A projectile with Accuracy.Miss never registers a collision.
        if (_accuracy == Accuracy.Miss)
        {
            return;
        }
        if (other.tag == Tags.Character)
        {
            Character target = other.GetComponent<Character>();
            Health health = target.Health;
            Team team = target.Team;
            int targetId = target.Id;
            // Every check below must hold. For example, with TargetAmount 1, after one hit the
            // count is 1, which is not below 1, so later collisions are ignored.
            bool isValidCol = true;
            // Not Die
            isValidCol &= (target.State != HeroState.Die && target.NextState != HeroState.Die && health.Hp > 0);

            // Not Full Target
            isValidCol &= (_explodedTargetIds.Count < _data.TargetAmount);

            // Preferred Target 
            isValidCol &= (((_preferredTarget == PreferredTarget.Ally && team == _team) || (_preferredTarget == PreferredTarget.Opponent && team != _team)));

            // Under a lock, only the character whose id equals _targetId counts.
            isValidCol &= (!_targetLock || (_targetLock && _targetId == targetId));
            // With TargetDistinct on, a character already in _explodedTargetIds cannot be hit
            // again.
            isValidCol &= (!_data.TargetDistinct || (_data.TargetDistinct && !_explodedTargetIds.Contains(targetId)));

            if (isValidCol)
            {
                #region REPLAY
                if (_replayRecord)
                {
                    PB.RProjectile_Collision rCollision = new PB.RProjectile_Collision();
                    rCollision.BattleFrame = _battle.BattleFrame;
                    rCollision.TargetId = targetId;
                    _rProjectile.Collisions.Add(rCollision);
                }
                #endregion

                _collided = true;

                // Unless the asset allows multiple collisions, the collider is switched off after
                // the first valid hit.
                if (!_data.CollideMultiple)
                {
                    if (_bounding)
                    {
                        _bounding.enabled = false;
                    }
                }

                OnExplode(target, target.AimPosition);
            }
        }
    }

    /// <summary>
    /// Only acts when no valid collision happened. Definite accuracy still hits the stored target
    /// if the battle returns a character for _targetId. Otherwise the asset's FinishAction decides
    /// between exploding at the target position and being destroyed.
    /// </summary>
    public void OnMoveFinished()
    {
        #region REPLAY
        if (_replayPlayback)
        {
            return;
        }
        #endregion
        if (!_collided)
        {
            Character target = _battle.GetChar(_targetId);
            if (_accuracy == Accuracy.Definite && target != null)
            {
                OnExplode(target, target.AimPosition);
            }
            else
            {
                if (_data.FinishAction == FinishedAction.Explode)
                {
                    // With a null target, only an area explosion can hit anyone. With ExplodeAOE 0
                    // nothing is hit and the projectile is then destroyed.
                    OnExplode(null, _targetPosition);
                }
                else
                {
                    DestroyProjectile();
                }
            }
        }
    }
    #endregion

    #region // EVENT // PROJECTILE
    protected virtual void OnAwake()
    {

    }

    protected virtual void OnStart()
    {

    }

    protected virtual void OnUpdate()
    {

    }

    protected virtual void OnExplode(Character target, Vector3 position)
    {
        StartCoroutine(OnExplode_Delay(target, position));
    }

    protected virtual IEnumerator OnExplode_Delay(Character target, Vector3 position)
    {
        // The optional delay runs before the replay check, so the wait happens in every mode.
        if (_data.ExplodeDelay > 0)
        {
            yield return new WaitForSeconds(_data.ExplodeDelay);
        }
        if (_replayManager == null || _replayManager.ReplayMode != ReplayMode.Playback)
        {
            StartCoroutine(OnExplode_Times(target, position));
        }
        yield return null;
    }

    protected virtual IEnumerator OnExplode_Times(Character target, Vector3 position)
    {
        // Once the cap is reached no explosion runs, but the projectile is still destroyed below.
        if (_explodedTargetIds.Count < _data.TargetAmount)
        {
            if (_data.ExplodeTimes > 1)
            {
                int explodeCount = 0;
                // Runs ExplodeTimes explosions with no wait after the last one. For example, 3
                // times with an interval of 0.1 explode at 0, 0.1 and 0.2 seconds.
                do
                {
                    OnExplode_AOE(target, position);

                    explodeCount++;
                    if (explodeCount < _data.ExplodeTimes)
                    {
                        yield return new WaitForSeconds(_data.ExplodeInterval);
                    }
                }
                while (explodeCount < _data.ExplodeTimes);
            }
            else
            {
                OnExplode_AOE(target, position);
            }
        }

        DestroyProjectile();

        yield return null;
    }

    protected void OnExplode_AOE(Character target, Vector3 position)
    {
        // A positive ExplodeAOE ignores the given target and hits everyone in range of the
        // position. Otherwise only the given target is hit.
        if (_data.ExplodeAOE > 0)
        {
            OnExplode_OnArea(position, _data.ExplodeAOE);
        }
        else if (target != null)
        {
            OnExplode_OnTarget(target);
        }
    }

    protected virtual void OnExplode_OnArea(Vector3 position, float radius)
    {
        // Opponent preference searches the opposing team; any other preference searches the
        // projectile's own team.
        Team team = ((_preferredTarget == PreferredTarget.Opponent) ? GameUtils.GetOpponentTeam(_team) : _team);
        List<Character> targets = _battle.GetChars(team);
        // Distances are compared squared, and z is zeroed on both points so depth does not matter.
        // For example, ExplodeAOE 2 gives 4, so a character 1 and 1.5 away (3.25) is hit, and the
        // edge of the radius counts.
        float radiusSqr = _data.ExplodeAOE * _data.ExplodeAOE;
        position.z = 0;
        for (int i = 0, length = targets.Count; i < length; i++)
        {
            Character enemyTarget = targets[i];
            Vector3 enemyPos = enemyTarget.transform.position;
            enemyPos.z = 0;
            float sqrMagnitude = (position - enemyPos).sqrMagnitude;

            if (radiusSqr >= sqrMagnitude)
            {
                OnExplode_OnTarget(enemyTarget);
            }
        }
    }

    protected virtual void OnExplode_OnTarget(Character target)
    {
        // OnExplode_OnTarget ignores a target once the cap is met, which also limits area hits
        // partway through the loop above.
        if (_explodedTargetIds.Count >= _data.TargetAmount)
        {
            return;
        }
        int targetId = target.Id;
        #region REPLAY
        if (_replayRecord)
        {
            PB.RProjectile_ExplodeOnTarget explode = new PB.RProjectile_ExplodeOnTarget();
            explode.TargetId = targetId;
            explode.BattleFrame = _battle.BattleFrame;
            _rProjectile.ExplodeOnTarget.Add(explode);
        }
        #endregion
        _explodedTargetIds.Add(targetId);
        // Reaching the cap switches off the collider and the movement graph, so the projectile
        // stops colliding and moving.
        if (_explodedTargetIds.Count >= _data.TargetAmount)
        {
            if (_bounding)
            {
                _bounding.enabled = false;
            }
            if (_graph)
            {
                _graph.enabled = false;
            }
        }

        // The attacked notice is sent at once, before OnExplode_Impact waits for ImpactDelay.
        NotifyBeAttacked(_ownerId, _id, target);

        StartCoroutine(OnExplode_Impact(target));
    }

    protected virtual IEnumerator OnExplode_Impact(Character target)
    {
        if (_data.ImpactDelay > 0)
        {
            yield return new WaitForSeconds(_data.ImpactDelay);
        }
        // The target is checked again after the wait, before any effect is applied.
        if (target != null)
        {
            bool willShake = false;
            Vector3 position = target.AimPosition;
            //apply damage
            int changeDmg = BattleUtils.ApplyDamage(_damage, target, BattleConfigs.CounterModifier, _damageModifier, ref willShake);
            //apply damageOvertime
            if (_data.UseDamageOT)
            {
                DamageOvertime damageOT = new DamageOvertime(_data.DamageOvertime);
                Damage dmgOT = new Damage(_damage);
                // Damage over time uses a copy of the damage scaled by ValuePercent. For example,
                // a value of 100 and a percent of 0.2 give 20.
                dmgOT._value *= _data.DamageOvertime.ValuePercent;
                damageOT.SetProjName(gameObject.name);
                damageOT.SetDamage(dmgOT);

                target.AddAttackedDamage(damageOT);
            }
            //apply affect
            if (_data.UseAffect)
            {
                GameObject prefab = Instantiate(_data.AffectRef);
                Affect affect = prefab.GetComponent<Affect>();

                Character char_owner = _battle.GetChar(_ownerId);
                // The owner's dead listener is handed to the new affect, so the affect learns when
                // its owner dies.
                char_owner.SetDeadListener(affect.OnOwnerDead);

                affect.SetOwnerId(_ownerId);
                affect.SetTarget(target);
                target.AddAffect(affect);
            }
            //add buffstat
            if (_data.UseBuffstat)
            {
                // Each hit gives the target a new Buffstat_Value instance, not the asset's own
                // _buffstat object.
                Buffstat_Value buffstat = new Buffstat_Value();
                _data.Buffstat.CloneTo(buffstat);
                target.AddBuffstat(buffstat);
            }

            #region IMPACT
            // Impact visuals are placed 0.001 lower on z than the target's aim point.
            position.z -= 0.001f;
            BattleUtils.CreateImpact(gameObject.name, _battle, target, position, _data.ImpactRef);
            CreateImpact_Effect(position);
            #endregion

            NotifyBeImpacted(_ownerId, target, willShake);
        }
    }

    /// <summary>
    /// DestroyProjectile never destroys a projectile with StuckOnAttacker set. This method destroys
    /// it after ImpactDelay seconds instead.
    /// </summary>
    public void DestroyStuckProjectile()
    {
        StartCoroutine(DestroyDelay(_data.ImpactDelay));
    }
    #endregion

    #region // NOTIFY
    void NotifyBeAimed(int attackerId, Character target)
    {
        if (target != null)
        {
            target.CharacterAI.AI_NotifyBeAimed(attackerId, this);
        }
    }

    void NotifyBeAttacked(int attackerId, int projectileId, Character target)
    {
        target.CharacterAI.NotifyBeAttacked(attackerId, projectileId);
    }

    void NotifyBeImpacted(int attackerId, Character target, bool willShake)
    {
        target.CharacterAI.NotifyBeImpacted(attackerId, willShake);
    }
    #endregion

    #region // PROJECTILE
    void CreateImpact_Effect(Vector3 position)
    {
        if (_data.ImpactEffectRef != null)
        {
            GameObject effect = Instantiate(_data.ImpactEffectRef);
            effect.transform.position = position;
        }
    }

    protected virtual void DestroyProjectile()
    {
        #region REPLAY
        // The destroy frame is recorded before the StuckOnAttacker check, so it is stored even
        // when no destroy follows.
        if (_replayRecord)
        {
            _rProjectile.DestroyAtFrame = _battle.BattleFrame;
        }
        #endregion
        if (!_data.StuckOnAttacker)
        {
            if (_data.DelayDestroy > 0)
            {
                StartCoroutine(DestroyDelay(_data.DelayDestroy));
            }
            else
            {
                StartCoroutine(DestroyAtEndOfFrame());
            }
        }
    }

    IEnumerator DestroyAtEndOfFrame()
    {
        // The destroy sound plays as the coroutine starts, before the wait.
        PlayDestroySFX();
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }

    IEnumerator DestroyDelay(float time)
    {
        PlayDestroySFX();
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }

    void PlayDestroySFX()
    {
        SoundManager.SFX_Play(_data.DestroySFX);
    }
    #endregion

    #region // GRAPHIC
    void ChangeGraphicDirection()
    {
        if (_graphic != null)
        {
            if (_team == Team.Player)
            {
                // Player projectiles are mirrored on x; all other teams use the unmirrored scale.
                _graphic.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                _graphic.localScale = new Vector3(1, 1, 1);
            }
        }
    }
    #endregion

    #region TEST
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(this.transform.position, _targetPosition);

        if (_data != null && _data.ExplodeAOE > 0)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(this.transform.position, _data.ExplodeAOE);
        }
    }
    #endregion
}
