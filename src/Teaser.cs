/*
 * Instantiates the "Teaser" prefab from Resources and forwards a finish listener to its
 * Teaser_FinishAnimLoading, whose Start fires it. A listener added after that Start never runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Teaser : MonoBehaviour {
    [SerializeField] private Teaser_FinishAnimLoading _finishAnim;

    public static Teaser Load() {
        var obj = Resources.Load<GameObject>("Teaser");
        var go = GameObject.Instantiate(obj);
        var ret = go.GetComponent<Teaser>();
        return ret;
    }

    private void Awake() {
    }

    public void SetLoadLoadingFinishListener(UnityAction listener) {
        _finishAnim.SetListener(listener);
    }

    private void Update() {
    }
}
