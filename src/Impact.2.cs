/*
 * Links an impact effect to its Character target and destroys the whole object when the child
 * ImpactGraphic reports that its animation has finished. The subscription is skipped when no child
 * graphic exists.
 */
using UnityEngine;
using UnityEngine.Events;

public class Impact : MonoBehaviour {
  private ImpactGraphic     _graphic;
  private Character         _target;

  private void Awake() {
    _graphic = GetComponentInChildren<ImpactGraphic>();

    if (_graphic != null) {
      _graphic.SetOnAnimFinished(OnFinished);
    }
  }

  // Use this for initialization
  private void Start () {
		
	}
	
	// Update is called once per frame
	private void Update () {
		
	}

  private void OnFinished() {
    Destroy(this.gameObject);
  }

  /// <summary>
  /// Target is only stored here; ImpactColor reads it in its own Start.
  /// </summary>
  public Character Target {
    get {
      return _target;
    }
    set {
      _target = value;
    }
  }
}
