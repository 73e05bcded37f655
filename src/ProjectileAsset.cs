using BRIVETO.Sound;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using Sirenix.OdinInspector;
#if UNITY_EDITOR
using Sirenix.OdinInspector.Editor;
#endif
using Sirenix.Serialization;

public class ProjectileAsset : SerializedScriptableObject
{
    [TabGroup("Tab", "Target")]
    [SerializeField]
    private bool _targetLock = false;

    [TabGroup("Tab", "Target")]
    [SerializeField]
    private uint _targetAmount = 1;
    public uint TargetAmount
    {
        get { return _targetAmount; }
        set { _targetAmount = value; }
    }

    [TabGroup("Tab", "Target")]
    [SerializeField]
    private bool _targetDistinct = true;

    [TabGroup("Tab", "Target")]
    [SerializeField]
    private bool _targetFollowing = false;

    [TabGroup("Tab", "Target")]
    [SerializeField]
    private bool _collideMultitimes = false;



    [TabGroup("Tab", "Range")]
    [SerializeField]
    private float _explodeDelay = 0f;

    [InfoBox("Explode AOE   =0: Single, >0: Multiple")]
    [TabGroup("Tab", "Range")]
    [SerializeField]
    private float _explodeAOE = 0f;

    [MinValue(1)]
    [TabGroup("Tab", "Range")]
    [SerializeField]
    private uint _explodeTimes = 1;

    [ShowIf("ShowExItv")]
    [TabGroup("Tab", "Range")]
    [SerializeField]
    private float _explodeInterval = 0.1f;

    [TabGroup("Tab", "Range")]
    [SerializeField]
    private float _impactDelay = 0f;



    [TabGroup("Tab", "Asset")]
    [SerializeField]
    private GameObject _impactRef = null;

    [TabGroup("Tab", "Asset")]
    [SerializeField]
    private GameObject _impactEffectRef = null;

    [TabGroup("Tab", "Asset")]
    [SerializeField]
    private GameObject _shadowRef = null;

    [TabGroup("Tab", "Asset")]
    [SerializeField]
    private AudioAsset _createSFX = null;

    [TabGroup("Tab", "Asset")]
    [SerializeField]
    private AudioAsset _destroySFX = null;


    [BoxGroup("Tab/Extra/Affect", false)]
    [SerializeField]
    private bool _useAffect = false;

    [ShowIf("_useAffect", true)]
    [BoxGroup("Tab/Extra/Affect", false)]
    [SerializeField]
    private GameObject _affectRef = null;

    [TabGroup("Tab", "Extra")]
    [SerializeField]
    private FinishedAction _finishAction = FinishedAction.NoAction;

    [TabGroup("Tab", "Extra")]
    [SerializeField]
    private float _delayDestroy = 0f;

    [TabGroup("Tab", "Extra")]
    [SerializeField]
    private bool _stuckOnAttacker = false;


    [BoxGroup("Damage Overtime", false)]
    [SerializeField]
    private bool _useDamageOT = false;
    public bool UseDamageOT
    {
        get { return _useDamageOT; }
    }

    [ShowIf("_useDamageOT", true)]
    [HideLabel]
    [BoxGroup("Damage Overtime")]
    [SerializeField]
    private DamageOvertime _damageOvertime;
    public DamageOvertime DamageOvertime
    {
        get { return _damageOvertime; }
    }

    [BoxGroup("Buffstat", false)]
    [SerializeField]
    private bool _useBuffstat = false;
    public bool UseBuffstat
    {
        get { return _useBuffstat; }
    }

    [ShowIf("_useBuffstat", true)]
    [HideLabel]
    [BoxGroup("Buffstat")]
    [SerializeField]
    private Buffstat_Value _buffstat = new Buffstat_Value();
    public Buffstat_Value Buffstat
    {
        get { return _buffstat; }
    }


    public FinishedAction FinishAction
    {
        get { return _finishAction; }
    }

    public float DelayDestroy
    {
        get { return _delayDestroy; }
    }
    public bool StuckOnAttacker
    {
        get { return _stuckOnAttacker; }
    }
    public bool TargetLock
    {
        get { return _targetLock; }
    }

    public bool TargetDistinct
    {
        get { return _targetDistinct; }
    }
    public bool TargetFollowing
    {
        get { return _targetFollowing; }
    }

    public bool CollideMultiple
    {
        get { return _collideMultitimes; }
    }

    public float ExplodeDelay
    {
        get { return _explodeDelay; }
    }
    public float ExplodeAOE
    {
        get { return _explodeAOE; }
    }
    public float ExplodeTimes
    {
        get { return _explodeTimes; }
    }
    public float ExplodeInterval
    {
        get { return _explodeInterval; }
    }

    public float ImpactDelay
    {
        get { return _impactDelay; }
    }
    public bool UseAffect
    {
        get { return _useAffect; }
    }

    public GameObject AffectRef
    {
        get { return _affectRef; }
    }
    public GameObject ImpactRef
    {
        get { return _impactRef; }
    }
    public GameObject ImpactEffectRef
    {
        get { return _impactEffectRef; }
    }

    public GameObject ShadowRef
    {
        get { return _shadowRef; }
    }
    public AudioAsset CreateSFX
    {
        get { return _createSFX; }
    }
    public AudioAsset DestroySFX
    {
        get { return _destroySFX; }
    }
}
