/*
 * Keeps one persistent loading overlay that fades a cloud effect in and out and reports completion
 * to a callback. Once SchedulePing is called, it writes this device's id and the server time to
 * the player's Firebase ping node every 60 seconds. It also watches that node's device id and
 * loads the kicked scene when another device has written there.
 */
using Firebase.Database;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DevicePingInfo
{
    public double PingDate;
    public string DeviceId;
}
public class LoadingEffect : MonoBehaviour
{
    private static LoadingEffect __default;
    [SerializeField]
    Animator _animator;
    [Range(0.1f, 5f)]
    [SerializeField]
    float _fadingSpeed = 1;

    [SerializeField]
    CloudEffect _effect;

    System.Action<bool> _callBack;
    private DatabaseReference _pingRef;

    public static LoadingEffect Default
    {
        get
        {
            return __default;
        }
    }

    private void _pingRef_ChildChanged(object sender, ChildChangedEventArgs e)
    {
    }

    private void Awake()
    {
        if (__default != null)
        {
            // A newer instance replaces the old one and destroys the old one's game object.
            Destroy(__default.gameObject);
        }

        __default = this;

        DontDestroyOnLoad(this);

        _effect.SetOnShowListener(OnCloudShowed);
        _effect.SetOnHideListener(OnCloudHided);
    }

    public void SchedulePing()
    {
        var pingDbRef = DataManagement.Instance.FirebaseManager.DatabasePing;
        _pingRef = pingDbRef.Child(Player.Default.PlayerId);
        // The watch is attached before the ping loop starts; this device's own writes match its id
        // and do nothing.
        _pingRef.Child("DeviceId").ValueChanged += OnDeviceChanged;
        StartCoroutine(PingActive());
    }

    private void OnDeviceChanged(object sender, ValueChangedEventArgs e)
    {
        var deviceId = e.Snapshot.GetRawJsonValue();
        // The raw JSON value of a string keeps its quotes, so the local id is quoted before
        // comparing.
        if(deviceId != "\""+SystemInfo.deviceUniqueIdentifier + "\"")
        {
            LoadingKickData loadingKickData = new LoadingKickData();
            loadingKickData.infoPhrase = "error.other_device_log_in";
            loadingKickData.buttonPhrase = "common.retry";
            loadingKickData.buttonClickCallback = () =>
            {
                BaseController.Controller.LoadScene(SceneType.Loading);
            };

            BaseController.Controller.LoadScene(SceneType.LoadingKicked, false, new BundleData(loadingKickData));
        }
        
    }

    IEnumerator PingActive()
    {
        while (true)
        {
            DevicePingInfo data = new DevicePingInfo();
            data.PingDate = BRIVETO.PlayFab.ServerTime.Now;
            data.DeviceId = SystemInfo.deviceUniqueIdentifier;
            Debug.LogFormat("Ping Date : {0} - Id: {1}", data.PingDate,data.DeviceId);
            // Each write replaces the whole node, so the DeviceId written here is what other
            // devices compare against.
            _pingRef.SetRawJsonValueAsync(JsonUtility.ToJson(data));
            yield return new WaitForSeconds(60);
        }
    }

    public void FadeOut(System.Action<bool> callback = null)
    {
        // Only one callback is kept: calling FadeOut or FadeIn again before the effect finishes
        // replaces it, and it is not cleared after firing.
        _callBack = callback;

        _effect.Show();
    }

    public void FadeIn(System.Action<bool> callback = null)
    {
        _callBack = callback;

        _effect.Hide();
    }

    private void OnCloudShowed()
    {
        if(_callBack != null)
        {
            _callBack(false);
        }
    }

    private void OnCloudHided()
    {
        if (_callBack != null)
        {
            _callBack(true);
        }
    }
}
