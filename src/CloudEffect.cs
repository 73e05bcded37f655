/*
 * The clouds of a scene change. Hide draws them over the screen and Show opens them again; each
 * takes _duration seconds of real time, so a paused game still changes scenes, and then tells its
 * listener. A new call cuts the one still running, whose listener is then not told.
 */
using System;
using System.Collections;
using UnityEngine;

public class CloudEffect : MonoBehaviour
{
    [SerializeField] private GameObject _clouds;
    [SerializeField] private float _duration = 0.5f;

    private Action _onShow;
    private Action _onHide;

    public void SetOnShowListener(Action listener)
    {
        _onShow = listener;
    }

    public void SetOnHideListener(Action listener)
    {
        _onHide = listener;
    }

    public void Show()
    {
        StopAllCoroutines();
        StartCoroutine(Move(false, _onShow));
    }

    public void Hide()
    {
        StopAllCoroutines();
        StartCoroutine(Move(true, _onHide));
    }

    private IEnumerator Move(bool cover, Action listener)
    {
        // The clouds are on screen while they move either way.
        _clouds.SetActive(true);
        yield return new WaitForSecondsRealtime(_duration);
        _clouds.SetActive(cover);
        if (listener != null)
        {
            listener();
        }
    }
}
