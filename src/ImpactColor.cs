/*
 * Tints the hit target when the effect starts by copying the duration, curve and colour from the
 * asset into the target's ColorAnimation. It reads the Impact on the same object, so that Impact's
 * Target must be set before Start.
 */
using UnityEngine;

[System.Serializable]
public class ImpactColor : MonoBehaviour {
	[SerializeField] ColorAnimationAsset _targetColor;

	Impact _impact;
	void Awake() {
		_impact = GetComponent<Impact>();
	}

	void Start () {
		if(_targetColor != null && _impact.Target != null) {
			ColorAnimation colorAnimCharacter = _impact.Target.ColorAnimation;
			if(colorAnimCharacter != null) {
				colorAnimCharacter.Duration = _targetColor._duration;
				colorAnimCharacter._curve = _targetColor._curve;
				colorAnimCharacter._toColor = _targetColor._color;
				// A running animation is reset first, and then started again with the new
				// settings.
				if(colorAnimCharacter.IsRunning)
					colorAnimCharacter.DoReset();
				colorAnimCharacter.DoStart();
			}
		}
	}
}
