/*
 * Lets other code register callbacks that run when an effect reports its end; each call of
 * OnFx_Finished runs every listener added so far.
 */
using UnityEngine;
using UnityEngine.Events;

public class FxAnim : MonoBehaviour
{
    private OnFxFinished _onFxFinished = new OnFxFinished();

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetFxFinishedListener(UnityAction listener)
    {
        _onFxFinished.AddListener(listener);
    }

    /// <summary>
    /// Listeners are never removed, so each one runs on every call.
    /// </summary>
    public void OnFx_Finished()
    {
        _onFxFinished.Invoke();
    }

    public class OnFxFinished : UnityEvent
    {
    }
}
