/*
 * Controls the city scene. It enables TouchScript input, and on start it fetches the shared data
 * managers, requests the shop, fades the loading screen out, plays the city music and sets the
 * city HUD. Each frame a countdown refreshes the chapter model about once per second. Two entry
 * points prepare the battle data manager, for an arena scout or a campaign stage, before loading
 * the stage-info scene.
 */
using Contents.User;
using CoreAPI;
using Google.Protobuf.WellKnownTypes;
using PlayFab;
using PlayFab.MultiplayerModels;
using Sirenix.OdinInspector;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using BRIVETO.Sound;
using BRIVETO.UI;
using BRIVETO.UI.Section;
using BRIVETO.Util;
using UnityEngine;

public class CityController : BaseController
{
    private DataManagement _dataMan;
    private BattleDataManager _battleDataMan;
    private ShopManager _shopMan;

    [SerializeField] private Popup_OpenChest _chestController;
    [SerializeField] private GameObject _buildingNode;

    [SerializeField] private AudioAsset _musicBG;
    
    private float _delayUpdateCampaign = 0F;
    private float oldScale;

    protected override void OnAwake(BundleData bundleData)
    {
        base.OnAwake(bundleData);
        _useTouchSctipt = true;
    }
    protected override void OnStart()
    {
        // The managers are taken in OnStart, and OnUpdate runs only after Start, so it can use
        // them.
        _dataMan = DataManagement.Instance;
        _battleDataMan = _dataMan.BattleDataManager;

        _shopMan = _dataMan.ShopManager;
        _shopMan.Send_Get_Shop();

        LoadingEffect.Default.FadeOut();

        BRIVETO.Sound.SoundManager.BGM_Play(_musicBG);

        Texture2D _card01 = Resources.Load<Texture2D>("CardHeroes");
        Texture2D _card02 = Resources.Load<Texture2D>("CardTroops");

        MainHud.Default.NormalFlag = MainHudDisplayFlag.ShowCity;

        DataManagement.Instance.CaravanManager.Refresh();
    }
    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The timer starts at 0, so the first frame refreshes at once and later refreshes come
        // about every second.
        _delayUpdateCampaign -= Time.deltaTime;
        if (_delayUpdateCampaign <= 0)
        {
            _delayUpdateCampaign = 1 * 1;
            _dataMan.RefreshChapterModel();
        }
    }

    #region Operation
    public void LoadScoutScene()
    {
        _battleDataMan.BattleType = BattleType.Arena;

        bool willAutoUseScout = true;
        Spy.Scout(willAutoUseScout);
        LoadScene(SceneType.StageInfo);
    }
    public void OnGotoCampaignStageInfo(string stageId, ArmyData_Server armyServer)
    {
        ArmyData_Battle battleArmy = new ArmyData_Battle((IArmyData)armyServer);

        // The stage's server army becomes the enemy team. The stage id becomes DefenderId, which
        // the battle's start and end requests send as their target.
        _battleDataMan.SetArmyData(battleArmy, Team.Enemy);
        _battleDataMan.DefenderId = stageId;
        _battleDataMan.BattleType = BattleType.Campaign;
        LoadScene(SceneType.StageInfo);
    }
    #endregion
}
