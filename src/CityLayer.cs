/*
 * The city's screen: the main HUD and one button for each screen the city opens (campaign,
 * conquer, clan boss, arena, training camp, decks, shop, research, caravan, clan, chat, inbox,
 * leaderboard, battle logs, settings); each screen's job wires its own button in the view. It plays
 * the city music, opens the daily bonus popup, and sends the player to set up the defence army.
 */
using BRIVETO.Sound;
using UnityEngine;

public class CityLayer : Layer
{
    [SerializeField] private AudioAsset _musicBG;
    [SerializeField] private GameObject _popupDailyRef;
    [SerializeField] private GameObject _popupResearchRef;

    protected override void OnStart()
    {
        SoundManager.BGM_Play(_musicBG);
    }

    public void ShowDailyPopup()
    {
        Instantiate(_popupDailyRef).GetComponent<Popup>().Show();
    }

    public void ShowResearchPopup()
    {
        Instantiate(_popupResearchRef).GetComponent<Popup>().Show();
    }

    /// <summary>
    /// The StageInfo screen in its defensive layout, where the player sets the army that defends
    /// the caravan.
    /// </summary>
    public void OnSetupDefendArmy()
    {
        var bundle = new Bundle_StageInfo();
        bundle._type = StageInfoType.Defensive;
        _baseController.LoadScene(SceneType.StageInfo, true, new BundleData(bundle));
    }
}
