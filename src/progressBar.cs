/*
 * Draws a sprite bar whose foreground width is the percent of the background width less padding,
 * anchored at the left or, with _invert, the right side. A trail sprite keeps the widest recent
 * width and shrinks toward the foreground once _trailLifeTime passes without a new value. A
 * changed Percent brightens the sprites for _showTime seconds, then they dim and the trail hides.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{

    [SerializeField] private SpriteRenderer _background;
    [SerializeField] private SpriteRenderer _foreground;
    [SerializeField] private SpriteRenderer _trail;

    [Range(0, 1)] public float _percent = 0;
    [Range(0, 2)] public float _showTime = 1;
    [Range(0, 3)] public float _trailLifeTime = 0.5f;
    [Range(0, 3)] public float _trailSpeed = 1.5f;

    public float padding = 0.1f;

    public bool _invert = false;

    private Color _bgColor;
    private Color _fgColor;
    private Color _trColor;

    private Vector2 _bgSize;
    private Vector2 _fgSize;
    private Vector3 _fgPos;

    private float _showCountdown;
    private float _trailCountDown;
    private bool _trailing;

    private void OnValidate()
    {
        _bgSize = _background.size;
        _fgSize = _foreground.size;
        _fgPos = _foreground.transform.localPosition;

        _fgColor = _foreground.color;
        _bgColor = _background.color;
        _trColor = _trail.color;

        _foreground.flipX = _invert;
        _trail.flipX = _invert;
        SetPercent(_percent);
    }

    private void Awake()
    {
        _bgSize = _background.size;
        _fgSize = _foreground.size;
        _fgPos = _foreground.transform.localPosition;

        _fgColor = _foreground.color;
        _bgColor = _background.color;
        _trColor = _trail.color;
        SetPercent(_percent);

        // ToggleShow always reactivates the sprites, so they are switched off after it and stay
        // off until Percent changes.
        ToggleShow(false);
        _background.gameObject.SetActive(false);
        _foreground.gameObject.SetActive(false);
        _trail.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (_showCountdown > 0)
        {
            _showCountdown -= Time.deltaTime;
            // If the countdown lands exactly on 0 the bar stays bright, since the next frame skips
            // this block.
            if (_showCountdown >= 0)
            {
                ToggleShow(true);
            }
            else
            {
                ToggleShow(false);
            }
        }

        if (_trailCountDown > 0)
        {
            _trailCountDown -= Time.deltaTime;
        }
        else if (!_trailing)
        {
            _trailing = true;

        }
        else if (_trail.size.x > _fgSize.x)
        {
            var size = _trail.size;
            size.x -= Time.deltaTime * _trailSpeed;
            _trail.size = size;
        }
    }

    public float Percent
    {
        get
        {
            return _percent;
        }
        set
        {
            var old = _percent;
            _percent = value;
            SetPercent(_percent);

            // SetPercent restarts the trail delay on every assignment, but the bright display
            // restarts only when the value changes.
            if (old != _percent)
            {
                _showCountdown = _showTime;
                ToggleShow(true);
            }
        }
    }

    private void SetPercent(float percent)
    {
        float footer = 0;

        if (_invert)
        {
            // Half the usable width from the center. With a background 2 wide and padding 0.1, the
            // foreground sits at x = 0.95 inverted and -0.95 otherwise, and at 50% it is 0.95
            // wide.
            footer = (_bgSize.x - padding) / 2f;
        }
        else
        {
            footer = -(_bgSize.x - padding) / 2f;
        }

       
        _fgSize.x = (_bgSize.x - padding) * percent;
        _fgPos.x = footer;

        _foreground.size = _fgSize;
        _foreground.transform.localPosition = _fgPos;

        _trail.transform.localPosition = _fgPos;
        // Here the trail only grows, so after a drop it still shows the old width.
        if (_trail.size.x < _fgSize.x)
        {
            var trSize = _trail.size;
            trSize.x = _fgSize.x;
            _trail.size = trSize;
        }
        _trailCountDown = _trailLifeTime;
    }

    private void ToggleShow(bool show)
    {
        _background.gameObject.SetActive(true);
        _foreground.gameObject.SetActive(true);
        _trail.gameObject.SetActive(true);

        if (show)
        {
            _bgColor.a = 0.9f;
            _fgColor.a = 1f;
            _trColor.a = 1f;
        }
        else
        {
            // In the dim state the background and foreground are half-faded and the trail is fully
            // transparent.
            _bgColor.a = 0.4f;
            _fgColor.a = 0.7f;
            _trColor.a = 0f;
        }

        _background.color = _bgColor;
        _foreground.color = _fgColor;
        _trail.color = _trColor;
    }
}
