/*
 * Sets up the stage info screen before a battle. OnAwake reads a Bundle_StageInfo to choose which
 * layer to show and which side the player takes, gives every layer the card bar, and applies the
 * environment background. OnStart picks arena or campaign music and fades in. StartBattle loads
 * the battle scene that matches the battle type, recording a replay only for arena fights, and
 * Back returns to the scene that matches the type. The bundle decides the layer, while the
 * BattleDataManager decides the music, the battle scene and the return scene.
 */
using BRIVETO.Sound;
using System;
using UnityEngine;

public class StageInfoController : BaseController
{
    [SerializeField] BattlePreview _battle;
    [SerializeField] StageInfo_CardBar _cardBar;
    [SerializeField] DeckSelectionUI _deckSelectionUI;
    [SerializeField] StageInfoLayer_Offensive _stageInfoLayer_Offensive;
    [SerializeField] StageInfoLayer_Defensive _stageInfoLayer_Defensive;
    [SerializeField] StageInfoLayer_Training _stageInfoLayer_Training;
    [SerializeField] StageInfoLayer_Conquer _stageInfoLayer_Conquer;

    [SerializeField] AudioAsset _musicBGCampaign;
    [SerializeField] AudioAsset _musicBGArena;

    DataManagement _dataMan;
    BattleDataManager _battleDataMan;
    ReplayManager _replayManager;
    BattleType _battleType;

    /// <summary>
    /// With no bundle, the type defaults to Offensive and no bundle fields are read.
    /// </summary>
    protected override void OnAwake(BundleData bundleData)
    {
        base.OnAwake(bundleData);

		_replayManager = ReplayManager.Instance;
        _dataMan = DataManagement.Instance;
        _battleDataMan = _dataMan.BattleDataManager;

        var type = StageInfoType.Offensive;
        Bundle_StageInfo bundle = null;
        if (bundleData != null)
        {
            // The bundle's Object must be a Bundle_StageInfo; for the Training and Conquer types
            // it must be the matching subclass, or the later cast throws.
            bundle = (Bundle_StageInfo)bundleData.Object;
            type = bundle._type;
        }

        if (type == StageInfoType.Training)
        {
            // A Training bundle also carries the player's army and the maximum character size for
            // the training layer.
            var trainingBundle = (Bundle_StageInfo_Training)bundle;

            _stageInfoLayer_Defensive.gameObject.SetActive(false);
            _stageInfoLayer_Offensive.gameObject.SetActive(false);
            _stageInfoLayer_Training.gameObject.SetActive(true);
            _stageInfoLayer_Training.SetPlayerArmy(trainingBundle._playerArmy);
            _stageInfoLayer_Training.SetMaxPlayerCharSize(trainingBundle._maxCharSize);

            _battle.SetPlayerSide(BattleSide.Left);
        }
        else if (type == StageInfoType.Conquer)
        {
            // The conquer layer starts inactive in the view; the others are hidden here.
            _stageInfoLayer_Defensive.gameObject.SetActive(false);
            _stageInfoLayer_Offensive.gameObject.SetActive(false);
            _stageInfoLayer_Training.gameObject.SetActive(false);
            _stageInfoLayer_Conquer.gameObject.SetActive(true);
            // The Conquer bundle supplies the initial character size for the conquer layer.
            _stageInfoLayer_Conquer.SetInitCharSize(((Bundle_StageInfo_Conquer)bundle)._initCharSize);
            _battle.SetPlayerSide(BattleSide.Left);
        }
        else if (type == StageInfoType.Defensive)
        {
            _stageInfoLayer_Defensive.gameObject.SetActive(true);
            _stageInfoLayer_Offensive.gameObject.SetActive(false);
            _stageInfoLayer_Training.gameObject.SetActive(false);

            // Only the defensive layout puts the player on the right side; every other type puts
            // the player on the left.
            _battle.SetPlayerSide(BattleSide.Right);
        }
        else
        {
            _stageInfoLayer_Defensive.gameObject.SetActive(false);
            _stageInfoLayer_Offensive.gameObject.SetActive(true);
            _stageInfoLayer_Training.gameObject.SetActive(false);
            _battle.SetPlayerSide(BattleSide.Left);
        }

        // Every layer receives the card bar whichever one is shown, while only the offensive layer
        // receives the deck selection UI.
        _stageInfoLayer_Defensive.SetCardBar(_cardBar);

        _stageInfoLayer_Offensive.SetDeckSelectionUI(_deckSelectionUI);
        _stageInfoLayer_Offensive.SetCardBar(_cardBar);
        _stageInfoLayer_Training.SetCardBar(_cardBar);
        _stageInfoLayer_Conquer.SetCardBar(_cardBar);

        // With no environment set, the preview keeps its current background.
        var env = _battleDataMan.Enviroment;
        if (env != null)
        {
            _battle.SetBackground(env.Background);
        }
    }

    protected override void OnStart()
    {
        // The battle type is cached here, and StartBattle uses this cached value. Back reads the
        // type from the BattleDataManager again.
        _battleType = _battleDataMan.BattleType;

        if (_battleType == BattleType.Arena)
        {
            SoundManager.BGM_Play(_musicBGArena);
        }
        else
        {
            SoundManager.BGM_Play(_musicBGCampaign);
        }

        LoadingEffect.Default.FadeOut();
    }

    /// <summary>
    /// Virtual so the defensive subclass can return its own preview field.
    /// </summary>
    public virtual BattlePreview Battle { get { return _battle; } }

    public void StartBattle()
    {
        // Arena battles record a replay of both the player and enemy armies; for every other type,
        // replay is turned off.
        if (_battleType == BattleType.Arena)
        {
            _replayManager.ReplayMode = ReplayMode.Record;
            _replayManager.StartRecord(_battleDataMan.GetArmyData(Team.Player), _battleDataMan.GetArmyData(Team.Enemy));
        }
        else
        {
            _replayManager.ReplayMode = ReplayMode.None;
        }

        // Campaign, arena, clan boss, conquer and event battles share one battle scene. Any other
        // type does nothing here.
        switch (_battleType)
        {
            case BattleType.Campaign:
            case BattleType.Arena:
            case BattleType.ClanBoss:
            case BattleType.Conquer:
            case BattleType.Event:
                LoadScene(SceneType.BattleArena);
                break;
            // Training battles use a separate scene; any other battle type loads no scene here.
            case BattleType.Training:
                LoadScene(SceneType.BattleTraining);
                break;
        }


    }

    public void Back()
    {
        // Each type returns to its own scene: Arena, Training and Event go to the City scene.
        switch (_battleDataMan.BattleType)
        {
            case BattleType.Arena:
            case BattleType.Training:
            case BattleType.Event:
                LoadScene(SceneType.City);
                break;
            case BattleType.ClanBoss:
                LoadScene(SceneType.ClanBoss);
                break;
            case BattleType.Conquer:
                LoadScene(SceneType.Conquer);
                break;
            case BattleType.Campaign:
                string campaign = _battleDataMan.CampaignId;
                string stage = _battleDataMan.StageId;
                // Campaign returns to the Campaign scene with an object array holding the campaign
                // id and true.
                BundleData data = new BundleData();
                data.Object = new object[] { campaign, true};
                LoadScene(SceneType.Campaign, true, data);
                break;
        }
    }
}
