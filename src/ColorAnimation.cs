/*
 * Tweens a SpriteRenderer's color from the color it had when DoStart ran toward `_toColor` over
 * `_duration` seconds. The blend weight comes from `_curve`. Update advances the clock each frame
 * while running, and when the clock is done it can restore the starting color through DoReset.
 * Awake caches the renderer, so it must run before DoStart.
 */
using UnityEngine;

public class ColorAnimation : MonoBehaviour
{
    public bool _autoRun = false;
    /// <summary>
    /// The default curve stays at 0, so the color does not change until another curve is set.
    /// </summary>
    public AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 1f, 0f);
    public Color _toColor = Color.white;
    public bool _resetOnFinish = true;
    public float _duration = 1f;

    private SpriteRenderer _spriteRenderer;
    private Color _fromColor = Color.white;
    private bool _running = false;
    private float _tick = 0f;
    private float _percent = 0f;

    public float Duration { set { _duration = value; } }
    public AnimationCurve Curve { set { _curve = value; } }
    public Color ToColor { set { _toColor = value; } }
    public bool IsRunning { get { return _running; } }

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        if (_autoRun)
        {
            DoStart();
        }
    }

    void Update()
    {
        // Set animation
        if (_running)
        {
            _tick += Time.deltaTime;
            _percent = _tick / _duration;

            // The ratio is clamped to 0..1, so a late frame ends the tween exactly at the final
            // color.
            if (_percent < 0f)
            {
                _percent = 0f;
            }

            if (_percent > 1f)
            {
                _percent = 1f;
            }

            Proc(_percent);

            // Exact equality holds because the clamp above assigns exactly 1f.
            if (_percent == 1f)
            {
                _running = false;
                _tick = 0f;

                if (_resetOnFinish)
                {
                    DoReset();
                }
            }
        }
    }

    public void DoStart()
    {
        // The start color is read at the moment of starting, so DoReset returns to whatever color
        // the sprite had then.
        _fromColor = _spriteRenderer.color;
        _tick = 0f;
        _running = true;
    }

    public void DoReset()
    {
        _spriteRenderer.color = _fromColor;
        _running = false;
    }

    private void Proc(float percent)
    {
        Keyframe[] keys = _curve.keys;
        float begin = keys[0].time;
        float finish = keys[keys.Length - 1].time;
        // Maps the progress onto the curve's own time span, so curves outside 0..1 still play in
        // full. Example: keys at 2 and 4 with percent 0.5 evaluate at time 3.
        float time = begin + (finish - begin) * percent;
        float value = _curve.Evaluate(time);
        // A value of 0 gives the start color and 1 gives `_toColor`. Values outside that range
        // push past either end.
        Color color = _fromColor * (1f - value) + _toColor * value;

        _spriteRenderer.color = color;
    }
}
