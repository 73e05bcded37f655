/*
 * The start-up steps of the loading scenes. Each task function is handed to an ActionFunction and
 * finishes it when its work is over: the version check against the Firebase "CONFIGS" node, a new
 * account when the device has none, the tutorial step, the player's data, the master data files
 * whose versions changed, the training data and the chapter models. OnFinishLoading, the last step
 * of a flow, tells the loading-finished listener whether every step before it succeeded; the
 * player's load result also goes to its own listener, so a screen can offer a new account.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Action;
using BRIVETO.PlayFab;
using BRIVETO.Tutorial;
using Firebase.Database;
using Firebase.Extensions;
using PlayFab;
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
    // Master data on the Firebase database: "Versions" holds the encoded version list, "Files/<Id>"
    // each file's content.
    const string MASTERDATA_NODE = "MASTERDATA";
    const string MASTERDATA_VERSIONS = "Versions";
    const string MASTERDATA_FILES = "Files";

    private Action<bool> _loadingFinishedListener;
    private Action<bool> _loadPlayerResultListener;
    private bool _failed;

    public void SetLoadingFinishedListener(Action<bool> listener)
    {
        _loadingFinishedListener = listener;
    }

    public void SetLoadPlayerResultListener(Action<bool> listener)
    {
        _loadPlayerResultListener = listener;
    }

    /// <summary>
    /// Registers a new account and caches its name, so the next Player.Default logs in with it. The
    /// callback runs only once the account exists.
    /// </summary>
    public void CreateNewUser(Action callBack)
    {
        PlayFabClient.CreateNewUser(succeed =>
        {
            if (succeed)
            {
                Player.ClearDefaultData();
                if (callBack != null)
                {
                    callBack();
                }
            }
        });
    }

    /// <summary>
    /// Fails when the config cannot be read, the build is older than the one the server accepts,
    /// or the server is in maintenance.
    /// </summary>
    public void CheckVersionTask(ActionFunction action)
    {
        var versionManager = new VersionManager();
        versionManager.CheckVersionAsync(PlayFabSettings.TitleId, succeed =>
        {
            if (succeed && versionManager.ClientUpdateNeeded)
            {
                Debug.LogWarning("Client build " + versionManager.ClientBuild + " is older than " + versionManager.MinAcceptedBuild);
                succeed = false;
            }
            else if (succeed && versionManager.ServerInMaintenance)
            {
                Debug.LogWarning("Server in maintenance since " + versionManager.MaintenanceDateString);
                succeed = false;
            }
            Finish(action, succeed);
        });
    }

    /// <summary>
    /// A device without a cached account registers a new player, which the server initializes.
    /// </summary>
    public void CheckPlayerTask(ActionFunction action)
    {
        if (!Player.Default.IsNull)
        {
            Finish(action, true);
            return;
        }

        PlayFabClient.CreateNewUser(succeed =>
        {
            if (succeed)
            {
                Player.ClearDefaultData();
            }
            Finish(action, succeed);
        });
    }

    /// <summary>
    /// Without a step from the server (a failed login) the tutorial keeps none, and the player load
    /// that follows reports the failure.
    /// </summary>
    public void LoadTutorialDataTask(ActionFunction action)
    {
        Player.Default.GetTutorialIdAsync(tutorialId =>
        {
            TutorialController.Default.TutorialId = tutorialId;
            Finish(action, true);
        });
    }

    public void LoadPlayerTask(ActionFunction action)
    {
        Player.Default.LoadDataAsync(succeed =>
        {
            if (_loadPlayerResultListener != null)
            {
                _loadPlayerResultListener(succeed);
            }
            Finish(action, succeed);
        });
    }

    /// <summary>
    /// Compares the server's master data versions with the ones saved on the device and saves each
    /// changed file. A required file that cannot be had fails the task.
    /// </summary>
    public void DownloadMasterDataTask(ActionFunction action)
    {
        DatabaseReference node = FirebaseDatabase.DefaultInstance.GetReference(MASTERDATA_NODE);
        node.Child(MASTERDATA_VERSIONS).GetValueAsync().ContinueWithOnMainThread(result =>
        {
            string versions = result.IsCanceled || result.IsFaulted ? null : result.Result.Value as string;
            if (versions == null)
            {
                Finish(action, false);
                return;
            }

            var changedFiles = new Dictionary<string, MasterdataInfo>();
            MasterdataLoader.CheckVersions(versions, ref changedFiles);
            if (changedFiles.Count == 0)
            {
                Finish(action, true);
                return;
            }

            int waiting = changedFiles.Count;
            bool succeed = true;
            foreach (var pair in changedFiles)
            {
                string fileId = pair.Key;
                bool required = pair.Value.Required;
                node.Child(MASTERDATA_FILES).Child(fileId).GetValueAsync().ContinueWithOnMainThread(fileResult =>
                {
                    if (fileResult.IsCanceled || fileResult.IsFaulted || !fileResult.Result.Exists)
                    {
                        Debug.LogWarning("Master data not found: " + fileId);
                        succeed &= !required;
                    }
                    else
                    {
                        MasterdataLoader.SaveDataFile(fileId, fileResult.Result.GetRawJsonValue());
                    }

                    waiting--;
                    if (waiting == 0)
                    {
                        Finish(action, succeed);
                    }
                });
            }
        });
    }

    public void LoadTrainingDataTask(ActionFunction action)
    {
        DataManagement.Instance.TrainingManager.LoadData();
        Finish(action, true);
    }

    public void LoadChapterModelTask(ActionFunction action)
    {
        DataManagement.Instance.RefreshChapterModel(Difficulty.Normal);
        DataManagement.Instance.RefreshChapterModel(Difficulty.Hard);
        Finish(action, true);
    }

    /// <summary>
    /// The last step of a flow: reports whether every task before it succeeded, then starts the
    /// count afresh for the next flow.
    /// </summary>
    public void OnFinishLoading(ActionFunction action)
    {
        bool succeed = !_failed;
        _failed = false;
        action.Finish(succeed);
        if (_loadingFinishedListener != null)
        {
            _loadingFinishedListener(succeed);
        }
    }

    private void Finish(ActionFunction action, bool succeed)
    {
        _failed |= !succeed;
        action.Finish(succeed);
    }
}
