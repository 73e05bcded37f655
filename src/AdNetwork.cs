/*
 * Keeps one persistent object that sets up the Appodeal SDK and shows its ads. A caller's action
 * runs after a video is finished: onRewardedVideoFinished only sets a flag, and Update runs and
 * clears the stored callback on a later frame.
 */
using System;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

public class AdNetwork : MonoBehaviour, IRewardedVideoAdListener
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves.
    /// </summary>
    private static AdNetwork _instance = null;

    /// <summary>
    /// Replaced by each ShowVideo call and cleared after it runs.
    /// </summary>
    private Action _callback;

    private bool _hasReward = false;

    public static AdNetwork Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;

            // Keeps the registered listener alive across scene loads.
            DontDestroyOnLoad(gameObject);

            Appodeal.setLogLevel(Appodeal.LogLevel.Verbose);
            // Registers this object to receive the listener methods below.
            Appodeal.setRewardedVideoCallbacks(this);
            Appodeal.disableLocationPermissionCheck();
            Appodeal.disableWriteExternalStoragePermissionCheck();
            Appodeal.disableNetwork("mobvista");
            Appodeal.initialize(Configs.APPODEAL_KEY, 128);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        if (_hasReward == true)
        {
            // Cleared before invoking, so one finished video runs the callback at most once.
            _hasReward = false;

            _callback?.Invoke();
            _callback = null;
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus == true)
        {
            Appodeal.onResume();
        }
    }

    public bool CanShowVideo()
    {
        return Appodeal.isLoaded(128);
    }

    public void ShowVideo(Action callback = null)
    {
        _callback = callback;

        Appodeal.show(128);
    }

    public void onRewardedVideoFailedToLoad()
    {
    }

    public void onRewardedVideoShown()
    {
    }

    public void onRewardedVideoClosed(bool finished)
    {
    }

    public void onRewardedVideoLoaded(bool precache)
    {
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        _hasReward = true;
    }

    public void onRewardedVideoExpired()
    {
    }
}
