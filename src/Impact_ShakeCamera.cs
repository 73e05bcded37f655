/*
 * Shakes the main camera by playing a weak or strong DOTween animation on it, either from Start
 * when autoStart is set or whenever Activate is called.
 */
using UnityEngine;

public class Impact_ShakeCamera : MonoBehaviour {
	enum ShakeIntensity { Strong, Weak }
	[SerializeField] ShakeIntensity intensity;
	[SerializeField] bool autoStart;

	void Start () {
		if(autoStart) {
			Activate();
		}
	}

	public void Activate() {
		GameUtils.PlayDOTween(Camera.main.gameObject, intensity == ShakeIntensity.Weak ? "ShakeCameraWeak" : "ShakeCameraStrong");
	}
}
