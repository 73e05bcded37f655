/*
 * Represents one hit effect on a target. Awake hooks the child graphic's finished event so that it
 * destroys the whole effect object, and Start turns the graphic to face the target. Target must be
 * set before Start, or no facing is applied.
 */
using UnityEngine;

public class Impact : MonoBehaviour {
	ImpactGraphic _graphic;
	Character _target;

	void Awake() {
		_graphic = GetComponentInChildren<ImpactGraphic>();
		if(_graphic != null) {
			_graphic.SetOnAnimFinished(OnFinished);
		}
	}

	void Start () {
		if(_target != null && _graphic != null) {
			// A right-facing target gets the graphic turned 180 degrees around the vertical axis;
			// any other direction resets it to no rotation.
			if(_target.Direction == FaceDirection.Right) {
				_graphic.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
			} else {
				_graphic.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
			}
		}
	}
		
	void Update () {
	
	}

	void OnFinished() {
		GameObject.Destroy(gameObject);
	}

	public Character Target {
		get { return _target; }
		set { _target = value; }
	}
}
