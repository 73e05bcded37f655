/*
 * Controls the clan boss scene. It selects ClanBossLayer, caches the clan manager and boss client,
 * and fades out the loading effect on start. It returns to the city either on back or when the
 * clan manager reports that the clan was left, which is wired in OnAwake.
 */
using UnityEngine;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using TMPro;
using PlayFab.ClientModels;
using UnityEngine.UI;
using BRIVETO.Json;
using BRIVETO.Data;
using PlayFab;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ClanBossController : BaseController
{
    #region Fields
    DataManagement _dataManagement;
    ClanManager _clanManager;
    ClanBossClient _clanBossClient;
    #endregion Fields

    #region Rules

    protected override void OnPreferredLayerLoaded(Layer layer)
    {
        base.OnPreferredLayerLoaded(layer);
    }

    protected override void OnAwake(BundleData bundleData)
    {
        SetPreferredLayerType(typeof(ClanBossLayer));

        _useTouchSctipt = true;
        _dataManagement = DataManagement.Instance;
        _clanManager = _dataManagement.ClanManager;
        _clanBossClient = _clanManager.ClanBossClient;

        _clanManager.SetClanLeavedListener(OnClan_Leave);
    }


    protected override void OnStart()
    {
        LoadingEffect.Default.FadeOut();
    }

    protected override void OnBackScene()
    {
        LoadScene(SceneType.City);
    }


    void OnClan_Leave()
    {
        LoadScene(SceneType.City);
    }
    #endregion Rules
}
