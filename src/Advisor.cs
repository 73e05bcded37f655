/*
 * Drives one advisor's skill shot. Attack activates the AdvisorUI, whose OnActionCompleted event
 * calls OnAttackFire, which then fires a projectile built from the first skill model and aimed
 * through AdvisorAI. In record mode, each fire and each projectile creation is written to the
 * replay under the current battle frame. In playback, Update waits for a recorded fire matching
 * this advisor's id and calls Fire, which then takes the projectile id, damage and skill type from
 * the recorded creation. The _attacking flag blocks repeated Attack calls until Fire finishes, and
 * AdvisorUI must be assigned before Attack is called.
 */
using Google.Protobuf;
using UnityEngine;
using UnityEngine.Events;

public class Advisor : MonoBehaviour
{
    public Transform _graphicAnchor;

    private Team _team;
    private AdvisorAI _advisorAI;
    private Skill _skill;
    private string _charId;
    private int _id;
    /// <summary>
    /// Set by Attack and cleared only at the end of Fire, so a second Attack before the shot is
    /// fired is ignored.
    /// </summary>
    private bool _attacking;
    private ReplayManager _replayManager;
    private Battle _battle;
    private AdvisorUI _advisorUI;

    private OnAdvisorSkillUsed _onSkillUsed = new OnAdvisorSkillUsed();
    private Events.OnProjectileCreated _onProjectileCreated = new Events.OnProjectileCreated();

    void Awake()
    {
        _advisorAI = GetComponent<AdvisorAI>();
        _skill = GetComponent<Skill>();
    }

    // Use this for initialization
    void Start()
    {
        _battle = Battle.Instance;
        _replayManager = ReplayManager.Instance;

        if (_graphicAnchor != null)
        {
            // Enemy advisors keep a 0° yaw and every other team is turned 180° about the vertical
            // axis, so the two sides' graphics point in opposite directions.
            if (_team == Team.Enemy)
            {
                _graphicAnchor.rotation = Quaternion.AngleAxis(0f, Vector3.up);
            }
            else
            {
                _graphicAnchor.rotation = Quaternion.AngleAxis(180, Vector3.up);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        var playbackMode = _replayManager.ReplayMode == ReplayMode.Playback;
        // In playback the shot comes from a recorded fire event for this advisor at the current
        // battle frame, not from the UI; removing the record once used stops it from firing again
        // on a later Update within the same frame.
        if (playbackMode)
        {
            var records = _replayManager.Get_FrameRecords(_battle.BattleFrame, PB.RType.CharAnimAttackFire);
            var attackFire = ReplayUtils.Get_CharAnimAttackFire(_id, records);
            if (attackFire != null)
            {
                _replayManager.Remove_FrameRecord(_battle.BattleFrame, attackFire);

                Fire(new Vector3(0, 0, 0));
            }
        }
    }

    public Team Team
    {
        get { return _team; }
        set { _team = value; }
    }

    public int Id //Charuid
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
            // Passes the id on to the Skill component, so this setter needs Awake to have already
            // fetched Skill.
            _skill.SetCharUid(_id);
        }
    }

    public string CharId //Charid
    {
        get
        {
            return _charId;
        }
        set
        {
            _charId = value;
        }
    }

    public AdvisorAI AdvisorAI
    {
        get
        {
            return _advisorAI;
        }
    }

    public Skill Skill
    {
        get
        {
            return _skill;
        }
    }

    public AdvisorUI AdvisorUI
    {
        get
        {
            return _advisorUI;
        }
        set
        {
            _advisorUI = value;

            // The subscription is added on every assignment and never removed here, so each
            // assignment of a UI adds one more OnAttackFire call per completed action.
            if (_advisorUI != null)
            {
                _advisorUI.OnActionCompleted += OnAttackFire;
            }
        }
    }

    public void SetAdvisorSkillUsedListener(UnityAction<Team> listener)
    {
        _onSkillUsed.AddListener(listener);
    }

    public void SetProjectileCreatedListener(UnityAction<Projectile> listener)
    {
        _onProjectileCreated.AddListener(listener);
    }

    public void Attack()
    {
        // Ignored while a shot is pending; _advisorUI must be non-null here.
        if (_attacking) return;
        _attacking = true;

        _advisorUI.Activate();
    }

    private void OnAttackFire()
    {
        var recordMode = _replayManager.ReplayMode == ReplayMode.Record;
        var playbackMode = _replayManager.ReplayMode == ReplayMode.Playback;

        //RECORD //REPLAY                        
        if (recordMode)
        {
            // Only the advisor id is stored for the fire event; the projectile's details are
            // recorded separately inside Fire.
            var attackFire = new PB.RCharAnim_AttackFire();
            attackFire.CharId = _id;
            _replayManager.Add_FrameRecord(_battle.BattleFrame, PB.RType.CharAnimAttackFire, attackFire);
        }

        // In playback the UI completion fires nothing, because Update replays the recorded fire;
        // this keeps the shot from happening twice.
        if (playbackMode) return;
        Fire(new Vector3(0, 0, 0));
    }

    private void Fire(Vector3 target)
    {
        // Only the first skill is used; without a model or a projectile prefab no projectile is
        // made, but the skill-used event still fires and _attacking is still cleared.
        var skillModel = _skill.FirstSkill;
        if (skillModel != null
            && skillModel._projectileRef != null)
        {
            var damage = skillModel._damage;
            var type = skillModel._type;
            var range = skillModel._skillRange;
            var accuracy = skillModel._accuracy;
            var preferredTarget = skillModel._preferredTarget;
            var projectilePrefab = skillModel._projectileRef;
            var skillEffectPrefab = skillModel._skillEffectRef;
            var launchpadType = skillModel._launchpadType;
            var attackBeginEffectRef = skillModel._atkBeginEffRef;

            var launchpad = _skill.GetLaunchpad(launchpadType);

            // A fresh id is drawn even in playback, where the recorded id then replaces it.
            var projectileId = BattleUID.GenerateProjectileId();

            var targetPosition = _advisorAI.GetTargetPosition(skillModel);

            //REPLAY
            if (_replayManager != null)
            {
                var recordMode = _replayManager.ReplayMode == ReplayMode.Record;
                var playbackMode = _replayManager.ReplayMode == ReplayMode.Playback;

                //RECORD
                if (recordMode)
                {
                    var createProj = new PB.RChar_CreateProj();
                    createProj.ProjtileId = projectileId;
                    createProj.CharId = _id;
                    createProj.Damage = damage;
                    // The enum casts here and on playback convert between SkillType and
                    // PB.RSkillType by numeric value.
                    createProj.SkillType = (PB.RSkillType)type;

                    _replayManager.Add_FrameRecord(_battle.BattleFrame, PB.RType.CharCreateProj, createProj);
                }
                //REPLAY
                else if (playbackMode)
                {
                    var records = _replayManager.Get_FrameRecords(_battle.BattleFrame, PB.RType.CharCreateProj);
                    // If no matching record exists for this frame, the newly generated id and the
                    // model's damage and type are kept.
                    var createProj = ReplayUtils.Get_CreateProjectile(_id, records);
                    if (createProj != null)
                    {
                        _replayManager.Remove_FrameRecord(_battle.BattleFrame, createProj);

                        projectileId = createProj.ProjtileId;
                        damage = createProj.Damage;
                        type = (SkillType)createProj.SkillType;
                    }
                }
            }

            if (attackBeginEffectRef != null)
            {
                var attackBeginEffect = GameObject.Instantiate(attackBeginEffectRef);
                // Both the begin effect and the skill effect are placed at the target; only the
                // projectile starts at the launchpad.
                attackBeginEffect.transform.position = targetPosition;
            }

            var goProjectileObj = Instantiate(projectilePrefab);
            var projectile = goProjectileObj.GetComponent<Projectile>();
            var movementGraph = goProjectileObj.GetComponent<MovementGraph>();

            // A prefab named Arrow with projectile id 12 gives the object the name "Arrow 12".
            var goName = projectilePrefab.name + " " + projectileId;
            goProjectileObj.layer = LayerMask.NameToLayer(ObjectLayers.Projectile);
            goProjectileObj.name = goName;
            goProjectileObj.transform.position = launchpad;

            projectile.Id = projectileId;
            projectile.Team = _team;
            projectile.DamageValue = damage;
            projectile.SkillType = type;
            projectile.SkillRange = range;
            projectile.TargetPosition = targetPosition;
            projectile.PreferredTarget = preferredTarget;
            projectile.TargetId = 0;
            projectile.Owner = _charId;
            projectile.OwnerId = _id;
            projectile.Accuracy = accuracy;

            // A projectile without a MovementGraph is still created, but it gets no path from
            // launchpad to target here.
            if (movementGraph != null)
            {
                movementGraph.StartPoint = launchpad;
                movementGraph.EndPoint = targetPosition;
                movementGraph.Active = true;
            }

            if (skillEffectPrefab != null)
            {
                var skillEffect = GameObject.Instantiate(skillEffectPrefab);
                skillEffect.transform.position = targetPosition;
            }

            // Listeners receive the fully configured projectile before the skill-used event fires.
            _onProjectileCreated.Invoke(projectile);
        }

        // Runs whether or not a projectile was created.
        _onSkillUsed.Invoke(_team);

        _attacking = false;
    }


    public class OnAdvisorSkillUsed : UnityEvent<Team> { }
}
