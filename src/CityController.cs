/*
 * Runs the city hub scene. OnAwake refreshes the daily bonus and quests and may schedule the daily
 * popup. OnStart caches the DataManagement managers and starts the shop, research and purchasing.
 * It restores the last campaign focus into battle data and, when returning from an arena battle,
 * opens the caravan or scout popup. Game events are loaded to rebuild the clan boss list, and
 * battle log updates are polled every 0.1 s through ClientTime until the scene is destroyed.
 * OnUpdate refreshes the normal chapter model about once per second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using BRIVETO.PlayFab;
using BRIVETO.Data;
using BRIVETO.Achievement;
using BRIVETO.Json;
using UnityEngine.Events;
using System;
using BRIVETO.Toast;
using UnityEngine.UI;
using BRIVETO.Utility;

public class CityController : BaseController
{
    #region Fields
    DataManagement _dataMan;
    BattleDataManager _battleDataMan;
    ShopManager _shopMan;
    BattleLogManager _battleLogMan;
    ResearchManager _researchManager;

    CityLayer _cityLayer;

    [SerializeField] Popup_OpenChest _chestController;
    [SerializeField] GameObject _buildingNode;

    float _delayUpdateCampaign = 0;

    BundleData _bundleData;
    #endregion Fields

    #region Rules

    protected override void OnAwake(BundleData bundleData)
    {
        base.OnAwake(bundleData);

        SetPreferredLayerType(typeof(CityLayer));
        _useTouchSctipt = true;

        _bundleData = bundleData;

        AchievementManager.Instance.InitializeAchievement();

        GameUtils.SetFrameRate_City();

        // The daily check runs even when the refresh fails, using the stored "Daily201901" data.
        // The popup needs a claim date already in the past and the scout chest opened at least
        // once, and appears 1.5 s later.
        DailyBonusManager.Instance.Refresh((success) => 
        {
            if (success)
            {
                Debug.Log("Daily bonus loaded");
            }

            var repeatReward = Player.GetData<RepeatRewardData>("Daily201901");
            var hasScoutedOnce = Player.Prefs.GetInt(KEYS.PREFS.SCOUT_CHEST_FIRST_OPENED);
            if(repeatReward != null && repeatReward.NextClaimDate < ServerTime.Now && hasScoutedOnce > 0)
            {
                StartCoroutine(DelayShowDaily());
            }
        });

        QuestManager.Instance.Refresh();
    }

    protected override void OnPreferredLayerLoaded(Layer layer)
    {
        base.OnPreferredLayerLoaded(layer);

        _cityLayer = (CityLayer)layer;
    }

    protected override void OnStart()
    {
        _dataMan = DataManagement.Instance;
        _battleDataMan = _dataMan.BattleDataManager;
        _shopMan = _dataMan.ShopManager;
        _battleLogMan = _dataMan.BattleLogManager;
        _researchManager = _dataMan.ResearchManager;

        if (!DesignCheckPoint.HasCheckPoint(DesignCheckPoint.CheckPoint_General.City))
        {
            DesignCheckPoint.SetCheckPoint(DesignCheckPoint.CheckPoint_General.City);
            AppsflyerUtils.Tutorial_First_City();
        }

        _shopMan.Send_Get_Shop(null);
        _researchManager.Initialize();
        // The purchase listener is registered before purchasing is initialized.
        IAPManager.Instance.SetPurchasedListener(_shopMan.OnIAPPurchased);
        IAPManager.Instance.InitializePurchasing();

        LoadingEffect.Default.FadeOut();

        var heroCardsMaterial = Resources.Load<Texture2D>("CardHeroes");
        var buildingCardsMaterial = Resources.Load<Texture2D>("CardTroops");


        MainHud.Default.NormalFlag = MainHudDisplayFlag.ShowCity;

        _dataMan.CaravanManager.Refresh();

		// ReLaunch battle
		var lastCampaignId = Player.Prefs.GetString(KEYS.PREFS.LAST_CAMPAIGN_FOCUS);
		var lastStageId = Player.Prefs.GetString(KEYS.PREFS.LAST_STAGE_FOCUS);
		_battleDataMan.CampaignId = lastCampaignId;
		_battleDataMan.StageId = lastStageId;
		
        if (_bundleData != null)
        {
            // The bundle must be a string array of [battle type, optional tag]. For Arena, the
            // defend-replay tag opens the caravan popup for setting up defence, and the
            // attack-replay tag or no tag opens the scout popup. Other types or tags open nothing.
            var param = (string[])_bundleData.Object;
            var type = param[0];
            var tag = string.Empty;

            if (param.Length > 1)
            {
                tag = param[1];
            }
            if (type == BattleType.Arena.ToString())
            {
                
                if (tag == Define.BattleTag_Replay_Defend)
                {
                    Popup_Caravan.Create(_cityLayer.OnSetupDefendArmy);
                }
                else if (tag == Define.BattleTag_Replay_Attack || tag == string.Empty)
                {
                    Popup_Scout.Create();
                }
            }                       
        }


        var gameEventMan = DataManagement.Instance.GameEventManager;
        gameEventMan.Refresh(OnGameEventLoaded);

        // The same method group is unregistered in OnDestroying, so polling stops when the scene
        // ends.
        ClientTime.Instance.Register(_battleLogMan.OnUpdate, 0.1f);

        AchievementManager.Instance.StartCheckAchievement(2f);
    }

    protected override void OnDestroying()
    {
        base.OnDestroying();
        ClientTime.Instance.Unregister(_battleLogMan.OnUpdate);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The timer starts at 0, so the first frame refreshes at once, then once per second.
        _delayUpdateCampaign -= Time.deltaTime;

        if (_delayUpdateCampaign <= 0)
        {
            _delayUpdateCampaign = 1;
            _dataMan.RefreshChapterModel(Difficulty.Normal);
        }
    }

    protected override void OnBackPressed()
    {
        var title = "popup.warning.quit_game";
        var content = "popup.warning.quit_game_content";
        Popup_Confirm.Show(title, content, "sync.button.yes", Color.white, (popupResult)=>
        {
            if(popupResult == PopupResult.CONFIRM)
            {
                Application.Quit();
            }
        });
    }

    public void LoadScoutScene()
    {
        // The battle type is set to Arena before scouting and loading stage info.
        _battleDataMan.BattleType = BattleType.Arena;
		var isCampaign = true;
		Spy.Scout(isCampaign);
		

        LoadScene(SceneType.StageInfo);
    }

    void OnGameEventLoaded()
    {
        GameEventData bossEvent = null;
        GameEventManager.Instance.AllEvents.TryGetValue(Define.EventKey_ClanBossEvent, out bossEvent);

        // Bosses are cleared first so repeated event loads do not duplicate entries. One
        // ClanBossData is added per boss in the event meta, keyed by item id.
        _dataMan.ClearBosses();

        if (bossEvent != null)
        {
            var meta = (BossEventMeta)bossEvent.Meta;
            var dictBossData = meta.AllBossData;
            foreach(var pair in dictBossData)
            {
                var itemId = pair.Key;
                var bossData = pair.Value;

                var heroId = bossData.CharData.CharId;
                var level = bossData.CharData.Level;
                ClanBossData clanBossData = new ClanBossData(itemId, bossData);
                var heroModel = _dataMan.GetHeroModel(heroId, level);
                _dataMan.AddBoss(clanBossData);
            }
        }

        // The boss client is initialized only when the clan manager and its boss client both
        // exist.
        if(_dataMan.ClanManager != null && _dataMan.ClanManager.ClanBossClient != null)
        {
            _dataMan.ClanManager.ClanBossClient.InitEventData();
        }
    }

    /// <summary>
    /// Sets up the enemy like the campaign popup confirm, but without environment, hint, campaign
    /// id or saved focus.
    /// </summary>
    public void OnGotoCampaignStageInfo(string stageId, ArmyData_Server armyServer)
    {
        var armyData = new ArmyData_Battle(armyServer);
        _battleDataMan.SetArmyData(armyData, Team.Enemy);
        _battleDataMan.SetTechData(new List<TechData>(), Team.Enemy);
        _battleDataMan.DefenderId = stageId;
        _battleDataMan.BattleType = BattleType.Campaign;

        LoadScene(SceneType.StageInfo);
    }


    IEnumerator DelayShowDaily()
    {
        yield return new WaitForSeconds(1.5f);
        _cityLayer.ShowDailyPopup();
    }
#endregion Rules
}
