/*
 * Keeps a timed status effect on one character. SetTarget places it at an anchor point on the
 * target, turns it to match the target's facing and parents it there. NotifyFinishTurn counts
 * distinct turns and destroys the effect once `_turn` of them have passed. Listeners added with
 * SetDestroyingListener get the AffectData just before the object is destroyed.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class Affect : MonoBehaviour
{
    private class OnDestroying : UnityEvent<AffectData> { }

    private Character _target;
    private int _tickTurn = 0;
    private OnDestroying _onDestroying = new OnDestroying();

    [SerializeField]
    private int _turn = 1;
    [SerializeField]
    private PositionAnchor _anchor = PositionAnchor.Top;
    [SerializeField]
    private AffectData _affectData = new AffectData();

    /// <summary>
    /// Starts at -1 so the first reported turn always counts, and repeated reports of the same turn
    /// number are ignored. Example: with `_turn` 2, calls with 3, 3, 4 give ticks 1, 1, 2, so the
    /// effect is destroyed on turn 4.
    /// </summary>
    private int _lastTurn = -1;

    public AffectData AffectData => _affectData;

    void Awake()
    {
        // Links the data back to this component before any Start or external setter runs.
        _affectData.SetAffect(this);
    }

    void Start()
    {
    }

    public void SetDestroyingListener(UnityAction<AffectData> listener)
    {
        _onDestroying.AddListener(listener);
    }

    public void SetOwnerId(int ownerId)
    {
        _affectData.OwnCharId = ownerId;
    }

    public void SetTarget(Character target)
    {
        _target = target;
        _affectData.TargetCharId = _target.Id;

        // Update transform
        FaceDirection targetDirection = target.Direction;
        Vector3 position = target.GetRelativePosition(_anchor);
        Quaternion rotation = Quaternion.identity;
        // The effect sits on the z = 0 plane whatever depth the anchor point has.
        position.z = 0f;

        if (targetDirection == FaceDirection.Right)
        {
            rotation = Quaternion.AngleAxis(0f, Vector3.up);
        }
        else
        {
            // A 180-degree turn about Y mirrors the effect for targets that do not face right.
            rotation = Quaternion.AngleAxis(180f, Vector3.up);
        }

        transform.position = position;
        transform.rotation = rotation;

        // Passing true keeps the world position and rotation set above after parenting.
        transform.SetParent(target.transform, true);
    }

    public void NotifyFinishTurn(int turn)
    {
        if (turn != _lastTurn)
        {
            _lastTurn = turn;

            ++_tickTurn;

            if (_tickTurn >= _turn)
            {
                DestroySelf();
            }
        }
    }

    public void OnOwnerDead(int charId)
    {
        // The id is not checked, so any call removes the effect.
        DestroySelf();
    }

    public void DestroySelf()
    {
        // Listeners run before Destroy, while the object and its data still exist.
        _onDestroying.Invoke(_affectData);
        Destroy(gameObject);
    }
}
