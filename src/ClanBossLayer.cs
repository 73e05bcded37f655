/*
 * Shows the clan boss hub: on start it reads the clan boss event and shows either a status phrase
 * or the time left. Its buttons open chat, shop, leaderboard and reward popups built from prefab
 * references. Chat listeners are wired in post-awake so the HUD unread badge follows the sidebar's
 * new-message count. Leaving the screen goes through the controller attached in
 * OnAttachController.
 */
using BRIVETO.Utility;
using BRIVETO.UI;
using UnityEngine;
using BRIVETO.PlayFab;

public class ClanBossLayer : Layer
{
    [SerializeField] private Sidebar_Chat _sidebarChat;
    [SerializeField] private HudItem_Chat _hudItemChat;
    [SerializeField] private GameObject _leaderboardMemberRef;
    [SerializeField] private GameObject _popupShopClanRef;
    [SerializeField] private GameObject _popupRewards;
    [SerializeField] private TMProUGUIText _txtTimeLeft;
    [SerializeField] private LocalizationTextMeshProUGUI _txtTimeStatus;

    private ClanBossController _controller;

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnPostAwake()
    {
        base.OnPostAwake();

        _sidebarChat.SetShowListener(OnSidebarChat_Show);
        _sidebarChat.SetHideListener(OnSidebarChat_Hide);
        _sidebarChat.SetNewMessageListener(OnSidebarChat_Unread);
    }

    protected override void OnAttachController(BaseController controller)
    {
        _controller = (ClanBossController)controller;
    }

    protected override void OnStart()
    {
        base.OnStart();

        // Both labels start hidden, and exactly one is shown below depending on the event state.
        _txtTimeStatus.gameObject.SetActive(false);
        _txtTimeLeft.gameObject.SetActive(false);

        GameEventData data = GameEventManager.Instance.GetEventData(GameEventType.ClanBossBattle);
        // A missing event is treated like one that is still waiting, so the coming-soon phrase is
        // shown.
        if (data == null || data.Status == GameEventStatus.Waiting)
        {
            _txtTimeStatus.gameObject.SetActive(true);
            _txtTimeStatus.PhraseName = "common.coming_soon";
        }
        else if (data != null && data.Status == GameEventStatus.Ended)
        {
            _txtTimeStatus.gameObject.SetActive(true);
            _txtTimeStatus.PhraseName = "common.event_ended";
        }
        else
        {
            _txtTimeLeft.gameObject.SetActive(true);
            // Time left is start plus duration minus server time, scaled by 0.001 before
            // formatting; for example, a difference of 90000 becomes 90.
            double timeLeft = (data.StartDate + data.Duration - ServerTime.Now) * 0.001f;
            _txtTimeLeft.text = Formatter.TimeToString(timeLeft);
        }
    }

    public void OnCityClick()
    {
        _controller.BackScene();
    }

    public void OnChatClick()
    {
        _sidebarChat.Show();
    }

    public void OnShopClick()
    {
        // Each click instantiates a fresh popup from the prefab.
        Popup_ShopClan popup = Instantiate(_popupShopClanRef).GetComponent<Popup_ShopClan>();
        popup.Show();
    }

    public void OnLeaderboardClick()
    {
        GameObject popupObject = Instantiate(_leaderboardMemberRef);
        Popup_LeaderboardBoss_Member popup = popupObject.GetComponent<Popup_LeaderboardBoss_Member>();
        popup.Show();
    }

    public void OnRewardClick()
    {
        Popup popup = Instantiate(_popupRewards).GetComponent<Popup>();
        popup.Show();
    }

    void OnSidebarChat_Show()
    {

    }

    void OnSidebarChat_Hide()
    {

    }

    void OnSidebarChat_Unread(int unread)
    {
        // Forwards the sidebar's unread count to the chat HUD badge.
        _hudItemChat.SetUnread(unread);
    }
}
