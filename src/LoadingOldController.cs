/*
 * Runs the loading screen. OnStart wires result listeners on the LoadingManager, sets the PlayFab
 * title id, and queues one top-level series of loading stages on the ActionManager. OnUpdate reads
 * that task each frame to show progress. A failed player load shows a login error and buttons. A
 * successful finish moves to the City scene.
 */
using PlayFab;
using BRIVETO.Action;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LoadingOldController : BaseController
{
    [SerializeField] protected GameObject _loadingNodeRef;

    [SerializeField] protected LoadingManager _loadingManager;

    protected LoadingOldLayer _loadingLayer;
    protected ActionTask _actionTask;

    protected override void OnAwake(BundleData bundleData)
    {
        SetPreferredLayerType(typeof(LoadingOldLayer));
        Instantiate(_loadingNodeRef);
    }

    protected override void OnStart()
    {
        _loadingLayer.SetButtonsActive(false, true);
        _loadingManager.SetLoadingFinishedListener(OnLoadingFinished);
        _loadingManager.SetLoadPlayerResultListener(OnLoadPlayerResult);

        // Set before StartFullFlow queues any of the loading tasks.
        PlayFabSettings.TitleId = NetworkConfigs.PlayFab.TitleId;

        StartFullFlow();
    }

    protected override void OnUpdate()
    {
        // Stays null until StartFullFlow creates the task, so no progress is drawn before then.
        if (_actionTask != null)
        {
            _loadingLayer.SetProgress(_actionTask.ValueDone, _actionTask.Value);
            // The cast to int truncates the percentage rather than rounding it.
            var per = (int) (_actionTask.ValueDone / _actionTask.Value * 100);
            _loadingLayer.ProgressText = string.Format("{0}%", per);
        }
    }

    protected override void OnPreferredLayerLoaded(Layer layer)
    {
        _loadingLayer = (LoadingOldLayer) layer;
    }

    protected virtual void StartFullFlow()
    {
        var checkLogin = new SeriesAction()
            .AddChild(new ActionFunction(1, _loadingManager.CheckPlayerTask))
            .AddChild(new ActionFunction(1, _loadingManager.LoadTutorialDataTask));

        // The player load and the master-data download run side by side, with 1 and 9 as their
        // first arguments.
        var loadMaster = new ParallelAction()
            .AddChild(new ActionFunction(1, _loadingManager.LoadPlayerTask))
            .AddChild(new ActionFunction(9, _loadingManager.DownloadMasterDataTask));

        var loadTraining = new SeriesAction()
            .AddChild(new ActionFunction(1, _loadingManager.LoadTrainingDataTask));

        var loadMapChapter = new SeriesAction()
            .AddChild(new ActionFunction(1, _loadingManager.LoadChapterModelTask));

        // Runs the login check, master load, training load and chapter load in order, then calls
        // OnFinishLoading last.
        _actionTask = new SeriesAction(true)
            .AddChild(checkLogin)
            .AddChild(loadMaster)
            .AddChild(loadTraining)
            .AddChild(loadMapChapter)
            .AddChild(new ActionFunction(_loadingManager.OnFinishLoading));

        ActionManager.Instance.AddAction(_actionTask);
    }

    protected void OnLoadPlayerResult(bool succeed)
    {
        if (!succeed)
        {
            // Failure shows the LOG_IN_ERROR phrase and turns both buttons on.
            _loadingLayer.InfoPhraseName = "LOG_IN_ERROR";
            _loadingLayer.SetButtonsActive(true, true);
        }
    }

    protected virtual void OnLoadingFinished(bool succeed)
    {
        if (succeed)
        {
            // Only success changes scene, so a failed load stays on this screen.
            LoadingEffect.Default.SchedulePing();
            LoadScene(SceneType.City, true, null);
        }
    }

    public void CreateNewUser(System.Action callBack)
    {
        _loadingManager.CreateNewUser(callBack);
    }
}
