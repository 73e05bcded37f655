/*
 * Moves a spawned resource icon toward a point and destroys it when its time runs out, which fires
 * the finish callback with true. FlyToTarget picks a random drift angle and speed. Each frame,
 * Update then adds a homing step sized to arrive as the remaining time reaches zero, plus a drift
 * step that shrinks by decaySpeed. SPREAD_OUT first bursts outward for 0.4 seconds before homing;
 * FAST homes from the start.
 */
using UnityEngine;

public class FlyingResource : MonoBehaviour
{

    public enum FlyingResMode
    {
        FAST,
        SPREAD_OUT
    }

	protected Vector2 _targetPos;
	protected float _targetTime;

    System.Action<bool> _finishCallBack;
    bool _flying;

    protected float extraSpeed;
    protected float direction;

    [Range(0.1f,0.99f)]
    public float decaySpeed = 0.95f;
    [Range(0.1f, 2f)]
    public float accSpeed = 0.5f;
    [Range(0f, 10f)]
    public float startSpeed = 4f;
    [Range(0f, 10f)]
    public float randomSpeed = 4f;

    public FlyingResMode mode = FlyingResMode.SPREAD_OUT;

    private void Awake()
    {
        // Random starting spin between 0 and 360 degrees.
        transform.localEulerAngles = new Vector3(0, 0, Random.value *360f);
    }

    public void FlyToTarget(Vector2 targetPos, float time , System.Action<bool> finishCallBack)
    {
        _finishCallBack = finishCallBack;

        this._targetPos = targetPos;
        _targetTime = time;

        direction = Random.value * Mathf.PI * 2;

        // Speed lies between randomSpeed and randomSpeed + startSpeed, which is 4 to 8 units per
        // second with the defaults.
        float s = Random.value * startSpeed + randomSpeed;

        extraSpeed = s;
        _flying = true;

        if(mode == FlyingResMode.FAST)
        {
            extraSpeed = 0.8f * extraSpeed;
        }else
        {
            // Burst phase length; _targetTime only starts counting down once it ends, so the
            // flight lasts about 0.4 s plus time.
            timeCount = 0.4f;
            target1.x = s * Mathf.Cos(direction) + transform.position.x;
            target1.y = s * Mathf.Sin(direction) + transform.position.y;
        }
    }

    protected Vector3 ApplySpeed(float speed,float direction)
    {
        Vector3 stepV = Vector3.zero;
        // Converts a polar speed to a per-frame displacement: direction is in radians, and the
        // result is scaled by the frame time.
        stepV.x = speed * Mathf.Cos(direction) * Time.deltaTime;
        stepV.y = speed * Mathf.Sin(direction) * Time.deltaTime;
        stepV.z = 0f;
        return stepV;
    }


    private Vector2 target1;
    private float timeCount;

    private void Update()
    {
        if (!_flying) return;

        if (mode == FlyingResMode.FAST)
        {
            // Remaining distance over remaining time: 10 units with 0.5 s left gives 20 units per
            // second, cut to 10 by the starting accSpeed of 0.5.
            var moveSpeed = Vector2.Distance(_targetPos, transform.position) / _targetTime;

            var targetDir = Mathf.Atan2(_targetPos.y - transform.position.y, _targetPos.x - transform.position.x);

            transform.position += ApplySpeed(moveSpeed * accSpeed, targetDir);
            if (accSpeed < 1f)
            {
                // accSpeed climbs by 2 per second, so from 0.5 it reaches full homing speed in
                // about a quarter second.
                accSpeed += Time.deltaTime * 2f;
            }

            transform.position += ApplySpeed(extraSpeed, direction);

            // Applied once per frame, so the drift fades faster at higher frame rates.
            extraSpeed *= decaySpeed;

            _targetTime -= Time.deltaTime;
            if (_targetTime <= 0)
            {
                Destroy(this.gameObject);
            }
            return;
        }

        if (mode == FlyingResMode.SPREAD_OUT)
        {
            if (timeCount > 0)
            {
                // The first 0.2 s moves at full drift speed, the last 0.2 s at 30%.
                if (timeCount > 0.2f)
                {
                    transform.position += ApplySpeed(extraSpeed, direction);
                }else
                {
                    transform.position += ApplySpeed(extraSpeed * 0.3f, direction);
                }
                timeCount -= Time.deltaTime;

                if(timeCount <= 0)
                {
                    extraSpeed = 0.8f * extraSpeed;
                }
                return;
            }

            //FLY TO TARGET POS
            var moveSpeed = Vector2.Distance(_targetPos, transform.position) / _targetTime;

            var targetDir = Mathf.Atan2(_targetPos.y - transform.position.y, _targetPos.x - transform.position.x);

            transform.position += ApplySpeed(moveSpeed * accSpeed, targetDir);
            if (accSpeed < 1f)
            {
                // Unlike FAST, this growth is per frame, not per second.
                accSpeed += 0.05f;
            }

            transform.position += ApplySpeed(extraSpeed, direction);

            extraSpeed *= decaySpeed;

            _targetTime -= Time.deltaTime;
            if (_targetTime <= 0)
            {
                Destroy(this.gameObject);
            }
        }



     }

    private void OnDestroy()
    {
        if(_finishCallBack != null)
        {
            _finishCallBack(true);
        }
    }


}
