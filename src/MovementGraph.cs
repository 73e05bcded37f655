/*
 * Moves an object from a start point to an end point over a lifetime, adding a vertical offset
 * from an AnimationCurve scaled by the horizontal distance so the path can arc. The lifetime comes
 * from a fixed time with random tolerance in Awake, or from distance over velocity in Start, which
 * can also clamp the end to a fixed range; both need StartPoint and EndPoint set before Start
 * runs. Once Active is set, Update advances the tick by battle time, places and turns the object,
 * and raises _onMovementFinished on the frame after the tick reaches the lifetime.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class MovementGraph : MonoBehaviour {
  [BoxGroup("Velocity", false)]
  [SerializeField]
  private  bool         _useVelocity = false;

  [BoxGroup("Velocity")]
  [ShowIf("_useVelocity", true)]
  [SerializeField]
  private  float        _velocity = 1; // m/s
  [BoxGroup("Velocity")]
  [HideIf("_useVelocity", true)]
  [SerializeField]
  private float         _time = 1; // seconds

  [BoxGroup("Velocity")]
  [HideIf("_useVelocity", true)]
  [SerializeField]
  private float         _tolerances = 0; // seconds

  [BoxGroup("Use FixRange", false)]
  [SerializeField]
  private bool          _useFixRange = false;
  [BoxGroup("Use FixRange", false)]
  [ShowIf("_useFixRange", true)]
  [SerializeField]
  private  float        _range = 1;

  private BattleTimeManager   _battleTime;

  [SerializeField]
  private AnimationCurve      _curve = AnimationCurve.Linear(0, 0, 1, 0);
  [SerializeField]
  private bool                _rotatedByGraph = true;

  private float                _lifeTime = 0;
  private bool                _active = false;
  private float               _tick = 0;
  private Vector3             _startPosition;
  private Vector3             _endPosition;
  private Vector3             _relPosition; // Position from original

  private Quaternion          _rotation;


  [System.Serializable]
  public class OnMovementFinished : UnityEvent { }
  [SerializeField]
  private OnMovementFinished  _onMovementFinished = new OnMovementFinished();

  private void Awake() {

    float tolerances = 0;
    // With _time 1 and _tolerances 0.2, the lifetime lands anywhere from 0.8 to 1.2 seconds.
    if (_time > 0) { // Use Time
      if(_tolerances > 0) { // Add tolerances
        tolerances = Random.Range(-_tolerances, _tolerances);
      }
    } else {
      // A non-positive _time is replaced by a tiny one so the lifetime stays above zero for the
      // division in EvaluatePosition.
      _time = 0.001f; // Stop _update = default
    }

    _lifeTime = _time + tolerances;
  }

  // Use this for initialization
  private void Start () {
    _battleTime = BattleTimeManager.Instance;

    if (_useFixRange) {
      // Keeps the direction but sets the distance to _range; identical points give a zero
      // direction, so the end then collapses onto the start.
      Vector3 moveDir = (_endPosition - _startPosition);
      _endPosition =  _startPosition + (moveDir.normalized*_range);
    }

    if (_useVelocity) {
      Vector3 offset = _endPosition - _startPosition;
      float length = offset.magnitude; // meter
      // A zero velocity is replaced with 1 so the division below stays finite.
      if (_velocity == 0) {
        _velocity = 1;
      }

      float time = length / _velocity; // seconds

      _lifeTime = time;
      // For example, 3 m at 6 m/s gives 0.5 s; a lifetime shorter than one frame is raised just
      // past Time.deltaTime.
      if (_lifeTime < Time.deltaTime) { // For stop _update (Prevent divide by zero)
        _lifeTime = Time.deltaTime + 0.001f;
      }
    }
  }

  // Update is called once per frame
  private void Update () {
    if (_active) {
      if (_tick < _lifeTime) {
        _tick += _battleTime.DeltaTime;
        // Clamping makes the final step land exactly on the lifetime, where the position is the
        // end point when the curve ends at zero; finishing is reported on the following frame.
        _tick = _tick > _lifeTime ? _lifeTime : _tick;// Prevent time overflow
        this.Evaluate(_tick);

        UpdatePosition();
        if (_rotatedByGraph) {
          UpdateRotation();
        }
      } else {
        _onMovementFinished.Invoke();
        _active = false;
      }
    }
  }

  /// <summary>
  /// Tick and LifeTime let MovementGraphShadow follow this movement's progress.
  /// </summary>
  public float Tick {
    get {
      return _tick;
    }
  }
  /// <summary>
  /// Setting LifeTime after Start replaces the value Awake or Start computed.
  /// </summary>
  public float LifeTime {
    get {
      return _lifeTime;
    }
    set {
      _lifeTime = value;
    }
  }
  public Vector3 StartPoint {
    get {
      return _startPosition;
    }
    set {
      _startPosition = value;
    }
  }
  public Vector3 EndPoint {
    get {
      return _endPosition;
    }
    set {
      _endPosition = value;
    }
  }
  public bool Active {
    set {
      _active = value;
    }
  }

  public void Evaluate(float t) {
    float currTime = t;
    // Sampling one battle-time step ahead gives the direction of travel used for the rotation.
    float nextTime = t + _battleTime.DeltaTime;

    Vector3 currPos = this.EvaluatePosition(currTime, this._lifeTime);
    Vector3 nextPos = this.EvaluatePosition(nextTime, this._lifeTime);

    Vector3 moveDir = nextPos - currPos;
    Vector3 orientDir = Vector3.zero;
    {
      // X-Y plane
      moveDir.z = 0;
      orientDir = moveDir;
      orientDir.y = 0;
    }

    _relPosition = currPos;
    // The rotation turns the horizontal direction onto the actual travel direction, so it tilts
    // only about z; moving along (1,1) gives 45 degrees.
    _rotation = Quaternion.FromToRotation(orientDir, moveDir);
  }
  public Vector3 EvaluatePosition(float t , float length) {
    // Normalised time runs 0 to 1: t 0.5 with length 2 gives 0.25. X moves linearly, and y is the
    // linear rise plus the curve value times the horizontal distance, so a curve peak of 0.5 over
    // a 4 m run lifts the path 2 m.
    float normalizeTime = t / length;

    float value = _curve.Evaluate(normalizeTime);

    // The absolute distance keeps the curve bulging the same way whether the object moves left or
    // right.
    float fixOffsetX = Mathf.Abs(_endPosition.x - _startPosition.x);
    float offsetX = _endPosition.x - _startPosition.x; // Original
    float posX = offsetX * normalizeTime;
    float posY = (fixOffsetX * value) + ((_endPosition - _startPosition) * normalizeTime).y;

    Vector3 newPos = new Vector3(posX, posY, 0);
    return newPos;
  }
  public void UpdatePosition() {
    // The offset is relative to _startPosition, which turns it into a world position; its z is
    // always zero, so the object keeps the start point's z.
    this.transform.position =  _startPosition + _relPosition;
  }
  public void UpdateRotation() {
    this.transform.rotation = _rotation;
  }

  public void UpdateEndPoint(Vector3 endPoint) {
    // With a fixed range the end was already settled in Start, so later target updates are
    // ignored.
    if (!_useFixRange) {
      _endPosition = endPoint;
    }
  }
}
