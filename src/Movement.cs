/*
 * Moves a unit in a straight line to a point at its speed on battle time, kept inside the battle
 * field. When the point is reached, or the unit gets to the field's edge, the move stops and the
 * finish listeners get the kind of move; at the edge the character is told it met the end line.
 */
using UnityEngine;
using UnityEngine.Events;

public class Movement : MonoBehaviour
{
    public enum MoveType
    {
        Forward,
        Back
    }

    /// <summary>
    /// How near the field's edge counts as at it.
    /// </summary>
    const float END_LINE_TOLERANCE = 0.01f;

    [SerializeField]
    private float _speed = 2f;

    private BattleTimeManager _timeManager;
    private Character _character;
    private Vector3 _target;
    private MoveType _moveType;
    private bool _moving;

    private Events.OnMoveFinished _onMoveFinished = new Events.OnMoveFinished();

    void Awake()
    {
        _timeManager = BattleTimeManager.Instance;
        _character = GetComponent<Character>();
        _target = transform.position;
    }

    void Update()
    {
        if (!_moving)
        {
            return;
        }

        Vector3 position = transform.position;
        Vector3 target = _target;
        target.z = position.z;

        float step = _speed * _timeManager.DeltaTime;
        Vector3 delta = target - position;
        float distance = delta.magnitude;
        Vector3 next = distance <= step ? target : position + delta * (step / distance);

        bool metEndLine = false;
        if (next.x <= BattleConfigs.BattleLeft + END_LINE_TOLERANCE || next.x >= BattleConfigs.BattleRight - END_LINE_TOLERANCE)
        {
            next.x = Mathf.Clamp(next.x, BattleConfigs.BattleLeft, BattleConfigs.BattleRight);
            metEndLine = true;
        }

        transform.position = next;

        if (metEndLine || (next - target).sqrMagnitude < 0.0001f)
        {
            _moving = false;
            _onMoveFinished.Invoke(_moveType);

            if (metEndLine && _character != null)
            {
                _character.MeetEndLine();
            }
        }
    }

    public Vector3 Target
    {
        get { return _target; }
    }

    public bool IsMoving
    {
        get { return _moving; }
    }

    public float Speed
    {
        get { return _speed; }
        set { _speed = value; }
    }

    public void SetOnMoveFinishListener(UnityAction<MoveType> listener)
    {
        _onMoveFinished.AddListener(listener);
    }

    public void MoveTo(Vector3 target, MoveType moveType)
    {
        _target = target;
        _moveType = moveType;
        _moving = true;
    }

    /// <summary>
    /// Changes the point of a move under way without restarting it.
    /// </summary>
    public void UpdateTarget(Vector3 target)
    {
        _target = target;
    }

    public void Stop()
    {
        _moving = false;
    }
}
