using UnityEngine;

public class MovementStuck : MonoBehaviour {
  private Transform     _target = null;
  private Vector3       _offset = Vector3.zero;

	
  // Use this for initialization
  private void Start () {
		
	}
	
	// Update is called once per frame
	private void Update () {
    if (_target != null) {
     transform.position = _target.position + _offset;
    }
  }

  /// <summary>
  /// Keeps the offset to the target at the time of the call. The target must not be null here.
  /// </summary>
  public void SetTarget(Transform target) {
    _target = target;
    _offset = this.transform.position - _target.position;
  }
}
