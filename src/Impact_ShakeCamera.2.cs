/*
 * Passes a shake id to GameUtils.PlayDOTween on the main camera's object, choosing the weak or
 * strong id from the intensity field, either automatically on Start or when Activate is called.
 */
using UnityEngine;

public class Impact_ShakeCamera : MonoBehaviour {
  private enum ShakeIntensity {
    Strong,
    Weak
  }

  [SerializeField]
  private ShakeIntensity    intensity;
  [SerializeField]
  private bool              autoStart;

  // Use this for initialization
  private void Start() {
      if (autoStart) {
          Activate();
      }
  }

  public void Activate() {
      GameUtils.PlayDOTween(Camera.main.gameObject,
        intensity == ShakeIntensity.Weak ? "ShakeCameraWeak" : "ShakeCameraStrong");
  }
}
