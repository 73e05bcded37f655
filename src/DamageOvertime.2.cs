/// <summary>
/// Serializable setup for repeated damage, timed in seconds or in turns depending on UseTurn. A
/// copy is made from a configured source and then given a Damage and a projectile name. Tick or
/// TickTurn reports when the next impact is due, and ResetTick restarts both counters.
/// </summary>
[System.Serializable]
public class DamageOvertime {
    public Damage Damage { get { return _damage; } }
    public string ProjectileName { get { return _projName; } }
    public bool UseTurn { get { return _useTurn; } }
    public int ImpactTimes { get { return _impactTimes; } set { _impactTimes = value; } }
    public UnityEngine.GameObject ImpactRef { get { return _impactRef; } set { _impactRef = value; } }
    public UnityEngine.GameObject EffectRef { get { return _effectRef; } set { _effectRef = value; } }
    public float ValuePercent { get { return _valuePercent; } }

    /// <summary>
    /// Only the inspector-set fields are copied; the damage, projectile name and counters start as
    /// null, empty and zero.
    /// </summary>
    public DamageOvertime(DamageOvertime source) {
        _impactRef = source._impactRef;
        _effectRef = source._effectRef;
        _useTurn = source._useTurn;
        _impactTimes = source._impactTimes;
        _interval = source._interval;
        _turnInterval = source._turnInterval;
        _valuePercent = source._valuePercent;
    }

    public void SetDamage(Damage damage) {
        _damage = damage;
    }

    public void SetProjName(string projName) {
        _projName = projName;
    }

    public void ResetTick() {
        _tick = 0f;
        _tickTurn = 0;
    }

    public bool Tick(float deltaTime) {
        _tick += deltaTime;
        // The elapsed time is not reduced on firing. With interval 1 and steps of 0.4, this
        // returns true at 1.2 and keeps returning true until ResetTick.
        return _tick > _interval;
    }

    public bool TickTurn() {
        _tickTurn++;
        // Unlike Tick, this counter restarts itself. With interval 2, successive calls return
        // false, true, false, true; an interval of 1 or less fires on every turn.
        if (_tickTurn >= _turnInterval) {
            _tickTurn = 0;
            return true;
        }
        return false;
    }

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _impactRef;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _effectRef;
    [UnityEngine.SerializeField]
    private bool _useTurn;
    private Damage _damage;
    private float _tick;
    private int _tickTurn;
    [UnityEngine.SerializeField]
    private int _impactTimes = 1;
    [Sirenix.OdinInspector.HideIf("_useTurn", true)]
    [UnityEngine.SerializeField]
    private float _interval = 1f;
    [Sirenix.OdinInspector.ShowIf("_useTurn", true)]
    [UnityEngine.SerializeField]
    private int _turnInterval = 1;
    [UnityEngine.SerializeField]
    private float _valuePercent = 1f;
    private string _projName = string.Empty;
}
