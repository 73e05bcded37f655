/*
 * Shows a health bar that shrinks its foreground sprite as Percent falls, appears whenever Percent
 * changes, and hides itself once _timeToHide seconds pass with no further change. The foreground's
 * transform is cached in Awake and OnValidate, and Refresh scales it on x and shifts it so the bar
 * shrinks toward one side.
 */
using UnityEngine;

public class HPBar: MonoBehaviour {
  public SpriteRenderer _foreground;

  private Transform _fgTran;

  [Range(0, 1)]
  public float _percent = 0.75f;

  public float _timeToHide = 0.5f; // second
  private float _showTime;

  private void OnValidate() 
  {
    if (_foreground != null) {
      _fgTran = _foreground.GetComponent<Transform>();
    }

    Refresh();
  }

  private void Awake() 
  {
    if (_foreground != null) {
      _fgTran = _foreground.GetComponent<Transform>();
    }
  }
 
  private void Start() 
  {
    gameObject.SetActive(false);
  }

  private void Update() 
  {
    if (_showTime > 0) {
      _showTime -= Time.deltaTime;
      if (_showTime <= 0) {
        gameObject.SetActive(false);
      }
    }
  }

  public float Percent {
    get {
      return _percent;
    }
    set {
      // Setting the same value does nothing, so only a real change reveals the bar and restarts
      // the hide countdown.
      if (_percent != value) {
        _percent = value;
        _showTime = _timeToHide;
        gameObject.SetActive(true);
        Refresh();
      }
    }
  }

  private void Refresh() {
    if (_foreground != null && _fgTran != null) {
      Vector2 fgSize = _foreground.size;
      Vector3 scale = _fgTran.localScale;
      Vector3 pos = _fgTran.localPosition;

      scale.x = _percent;
      // For a centred sprite, shifting left by half the lost width keeps the left edge fixed: with
      // width 2 and percent 0.75, x becomes -2 * 0.25 * 0.5 = -0.25.
      pos.x = -1 * fgSize.x * (1 - scale.x) * 0.5f;

      _fgTran.localScale = scale;
      _fgTran.localPosition = pos;
    }
  }

}
