/*
 * Drives the loading scene, which has three gates: the intro animation must finish, the loading
 * tasks must succeed, and the EULA must be accepted. Each gate sets its flag and then calls
 * TryLoadCityScene, so the gates can close in any order and the scene change happens only after
 * the last one. OnAwake sets up the SDKs, display settings and the animation listener. OnStart
 * launches a short delayed start that queues the task chain, together with a network poll that
 * jumps to the kicked scene when there is no connection. Once all three gates pass, either the
 * City scene loads or the tutorial plays. LoadingController_Tutorial reacts to loading success by
 * playing the tutorial directly.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using BRIVETO.Action;
using BRIVETO.Tutorial;

public class LoadingController : BaseController
{
    [SerializeField] private LoadingManager _loadingManager;
    [SerializeField] private GameObject _loadingAnim;
    [SerializeField] private GameObject _loadingAnimUpper;
    [SerializeField] private GameObject _popupEulaRef;
    [SerializeField] private GameObject _devHud;

    private LoadingLayer _loadingLayer;
    private ActionTask _actionTask;

    private bool _animFinished;
    private bool _logicFinished;
    private bool _animSkipped;
    private bool _agreement;

    private PlayableDirector _mainLayerDirector;
    private PlayableDirector _upperLayerDirector;

    /// <summary>
    /// Turns off Unity logging before anything else runs, sets up the three SDKs, and fixes the
    /// display: the screen never sleeps, vSync is off and the frame rate target is 60 during
    /// loading.
    /// </summary>
    protected override void OnAwake(BundleData bundleData)
    {
        Debug.unityLogger.logEnabled = false;

        //Init AppFlyer
        AppsflyerUtils.Initialize();
        FacebookUtils.Initialize();
        GameAnalyticsSDK.GameAnalytics.Initialize();

        //Pre-Init Settings
        SetPreferredLayerType(typeof(LoadingLayer));
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        //Overlay Layer Frame
        var anim = _loadingAnim.GetComponentInChildren<Teaser_FinishAnimLoading>(true);
        // Both directors are kept so SkipAnim can move the main timeline and switch off the upper
        // one. The finish listener is the animation gate.
        _mainLayerDirector = _loadingAnim.GetComponent<PlayableDirector>();
        _upperLayerDirector = _loadingAnimUpper.GetComponent<PlayableDirector>();
        anim.SetListener(OnAnimLoadingFinish);
    }

    /// <summary>
    /// Runs once: it jumps the main timeline to 6.7 seconds and hides the upper layer. Later calls
    /// are ignored.
    /// </summary>
    public void SkipAnim()
    {
        if (!_animSkipped)
        {
            _animSkipped = true;
            _mainLayerDirector.time = 6.7f;
            _upperLayerDirector.gameObject.SetActive(false);
        }
    }

    protected override void OnStart()
    {
        _devHud.gameObject.SetActive(false);

        // Without a stored agreement, the translator is set to the system language name, such as
        // "English", so the EULA popup can show in that language.
        _agreement = Popup_EULA.IsAgreement;
        if (!_agreement)
        {
            var language = Application.systemLanguage.ToString();
            BRIVETO.Localization.Translator.Default.CurrentLanguage = language;
        }

        // Both coroutines run side by side. The connection poll keeps running while the tasks
        // load.
        StartCoroutine(DelayStart());
        StartCoroutine(CheckConnection());
    }

    /// <summary>
    /// Checks reachability every 2 seconds. On the first check that finds no network, it loads the
    /// kicked scene and stops polling.
    /// </summary>
    System.Collections.IEnumerator CheckConnection()
    {
        while (true)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                //No Network Detected. Go To Kicked Scene
                var data = new LoadingKickData();
                data.infoPhrase = "error.network";
                data.buttonPhrase = "common.retry";
                // Retry reloads the Loading scene, which starts the whole flow over.
                data.buttonClickCallback = () => { LoadScene(SceneType.Loading, false); };
                LoadScene(SceneType.LoadingKicked, false, new BundleData(data));
                break;
            }
            yield return new WaitForSeconds(2f);
        }
    }

    protected override void OnPreferredLayerLoaded(Layer layer)
    {
        _loadingLayer = layer as LoadingLayer;
    }

    private System.Collections.IEnumerator DelayStart()
    {
        // Waits 0.07 seconds, then sets the PlayFab title id and the DataCache master key before
        // any task runs.
        yield return new WaitForSeconds(0.07f);
        PlayFab.PlayFabSettings.TitleId = NetworkConfigs.PlayFab.TitleId;
        BRIVETO.DataCache.DataCache.SetMasterKey(NetworkConfigs.ProfileId);

        // The handlers are registered before StartFullFlow queues the tasks.
        _loadingManager.SetLoadingFinishedListener(OnLoadingFinished);
        _loadingManager.SetLoadPlayerResultListener(OnLoadPlayerResult);
        StartFullFlow();
    }

    /// <summary>
    /// Builds the task chain, whose steps run in order: version, player and tutorial checks; then
    /// player load and master data download in parallel; then training data; then the chapter
    /// model; and finally OnFinishLoading.
    /// </summary>
    private void StartFullFlow()
    {
        var actionCheck = new SeriesAction().
        AddChild(new ActionFunction(1, _loadingManager.CheckVersionTask)).
        AddChild(new ActionFunction(1, _loadingManager.CheckPlayerTask)).
        AddChild(new ActionFunction(1, _loadingManager.LoadTutorialDataTask));

        // These two tasks run in parallel. The first ActionFunction argument is 1 for the player
        // load and 9 for the master data download.
        var actionLoad = new ParallelAction().
        AddChild(new ActionFunction(1, _loadingManager.LoadPlayerTask)).
        AddChild(new ActionFunction(9, _loadingManager.DownloadMasterDataTask));

        var actionLoad2 = new SeriesAction().
        AddChild(new ActionFunction(1, _loadingManager.LoadTrainingDataTask));

		var actionLoad3 = new SeriesAction().
		AddChild(new ActionFunction(1, _loadingManager.LoadChapterModelTask));

        _actionTask = new SeriesAction(true)
            .AddChild(actionCheck)
            .AddChild(actionLoad)
            .AddChild(actionLoad2)
            .AddChild(actionLoad3)
            .AddChild(new ActionFunction(_loadingManager.OnFinishLoading));

        // The chain is handed to ActionManager, which runs it from here on.
        ActionManager.Instance.AddAction(_actionTask);
    }

    /// <summary>
    /// Animation gate. If the EULA is not yet accepted, a popup is created, and its callback closes
    /// the agreement gate before trying again.
    /// </summary>
    private void OnAnimLoadingFinish()
    {
        _animFinished = true;
        _agreement = Popup_EULA.IsAgreement;
        if (_agreement)
        {
            TryLoadCityScene();
        }
        else
        {
            var popupEula = Instantiate(_popupEulaRef).GetComponent<Popup_EULA>();
            popupEula.Show(() =>
            {
                _agreement = true;
                TryLoadCityScene();
            });
        }
    }

    /// <summary>
    /// Logic gate. The flag is set only on success, so after a failed load the city scene never
    /// loads from here.
    /// </summary>
    private void OnLoadingFinished(bool succeed)
    {
        if (succeed)
        {
            _logicFinished = true;
            TryLoadCityScene();
        }
    }

    /// <summary>
    /// Proceeds only when all three flags are true. For example, if loading succeeds before the
    /// animation ends, nothing happens until OnAnimLoadingFinish sets the last flag.
    /// </summary>
    private void TryLoadCityScene()
    {
        if (_animFinished && _logicFinished && _agreement)
        {
            //取回幀數控制
            Application.targetFrameRate = 30;
            LoadingEffect.Default.SchedulePing();
            // Players who have finished the tutorial flow go to the City scene; the others start
            // the tutorial instead.
            if (TutorialController.Default.FlowEnded)
            {
                LoadScene(SceneType.City);
            }
            else
            {
                TutorialController.Default.Play();
            }
        }
    }

    private void OnLoadPlayerResult(bool succeed)
    {
        if (!succeed)
        {
        }
    }
}

/// <summary>
/// A variant on LoadingOldController that reacts to successful loading by playing the tutorial
/// directly, with no animation or EULA gates.
/// </summary>
public class LoadingController_Tutorial : LoadingOldController
{
    protected override void OnLoadingFinished(bool succeed)
    {
        if (succeed)
        {
            TutorialController.Default.Play();
        }
    }
}
