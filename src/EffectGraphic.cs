/*
 * Relays a finish signal to every registered listener; nothing here fires it, so OnFinished must
 * be called from outside.
 */
using UnityEngine;
using UnityEngine.Events;

public class EffectGraphic : MonoBehaviour
{
    private UnityEvent _onFinished = new UnityEvent();

    private void Awake()
    {
    }

    public void SetFinishListener(UnityAction listener)
    {
        _onFinished.AddListener(listener);
    }

    public void OnFinished()
    {
        _onFinished.Invoke();
    }
}
