/*
 * A defensive-only version of the stage info screen with its own preview, card bar, layer and
 * music fields. It replaces the base setup: the player is fixed on the right side, only the
 * defensive layer gets the card bar, and the environment background is applied. OnStart picks
 * arena or campaign music the same way as the base, and then fades in.
 */
using BRIVETO.Sound;
using UnityEngine;

public class StageInfoController_Defensive : StageInfoController
{
    [SerializeField] BattlePreview _battle;
    [SerializeField] StageInfo_CardBar _cardBar;
    [SerializeField] DeckSelectionUI _deckSelectionUI;
    [SerializeField] StageInfoLayer_Defensive _stageInfoLayer_Defensive;

    [SerializeField] AudioAsset _musicBGCampaign;
    [SerializeField] AudioAsset _musicBGArena;

    DataManagement _dataMan;
    BattleDataManager _battleDataMan;
    BattleType _battleType;

    /// <summary>
    /// Does not call base.OnAwake, so no bundle is read and no layer is switched on or off here.
    /// </summary>
    protected override void OnAwake(BundleData bundleData)
    {
        _dataMan = DataManagement.Instance;
        _battleDataMan = _dataMan.BattleDataManager;

        _battle.SetPlayerSide(BattleSide.Right);

        _stageInfoLayer_Defensive.SetCardBar(_cardBar);

        var env = _battleDataMan.Enviroment;
        if (env != null)
        {
            _battle.SetBackground(env.Background);
        }
    }

    protected override void OnStart()
    {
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
    /// Returns this class's own preview field, which hides the base field of the same name.
    /// </summary>
    public override BattlePreview Battle { get { return _battle; } }
}
