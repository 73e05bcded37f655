/*
 * A health bar that appears whenever its percent changes and hides itself again after _timeToHide
 * seconds, while Refresh shrinks the foreground sprite toward its left edge.
 */
using UnityEngine;

public class HPBar : MonoBehaviour {
	[Range(0.0f, 1)] public float _percent = 0.75f;
	public SpriteRenderer _foreground;
	public float _timeToHide = 0.5f;

	Transform _fgTran;
	float _showTime = 0.0f;
	/// <summary>
	/// Runs in the editor, so an inspector change to the percent is previewed right away.
	/// </summary>
	void OnValidate() {
		if(_foreground != null) {
			_fgTran = _foreground.GetComponent<Transform>();
		}
		Refresh();
	}

	void Awake() {
		if(_foreground != null) {
			_fgTran = _foreground.GetComponent<Transform>();
		}
	}
	
	// Use this for initialization
	void Start () {
		// The bar starts hidden and is only shown by a change made through Percent.
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(_showTime > 0) {
			_showTime -= Time.deltaTime;
			if(_showTime <= 0)
				gameObject.SetActive(false);
		}
	}

	public float Percent {
		get { return _percent; }
		set {
			// Setting the same value does nothing, so it neither reshows the bar nor restarts the
			// hide timer.
			if(_percent != value) {
				_percent = value;
				_showTime = _timeToHide;
				gameObject.SetActive(true);
				
				Refresh();
			}
		}
	}
	
	void Refresh() {
		if(_foreground != null && _fgTran != null) {
			Vector2 size = _foreground.size;
			Vector3 scale = _fgTran.localScale;
			Vector3 localPosition = _fgTran.localPosition;
			scale.x = _percent;
			// Shifting left by half the lost width keeps the left edge in place for a centred
			// sprite: width 2 at 0.75 gives x of -0.25, so the 1.5-wide bar still starts at -1.
			localPosition.x = -size.x * (1 - scale.x) * 0.5f;
			_fgTran.localScale = scale;
			_fgTran.localPosition = localPosition;
		}
	}
}
