/*
 * The UI form of BouncingSprite: a click makes it overshoot to maxScale and ease back to 1, at one
 * unit of scale per second, and passes it to clickCallBack.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class BouncingUI : MonoBehaviour, IPointerClickHandler
{
    public Action<BouncingUI> clickCallBack;
    public float maxScale = 1.04f;

    private float _curScale = 1.0f;
    private bool _bouncedOut = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        _bouncedOut = true;
        if (clickCallBack != null)
        {
            clickCallBack(this);
        }
    }

    private void Update()
    {
        if (_bouncedOut)
        {
            _curScale += Time.deltaTime;
            if (_curScale >= maxScale)
            {
                _bouncedOut = false;
            }
        }
        else
        {
            _curScale = Mathf.Max(1.0f, _curScale - Time.deltaTime);
        }
        transform.localScale = new Vector3(_curScale, _curScale, _curScale);
    }
}
