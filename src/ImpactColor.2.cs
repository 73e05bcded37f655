/*
 * Copies a color animation asset's duration, curve and color onto the impact target's
 * ColorAnimation and starts it, resetting it first if it is already running. This happens in
 * Start, so Target must be assigned before then or nothing is played.
 */
using UnityEngine;

[System.Serializable]
public class ImpactColor : MonoBehaviour{
  [SerializeField]
  private ColorAnimationAsset   _targetColor;

  private Impact _impact;

  // Use this for initialization
  private void Awake () {
    _impact = GetComponent<Impact>();
  }

  private void Start() {
    if (_targetColor != null && _impact.Target != null) {
      ColorAnimation colorAnimation = _impact.Target.ColorAnimation;
      if(colorAnimation != null)
      {
        colorAnimation.Duration = _targetColor._duration;
        colorAnimation._curve = _targetColor._curve;
        colorAnimation._toColor = _targetColor._color;

        if(colorAnimation.IsRunning) {
          colorAnimation.DoReset();
        }
        colorAnimation.DoStart();
      }
    }
  }
}
