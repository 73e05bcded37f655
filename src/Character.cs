/*
 * Runs one battle character as a deferred state machine: callers request states with
 * ChangeToState, and Update applies a pending state once per frame by playing its animation,
 * turning to face the target and, on death, spawning the death visual and destroying the object
 * after a short delay. An attack runs in two steps: entering Attack plays the skill animation,
 * then the animation's fire callback (or Attack_WithoutAnim) spawns and configures the projectile.
 * In record mode, state changes and created projectiles are saved per battle frame; in playback
 * those records overwrite the local state, target, damage and ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Google.Protobuf;
using PB;
using BRIVETO;
using BRIVETO.Sound;
using Random = UnityEngine.Random;

public class Character : MonoBehaviour
{
    public Transform _graphicAnchor;
    
    public Transform _hpProgressPosition;
    
    public Transform _aim;
    
    public Transform _bottom;
    
    public Transform _center;
    
    public Transform _top;
    
    /// <summary>
    /// When true, the Direction setter still stores the facing but keeps the graphic anchor
    /// unrotated; the stored facing still flips the death and shield-break visuals.
    /// </summary>
    [SerializeField]
    private bool _lockFaceDirection = false;

    private GameObject _shieldRef;

    private GameObject _dieRef;

    private Sprite _dieSprite;

    private Sprite _shieldSprite;
    
    private ProgressBar _hpProgressBar;

    private CharAnim _charAnim;
    
    private CharacterGraphics _graphic;

    private ColorAnimation _colorAnimation;

    private AudioAsset _dieSFX;

    private ReplayManager _replayManager;

    private Battle _battle;

    private Movement _movement;

    private CharacterAI _characterAI;

    private Skill _skill;

    private Health _health;

    /// <summary>
    /// Projectiles that follow this character; all are destroyed when the Die state is entered.
    /// </summary>
    private List<Projectile> _stuckProjectiles = new List<Projectile>();

    
    private List<Buffstat> _buffStats = new List<Buffstat>();

    /// <summary>
    /// Damage-over-time entries ticked by CheckAttackedDamageOT; AddAttackedDamage keeps this at no
    /// more than one entry.
    /// </summary>
    private List<DamageOvertime> _damageOTs = new List<DamageOvertime>();

    /// <summary>
    /// Active affects; an entry is removed when its affect reports that it is being destroyed.
    /// </summary>
    private List<AffectData> _affectDatas = new List<AffectData>();
    
    private string _charId;

    private int _id;

    private int _groupId;

    private int _level;
    
    private int _powerValue;

    private CharClass _charClass;

    private CharType _charType;

    /// <summary>
    /// _state is what Update last applied; requests only write _nextState, and a difference between
    /// the two is what triggers animation and side effects in Update.
    /// </summary>
    private HeroState _state = HeroState.Idle;

    private HeroState _nextState = HeroState.Idle;

    private Team _team;

    private Formation.Node _node;

    private bool _isBoss;

    private FaceDirection _dir = FaceDirection.Right;

    private Target _target;

    /// <summary>
    /// Hash id of the skill chosen by Attack or Attack_WithoutAnim, read again when the attack
    /// begins and when it fires.
    /// </summary>
    private int _usingSkillId;

    private AttackRole _usingSkillWithRole;

    private Vector3 _endLineTarget;

    /// <summary>
    /// These events pass this character's id, or the buff, skill or projectile involved, to
    /// listeners added through the Set...Listener methods.
    /// </summary>
    private Events.OnCharacterAttackBengin _onAttackBegin = new Events.OnCharacterAttackBengin();

    private Events.OnCharacterReadyReform _onReadyReform = new Events.OnCharacterReadyReform();

    private Events.OnBeingDie _onBeingDie = new Events.OnBeingDie();

    private Events.OnCharacterDead _onCharacterDead = new Events.OnCharacterDead();

    private Events.OnPrepareAttack _onPrepareAttack = new Events.OnPrepareAttack();

    private Events.OnProjectileCreated _onProjectileCreated = new Events.OnProjectileCreated();
    
    
    private Events.OnCharacterBuffstatAdded _onCharacterBuffstatAdded = new Events.OnCharacterBuffstatAdded();

    /// <summary>
    /// Last state, next state and target written in record mode or read in playback for this
    /// character; used to detect changes worth recording and to fill frames that have no record.
    /// </summary>
    private HeroState _replaySaved_State = HeroState.Idle;

    private HeroState _replaySaved_NextState = HeroState.Idle;

    private RTarget _replaySaved_Target = null;

    void Awake()
    {
        _movement = GetComponent<Movement>();
        _characterAI = GetComponent<CharacterAI>();
        _skill = GetComponent<Skill>();
        _health = GetComponent<Health>();

        _graphic = GetComponentInChildren<CharacterGraphics>();

        // Wires callbacks on the sibling Movement and Health components, so both must be on the
        // same object as this one.
        _movement.SetOnMoveFinishListener(OnMoveFinished);

        _health.SetShieldChangedListener(OnShieldChanged);

        _health.SetHpChangedListener(OnHpChanged);
    }

    // Use this for initialization
    void Start()
    {
        _battle = Battle.Instance;
        _replayManager = ReplayManager.Instance;

        // CharAnim is searched for under the graphic anchor, so the graphic attached through
        // SetGraphic needs to be in place before Start runs.
        _charAnim = _graphicAnchor.GetComponentInChildren<CharAnim>();

        _charAnim.SetAnimIdleEnterListener(OnAnimIdle_Enter);

        _charAnim.SetAttackFireListener(OnAttack_Fire);

        _charAnim.SetCharUid(_id);

        _nextState = HeroState.Idle;
        // Net effect: the next state starts equal to the current one, so the first Update fires no
        // transition.
        _nextState = _state;

        // Seeds the replay baseline, so record mode writes nothing until something changes and
        // playback has values to fall back on before its first record.
        _replaySaved_State = _state;
        _replaySaved_NextState = _nextState;
        _replaySaved_Target = null;
    }

    // Update is called once per frame
    void Update()
    {
        if (_replayManager != null)
        {
            // Replay handling runs before the state switch, so in playback the switch acts on the
            // recorded state.
            bool isPlayback = _replayManager.ReplayMode == ReplayMode.Playback;
            bool isRecord = _replayManager.ReplayMode == ReplayMode.Record;

            if (isRecord)
            {
                // Targets count as the same when both are absent or when their Ids match; other
                // target fields are not compared.
                bool isTargetSame = false;

                if (_target == null && _replaySaved_Target == null)
                {
                    isTargetSame = true;
                }
                else if (_target != null && _replaySaved_Target != null && _target.Id == _replaySaved_Target.Id)
                {
                    isTargetSame = true;
                }

                // Only changes are recorded: a character that stays in Run for 50 frames writes
                // one record, on the frame it entered Run.
                if (_state != _replaySaved_State || _nextState != _replaySaved_NextState || !isTargetSame)
                {
                    RChar_Update record = new RChar_Update();
                    RTarget rt = null;

                    if (_target != null)
                    {
                        rt = new RTarget();

                        rt.Id = _target.Id;
                        rt.CharId = _target.CharId;

                        rt.AimPosition = ReplayUtils.Parse_Vector(_target.AimPosition);
                        rt.BasePosition = ReplayUtils.Parse_Vector(_target.BasePosition);

                        // CharacterId keeps its default 0 when the target is not a character;
                        // playback reads that 0 as a position-only target.
                        if (_target.Character != null)
                        {
                            rt.CharacterId = _target.Character.Id;
                        }
                    }

                    record.CharId = _id;

                    record.CurrentState = (RHeroState)_state;
                    record.NextState = (RHeroState)_nextState;
                    record.Target = rt;

                    _replayManager.Add_FrameRecord(_battle.BattleFrame, RType.CharUpdate, record);

                    // The baseline is rt, not _target, so later comparisons use the recorded Id.
                    _replaySaved_State = _state;
                    _replaySaved_NextState = _nextState;
                    _replaySaved_Target = rt;
                }
            }
            else if (isPlayback)
            {
                // Takes this character's record for the current frame and removes it, so it is not
                // read twice.
                List<IMessage> records = _replayManager.Get_FrameRecords(_battle.BattleFrame, RType.CharUpdate);
                RChar_Update record = ReplayUtils.Get_CharacterUpdate(_id, records);

                RTarget rt = null;

                if (record != null)
                {
                    _replayManager.Remove_FrameRecord(_battle.BattleFrame, record);

                    rt = record.Target;

                    // Playback writes _state directly, so the recorded current state is not
                    // replayed as a transition; only a differing next state triggers one below.
                    _state = (HeroState)record.CurrentState;
                    _nextState = (HeroState)record.NextState;

                    _replaySaved_State = _state;
                    _replaySaved_NextState = _nextState;
                    _replaySaved_Target = rt;
                }
                else
                {
                    // With no record this frame, the last played values are applied again, which
                    // also overwrites any state change requested locally since then.
                    _state = _replaySaved_State;
                    _nextState = _replaySaved_NextState;
                    rt = _replaySaved_Target;
                }

                if (rt != null)
                {
                    // 0 means the recorded target had no character, so it is rebuilt from the
                    // saved positions; otherwise the live character is looked up by id.
                    if (rt.CharacterId == 0)
                    {
                        Vector3 aimPosition = ReplayUtils.Parse_Vector(rt.AimPosition);
                        Vector3 basePosition = ReplayUtils.Parse_Vector(rt.BasePosition);
                        _target = new Target(rt.CharId, rt.Id, aimPosition, basePosition);
                    }
                    else
                    {
                        // A character already dead and gone stays a target at its recorded points.
                        Character character = _battle.GetChar(rt.CharacterId);
                        _target = character != null ? new Target(character) : new Target(rt.CharId, rt.Id, ReplayUtils.Parse_Vector(rt.AimPosition), ReplayUtils.Parse_Vector(rt.BasePosition));
                    }
                }
                else
                {
                    _target = null;
                }
            }
        }

        // A transition runs once, on the first Update after _nextState changes; requesting the
        // current state again does nothing.
        if (_nextState != _state)
        {
            switch (_nextState)
            {
                case HeroState.Idle:
                    _charAnim.PlayAnimIdle();
                    break;
                
                // Faces the movement target; when its x equals the character's x, the previous
                // facing is kept.
                case HeroState.Run:
                case HeroState.MoveBack:
                    _charAnim.PlayAnimRun();
                    Vector3 target = _movement.Target;
                    if (target.x > transform.position.x)
                    {
                        Direction = FaceDirection.Right;
                    }
                    else if (target.x < transform.position.x)
                    {
                        Direction = FaceDirection.Left;
                    }
                    break;
                case HeroState.Die:
                {
                    // Death runs in this order: notify listeners, stop the AI, drop stuck
                    // projectiles, hide the graphic, then start the delayed finish that destroys
                    // this object.
                    _onBeingDie.Invoke(_id);

                    _characterAI.Action = CharacterAI.AIAction.None;

                    DestroyAllStuckProjectile();
                    
                    // Hiding the graphic anchor removes the animated graphic at once, while the
                    // object itself stays until OnDie_Finish.
                    _graphicAnchor.gameObject.SetActive(false);
                    StartCoroutine(OnDie_DelayFinish());

                    // The death visual is a separate object at the character's position, flipped
                    // to match the last facing, so it outlives this character.
                    GameObject go = Instantiate(_dieRef);
                    SpriteRenderer sr = go.GetComponentInChildren<SpriteRenderer>();
                    go.transform.position = transform.position;
                    if (_dieSprite != null)
                    {
                        sr.sprite = _dieSprite;
                    }

                    SoundManager.SFX_Play(_dieSFX);

                    if (_dir == FaceDirection.Right)
                    {
                        go.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
                    }
                    else
                    {
                        go.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
                    }


                    break;
                }                case HeroState.Attack:
                    if (_target != null)
                    {
                        Vector3 position = _target.BasePosition;

                        if (position.x > transform.position.x)
                        {
                            Direction = FaceDirection.Right;
                        }
                        else
                        {
                            Direction = FaceDirection.Left;
                        }
                    }
                    {
                        SkillModel skillModel = null; 
                        {
                            AnimTrigger animTrigger = AnimTrigger.Idle;

                            {
                                // The animation trigger comes from the skill stored by Attack; the
                                // projectile is not fired here but from the animation's fire
                                // callback through OnAttack_Fire.
                                skillModel = _skill.GetSkill(_usingSkillId);
                                animTrigger = skillModel._animTrigger;
                            }

                            _charAnim.PlayAnim(animTrigger);
                            AttackBegin();
                            _onAttackBegin.Invoke(_id);
                        }
                    }
                    break;
                
                case HeroState.Cheer:
                    _charAnim.PlayAnimCheer();
                    break;
            }

            _state = _nextState;
        }
    }

    #region Properties

    //Animation
    public CharAnim CharAnim
    {
        get { return _charAnim; }
    }
    
    public ProgressBar HpProgressBar
    {
        get { return _hpProgressBar; }
    }

    public Movement Movement
    {
        get { return _movement; }
    }

    public CharacterAI CharacterAI
    {
        get { return _characterAI; }
    }

    public CharacterGraphics Graphic
    {
        get { return _graphic; }
    }

    public float GraphicVariant
    {
        // Reads a cached value for this formation node and divides it by 1000, so a cached 750
        // gives 0.75; Node must be set first.
        get { return RandomValueAsset.GetCacheValue(_node.RandomIndex, 1) / 1000.0f;  }
    }

    public ColorAnimation ColorAnimation
    {
        get { return _colorAnimation; }
    }

    public Skill Skill
    {
        get { return _skill; }
    }

    public Health Health
    {
        get { return _health; }
    }

    public int Id
    {
        get { return _id; }
    }

    public int GroupId
    {
        get { return _groupId; }
    }

    public string CharId
    {
        get { return _charId; }
        set { _charId = value; }
    }

    public CharClass CharClass
    {
        get { return _charClass; }
        set { _charClass = value; }
    }

    public CharType CharType
    {
        get { return _charType; }
        set { _charType = value; }
    }

    public bool IsBoss
    {
        get { return _isBoss; }
        set { _isBoss = value; }
    }

    public Team Team
    {
        get { return _team; }
        set { _team = value; }
    }

    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }
    
    public int PowerValue
    {
        get { return _powerValue; }
        set { _powerValue = value; }
    }

    public Formation.Node Node
    {
        get { return _node; }
        set { _node = value; }
    }

    public FaceDirection Direction
    {
        get { return _dir; }
        // _dir is stored even when facing is locked; a Left facing turns the anchor 180 degrees
        // around the up axis, and Right turns it back to 0.
        set
        {
            _dir = value;
            if (!_lockFaceDirection)
            {
                if (_dir == FaceDirection.Right)
                {
                    _graphicAnchor.rotation = Quaternion.AngleAxis(0, Vector3.up);
                }
                else
                {
                    _graphicAnchor.rotation = Quaternion.AngleAxis(180, Vector3.up);
                }
            }
            else
            {
                _graphicAnchor.rotation = Quaternion.AngleAxis(0, Vector3.up);
            }
        }
    }

    public HeroState State
    {
        get { return _state; }
    }

    public HeroState NextState
    {
        get { return _nextState; }
    }

    //Transforms
    public Transform Bottom
    {
        get { return _bottom; }
    }

    public Vector3 BottomPosition
    {
        get { return _bottom.position; }
    }

    public Transform Center
    {
        get { return _center; }
    }

    public Vector3 CenterPosition
    {
        get { return _center.position; }
    }

    public Transform Top
    {
        get { return _top; }
    }

    public Vector3 TopPosition
    {
        get { return _top.position; }
    }

    public Transform Aim
    {
        get { return _aim; }
    }

    public Vector3 AimPosition
    {
        get { return _aim.position; }
    }

    public Vector3 BasePosition
    {
        get { return _bottom.position; }
    }

    public Vector3 EndLineTarget
    {
        get { return _endLineTarget; }
        set { _endLineTarget = value; }
    }

    public bool IsGoingToDie
    {
        // Becomes true as soon as hp reaches 0 or Die is requested, before Update has applied the
        // Die state.
        get { return _health.Hp <= 0 || _state == HeroState.Die || _nextState == HeroState.Die; }
    }

    public bool IsAlive
    {
        get { return !IsGoingToDie; }
    }
    public Target Target
    {
        get { return _target; }
    }
    #endregion

    public void SetCharId(int id)
    {
        _id = id;
    }

    public void SetGroupId(int groupId)
    {
        _groupId = groupId;
    }

    public void SetGraphic(Transform graphic)
    {
        // Passing false keeps the graphic's local transform, so it sits relative to the anchor
        // rather than where it was in the world.
        graphic.SetParent(_graphicAnchor, false);
        _colorAnimation = graphic.GetComponentInChildren<ColorAnimation>();
    }

    public void SetHPProgressBar(Transform hpProgressBar)
    {
        // The bar is parented to this character and moved to the hp anchor, and is hidden when
        // Health says so; it still gets percent updates in OnHpChanged.
        hpProgressBar.SetParent(transform, false);

        _hpProgressBar = hpProgressBar.GetComponent<ProgressBar>();

        hpProgressBar.position = _hpProgressPosition.position;
        
        if(_health.HideHealthBar)
        {
            hpProgressBar.gameObject.SetActive(false);
        }
    }

    public void SetShieldInfo(GameObject goRef, Sprite sprite)
    {
        _shieldRef = goRef;
        _shieldSprite = sprite;
    }

    public void SetDieInfo(GameObject goRef, Sprite sprite, AudioAsset sfx)
    {
        _dieRef = goRef;
        _dieSprite = sprite;
        _dieSFX = sfx;
    }
    
    
    /// <summary>
    /// Anchors other than Base and Top fall back to the center point.
    /// </summary>
    public Vector3 GetRelativePosition(PositionAnchor anchor)
    {
        var position = Vector3.zero;

        switch (anchor)
        {
            case PositionAnchor.Base:
                position = BottomPosition;
                break;
            case PositionAnchor.Top:
                position = TopPosition;
                break;

            case PositionAnchor.Center:
            default:
                position = CenterPosition;
                break;
        }

        return position;
    }

    public void SetAttackBeginListener(UnityAction<int> listener)
    {
        _onAttackBegin.AddListener(listener);
    }

    public void SetReadyReformListener(UnityAction<int> listener)
    {
        _onReadyReform.AddListener(listener);
    }

    public void SetBeingDieListener(UnityAction<int> listener)
    {
        _onBeingDie.AddListener(listener);
    }

    public void SetDeadListener(UnityAction<int> listener)
    {
        _onCharacterDead.AddListener(listener);
    }
    
    public void SetBuffstatAddedListener(UnityAction<Buffstat> listener)
    {
        _onCharacterBuffstatAdded.AddListener(listener);
    }

    public void SetPrepareAttackListener(UnityAction<SkillModel,int> listener)
    {
        _onPrepareAttack.AddListener(listener);
    }

    public void SetProjectileCreatedListener(UnityAction<Projectile> listener)
    {
        _onProjectileCreated.AddListener(listener);
    }


    /// <summary>
    /// Only records the request, which Update applies; later requests before that Update replace
    /// earlier ones, so Idle then Die leaves Die.
    /// </summary>
    public void ChangeToState(HeroState state)
    {
        _nextState = state;
    }

    public void ResetAllAnimTrigger()
    {
        _charAnim.ResetAllTrigger();
    }

    public void Idle()
    {
        ChangeToState(HeroState.Idle);
    }

    public void Move()
    {
        ChangeToState(HeroState.Run);
    }

    public void MoveBack()
    {
        ChangeToState(HeroState.MoveBack);
    }

    public void BreakShield(bool isBroken)
    {
        _charAnim.SetBroken(isBroken);
    }

    public void Cheer()
    {
        ChangeToState(HeroState.Cheer);
    }

    public void MeetEndLine()
    {
        _characterAI.AI_MeetEndLine();
    }

    public void CheckAttackedDamageOT()
    {
        // The index advances only when the entry is kept, because RemoveAt shifts the next entry
        // into slot i.
        for (int i = 0; i < _damageOTs.Count;)
        {
            DamageOvertime damageOT = _damageOTs[i];

            // Each entry counts its own ticks; on its turn it deals its damage through
            // ApplyDamage, uses up one impact and restarts its tick count.
            bool isTurn = damageOT.TickTurn();
            bool isCritical = false;

            if (isTurn)
            {
                BattleUtils.ApplyDamage(damageOT.Damage, this, BattleConfigs.CounterModifier, 0, ref isCritical);
                damageOT.ImpactTimes -= 1;

                if (damageOT.ImpactRef != null)
                {
                    BattleUtils.CreateImpact(damageOT.ProjectileName + " (DamageOT)", _battle, this, AimPosition, damageOT.ImpactRef);
                }

                if (damageOT.EffectRef != null)
                {
                    var go = GameObject.Instantiate(damageOT.EffectRef);
                    var effect = go.GetComponent<Effect>();
                    effect.SetPositionRelative(this);
                }

                damageOT.ResetTick();
            }

            // An entry leaves the list once its impacts reach zero: with ImpactTimes 3 it deals
            // damage on three turns and is removed right after the third.
            if (damageOT.ImpactTimes <= 0)
            {
                _damageOTs.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

    public void Attack(SkillModel skillModel, AttackRole attackRole)
    {
        // Stores the skill's hash id for AttackBegin and AttackFire, then requests Attack so that
        // Update plays the skill animation.
        _usingSkillId = skillModel._hashId;
        _usingSkillWithRole = attackRole;

        ChangeToState(HeroState.Attack);
    }

    /// <summary>
    /// Skips both the animation and the Attack state: the projectile is fired at once with the
    /// given skill id.
    /// </summary>
    public void Attack_WithoutAnim(int skillId)
    {
        _usingSkillId = skillId;
        _usingSkillWithRole = AttackRole.Aggressive;
        AttackFire();
    }

    public void Die()
    {
        // Requests Die and tells the AI right away; the death visuals and destruction follow in
        // Update and after the 0.1 second delay.
        ChangeToState(HeroState.Die);

        _characterAI.AI_GoingToDie();
    }

    public void SetTarget(Target target)
    {
        _target = target;
    }

    public void AddStuckProjectile(Projectile proj)
    {
        _stuckProjectiles.Add(proj);
    }

    public void AddBuffstat(Buffstat buffStat)
    {
        _buffStats.Add(buffStat);

        _onCharacterBuffstatAdded.Invoke(buffStat);
    }

    public List<Buffstat> GetBuffstats()
    {
        return _buffStats;
    }

    public void AddAttackedDamage(DamageOvertime damageOT)
    {
        // Only one damage-over-time effect is tracked at a time; a new one is dropped while
        // another is still running.
        if (_damageOTs.Count == 0)
        {
            _damageOTs.Add(damageOT);
        }
    }

    public void AddAffect(Affect affect)
    {
        AffectData affectData = affect.AffectData;

        AffectData existData = GetAffectData(affectData.Type);

        bool isFire = true;

        // SingleFirst keeps an existing affect of the same type and rejects the new one;
        // SingleLast destroys the existing one and accepts the new one; Multiple always accepts.
        switch (affect.AffectData.LifeType)
        {
            case AffectData.AffectLifeType.SingleFirst:
                isFire = (existData == null);
                break;
            case AffectData.AffectLifeType.SingleLast:
                if (existData != null)
                {
                    existData.Affect.DestroySelf();
                }
                isFire = true;
                break;
            case AffectData.AffectLifeType.Multiple:
                isFire = true;
                break;
        }

        // A rejected affect is neither stored nor given the destroying listener.
        if (isFire)
        {
            _affectDatas.Add(affectData);
            affect.SetDestroyingListener(OnAffect_Destroying);
        }
    }

    public AffectData GetAffectData(AffectData.AffectType type)
    {
        // Returns the first stored affect of the type, or null when there is none.
        for(int i = 0, count = _affectDatas.Count; i < count; ++i)
        {
            AffectData affectData = _affectDatas[i];
            if(affectData.Type == type)
            {
                return affectData;
            }
        }
        return null;
    }

    public void NotifyFinishTurn_For_AffectData(int turn)
    {
        // Walks a copy, since an affect that expires removes itself from the list while notified.
        AffectData[] affectDatas = _affectDatas.ToArray();
        for(int i = 0; i < affectDatas.Length; ++i)
        {
            AffectData affectData = affectDatas[i];

            Affect affect = affectData.Affect;
            affect.NotifyFinishTurn(turn);
        }
    }

    public void NotifyReady_ForReform()
    {
        _onReadyReform.Invoke(_id);
    }

    public void DestroyAllStuckProjectile()
    {
        for (int i = 0, count = _stuckProjectiles.Count; i < count; ++i)
        {
            Projectile proj = _stuckProjectiles[i];
            // Unity's null check also skips projectiles that were already destroyed.
            if(proj != null)
            {
                proj.DestroyStuckProjectile();
            }
        }
        // The list is cleared after destroying, so a second call does nothing.
        _stuckProjectiles.Clear();
    }

    private void OnMoveFinished(Movement.MoveType moveType)
    {
        // When any move ends, enemies face left and all others face right, whatever direction they
        // were moving in.
        if (_team == Team.Enemy)
        {
            Direction = FaceDirection.Left;
        }
        else
        {
            Direction = FaceDirection.Right;
        }
    }

    private void OnShieldChanged(int charId, Team team, int oldShield, int shield)
    {
        // Spawns the shield-break visual when the shield reaches zero or below, using the sprite
        // from SetShieldInfo.
        if (shield <= 0)
        {
            GameObject go = Instantiate(_shieldRef);
            SpriteRenderer sr = go.GetComponentInChildren<SpriteRenderer>();
            go.transform.position = transform.position;
            sr.sprite = _shieldSprite;

            if (_dir == FaceDirection.Right)
            {
                go.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
            }
            else
            {
                go.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
            }
        }
    }

    private void OnHpChanged(int charId, Team team, int oldHp, int hp)
    {
        // Above zero the bar shows Health.Percent; at zero or below the character is sent to Die
        // instead of the bar being updated.
        if (hp > 0)
        {
            _hpProgressBar.Percent = _health.Percent;
        }
        else
        {
            Die();
        }
    }

    private void OnAnimIdle_Enter()
    {
        // When the animator returns to idle after an attack with no other state pending, both
        // states are set to Idle directly, so Update sees no transition and does not trigger idle
        // again.
        if (_state == _nextState && _state == HeroState.Attack)
        {
            _state = HeroState.Idle;
            _nextState = HeroState.Idle;
        }
    }

    private void OnAttack_Fire()
    {
        AttackFire();
    }

    private IEnumerator OnDie_DelayFinish()
    {
        // The AI and the dead listeners are told 0.1 seconds after the Die transition, and then
        // the object is destroyed.
        yield return new WaitForSeconds(0.1f);

        OnDie_Finish();
    }

    private void OnDie_Finish()
    {
        // Tells the AI, then listeners, then destroys the whole object, along with everything
        // parented to it, such as the health bar.
        _characterAI.AI_Dead();
        _onCharacterDead.Invoke(_id);

        Destroy(gameObject);
    }

    private void OnAffect_Destroying(AffectData affectData)
    {
        _affectDatas.Remove(affectData);
    }

    private void AttackBegin()
    {
        SkillModel skillModel = _skill.GetSkill(_usingSkillId);
        // A begin effect, when the skill has one, is placed at the target's aim point, so a target
        // must be set when such a skill begins.
        GameObject effectRef = skillModel._atkBeginEffRef;

        if (effectRef != null)
        {
            GameObject go = Instantiate(effectRef);
            go.transform.position = _target.AimPosition;
        }
    }

    private void AttackFire()
    {
        SkillModel skillModel = _skill.GetSkill(_usingSkillId);

        int damage = skillModel._damage;
        SkillType skillType = skillModel._type;
        SkillRange skillRange = skillModel._skillRange;
        Accuracy accuracy = skillModel._accuracy;
        PreferredTarget preferredTarget = skillModel._preferredTarget;
        GameObject projectileRef = skillModel._projectileRef;
        GameObject skillEffectRef = skillModel._skillEffectRef;
        LaunchpadType launchpadType = skillModel._launchpadType;

        Vector3 launchpad = _skill.GetLaunchpad(launchpadType);
        int projectileId = BattleUID.GenerateProjectileId();

        if (projectileRef == null)
        {
            return;
        }

        // The buff bonus is added on top of base damage, and GetBuffDamage receives the base
        // value: base 100 with a bonus of 20 gives 120.
        damage += BattleUtils.GetBuffDamage(_buffStats, skillModel, _usingSkillWithRole, damage);

        RChar_CreateProj record = null;

        // Record mode saves the final damage, ids and skill type for this frame; in playback, a
        // saved record for this character replaces them, so both runs create the same projectile.
        if (_replayManager.ReplayMode == ReplayMode.Record)
        {
            record = new RChar_CreateProj();

            record.ProjtileId = projectileId;
            record.CharId = _id;
            record.TargetId = _target.Id;
            record.Damage = damage;
            record.SkillType = (RSkillType)skillType;

            _replayManager.Add_FrameRecord(_battle.BattleFrame, RType.CharCreateProj, record);
        }
        else if (_replayManager.ReplayMode == ReplayMode.Playback)
        {
            List<IMessage> records = _replayManager.Get_FrameRecords(_battle.BattleFrame, RType.CharCreateProj);
            record = ReplayUtils.Get_CreateProjectile(_id, records);

            if (record != null)
            {
                _replayManager.Remove_FrameRecord(_battle.BattleFrame, record);

                projectileId = record.ProjtileId;
                // Playback also rewrites the Id on the shared Target object, not just on the
                // projectile.
                _target.Id = record.TargetId;
                damage = record.Damage;
                skillType = (SkillType)record.SkillType;
            }
        }

        string projectileName = projectileRef.name;

        // Spawns the projectile at the launchpad with no rotation; the data read next comes from
        // its Projectile component.
        GameObject go = Instantiate(projectileRef, launchpad, Quaternion.identity);
        Projectile projectile = go.GetComponent<Projectile>();
        MovementGraph movementGraph = go.GetComponent<MovementGraph>();

        GameObject shadowRef = projectile._data.ShadowRef;
        bool stuckOnAttacker = projectile._data.StuckOnAttacker;

        string goName = projectileName + " " + projectileId;

        Vector3 targetPosition = _target.AimPosition;

        // A target-specific accuracy overrides the skill's accuracy unless it is None.
        Accuracy targetAccuracy = _target.Accuracy;
        if (targetAccuracy != Accuracy.None)
        {
            accuracy = targetAccuracy;
        }

        if (accuracy == Accuracy.Miss)
        {
            // A miss moves the aim off the target: each axis gets up to 0.3 of random spread, then
            // 0.5 more away from zero, so each axis shifts by 0.5 to 0.8. For example (0.1, -0.2)
            // becomes (0.6, -0.7), and a zero component counts as positive.
            Vector2 offset = Random.insideUnitCircle * 0.3f;
            offset.x += offset.x < 0 ? -0.5f : 0.5f;
            offset.y += offset.y < 0 ? -0.5f : 0.5f;

            targetPosition.x += offset.x;
            targetPosition.y += offset.y;
        }

        go.layer = LayerMask.NameToLayer(ObjectLayers.Projectile);
        go.name = goName;

        projectile.Id = projectileId;
        projectile.Team = _team;
        projectile.DamageValue = damage;
        projectile.SkillRange = skillRange;
        projectile.SkillType = skillType;
        projectile.Target = _target.Aim;
        projectile.TargetPosition = targetPosition;
        projectile.PreferredTarget = preferredTarget;
        projectile.TargetId = _target.Id;
        projectile.Owner = _charId;
        projectile.OwnerId = _id;
        projectile.OwnerClass = _charClass;
        projectile.Accuracy = accuracy;

        // Projectiles with a MovementGraph fly from the launchpad to the target point, which may
        // be offset; a shadow, when the data has one, starts from the character's own position.
        if (movementGraph != null)
        {
            movementGraph.StartPoint = launchpad;
            movementGraph.EndPoint = targetPosition;
            movementGraph.Active = true;

            if (shadowRef != null)
            {
                GameObject shadowGo = Instantiate(shadowRef);
                MovementGraphShadow shadow = shadowGo.GetComponent<MovementGraphShadow>();
                shadow.Attach(movementGraph);
                shadow.StartPosition = transform.position;
                shadow.EndPosition = targetPosition;
            }

            // LifeTime is written into the record after Add_FrameRecord was called; in playback
            // the saved LifeTime replaces the graph's own.
            if (_replayManager.ReplayMode == ReplayMode.Record)
            {
                if (record != null)
                {
                    record.LifeTime = movementGraph.LifeTime;
                }
            }
            else if (_replayManager.ReplayMode == ReplayMode.Playback && record != null)
            {
                movementGraph.LifeTime = record.LifeTime;
            }
        }

        // Projectiles stuck on the attacker follow this transform and are listed, so they are
        // destroyed when this character dies.
        if (stuckOnAttacker)
        {
            MovementStuck movementStuck = go.GetComponent<MovementStuck>();
            movementStuck.SetTarget(transform);
            AddStuckProjectile(projectile);
        }

        if (skillEffectRef != null)
        {
            GameObject effectGo = Instantiate(skillEffectRef);
            effectGo.transform.position = _target.AimPosition;
        }

        // The AI and listeners are told only after the projectile is fully configured; the early
        // return above means they get no notification when the skill has no projectile.
        _characterAI.AI_Attacked(projectile);
        _onProjectileCreated.Invoke(projectile);
    }
}
