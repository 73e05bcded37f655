using UnityEngine;
using UnityEngine.Events;

public class ImpactGraphic : MonoBehaviour {
  public class OnAnimFinished : UnityEvent { }
  private OnAnimFinished    _onAnimFinished = new OnAnimFinished();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

  public void SetOnAnimFinished(UnityAction listener) {
    _onAnimFinished.AddListener(listener);
  }

  // Callback from Animator
  public void OnAnim_Finished() {
    _onAnimFinished.Invoke();
  }
}
