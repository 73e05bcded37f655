/*
 * The city's screen: the main HUD and one button for each screen the city opens (campaign,
 * conquer, clan boss, arena, training camp, decks, shop, research, caravan, clan, chat, inbox,
 * leaderboard, battle logs, settings); each screen's job wires its own button in the view. It plays
 * the city music, opens the daily bonus popup, and sends the player to set up the defence army.
 * The chat sidebar's unread count shows on the chat button.
 */
using BRIVETO.Sound;
using BRIVETO.Toast;
using UnityEngine;

public class CityLayer : Layer
{
    [SerializeField] private AudioAsset _musicBG;
    [SerializeField] private GameObject _popupDailyRef;
    [SerializeField] private GameObject _popupResearchRef;
    [SerializeField] private GameObject _popupClanRef;
    [SerializeField] private Sidebar_Chat _sidebarChat;
    [SerializeField] private HudItem_Chat _hudItemChat;

    protected override void OnPostAwake()
    {
        base.OnPostAwake();
        _sidebarChat.SetNewMessageListener(_hudItemChat.SetUnread);
    }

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

    public void ShowClanPopup()
    {
        Instantiate(_popupClanRef).GetComponent<Popup>().Show();
    }

    /// <summary>
    /// The clan boss screen is for clan members; a player without a clan gets a toast.
    /// </summary>
    public void OnClanBossClick()
    {
        if (DataManagement.Instance.ClanManager.HasClan)
        {
            _baseController.LoadScene(SceneType.ClanBoss);
        }
        else
        {
            Toast.Message("clan.boss.need_clan");
        }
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
