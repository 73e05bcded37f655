/*
 * Holds the local player's clan id and loaded clan info, and raises joined, updated and left
 * events when the clan id in the player's profile changes. Each join creates fresh chat, donation
 * and boss clients bound to this manager and refreshes them before the joined listeners run.
 * InitClan handles the first load at startup. UpdateClan compares the profile's id with the stored
 * one to decide which event to raise. GetRoleTranslation is a stateless helper for showing roles.
 */
using System;
using BRIVETO;
using BRIVETO.Json;
using BRIVETO.Localization;
using Sirenix.OdinInspector;
using Firebase.Database;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class ClanManager : IManager
{
    private class OnClanJoined : UnityEvent<string> { }

    private ClanInfo _clanInfo;
    private ClanChatClient _clanChat;
    private ClanDonationClient _clanDonation;
    private ClanBossClient _clanBossClient;

    private OnClanJoined _onClanJoined = new OnClanJoined();
    private UnityEvent _onClanUpdated = new UnityEvent();
    private UnityEvent _onClanLeaved = new UnityEvent();

    /// <summary>
    /// An empty string means no clan. HasClan and the change check in UpdateClanInfo both rely on
    /// this.
    /// </summary>
    [ShowInInspector, ReadOnly]
    private string _clanId = string.Empty;

    #region Getters
    public static ClanManager Instance { get; private set; }
    public string ClanId { get { return _clanId; } }
    public ClanInfo ClanInfo { get { return _clanInfo; } }
    public ClanChatClient ClanChat { get { return _clanChat; } }
    public ClanBossClient ClanBossClient { get { return _clanBossClient; } }
    /// <summary>
    /// Returns null when no clan info is loaded or when the local player's id is not a key in
    /// Members.
    /// </summary>
    public MemberBasicInfo MyInfo
    {
        get
        {
            MemberBasicInfo result = null;
            if (_clanInfo != null && _clanInfo.Members.TryGetValue(Player.Default.PlayerId, out result))
                return result;
            return null;
        }
    }
    public ClanDonationClient ClanDonation { get { return _clanDonation; } }
    public bool HasClan { get { return !string.IsNullOrEmpty(_clanId); } }
    #endregion

    #region Constructor
    public ClanManager()
    {
        // Each new instance replaces the static Instance, so the most recently constructed manager
        // wins.
        Instance = this;
    }
    #endregion

    #region Public Functions
    public void SetClanJoinedListener(UnityAction<string> listener)
    {
        _onClanJoined.AddListener(listener);
    }

    public void RemoveClanJoinedListener(UnityAction<string> listener)
    {
        _onClanJoined.RemoveListener(listener);
    }

    public void SetClanUpdatedListener(UnityAction listener)
    {
        _onClanUpdated.AddListener(listener);
    }

    public void RemoveClanUpdatedListener(UnityAction listener)
    {
        _onClanUpdated.RemoveListener(listener);
    }

    public void SetClanLeavedListener(UnityAction listener)
    {
        _onClanLeaved.AddListener(listener);
    }

    public void RemoveClanLeavedListener(UnityAction listener)
    {
        _onClanLeaved.RemoveListener(listener);
    }

    /// <summary>
    /// Does nothing when there is no profile or no clan id. It assigns _clanInfo before loading and
    /// raises ClanJoined once the load returns, whether or not it succeeded.
    /// </summary>
    public void InitClan()
    {
        ProfileData profile = Player.Default.Profile;
        if (profile != null)
        {
            if (!string.IsNullOrEmpty(profile.ClanId))
            {
                _clanId = profile.ClanId;
                _clanInfo = new ClanInfo(_clanId);
                _clanInfo.LoadAsync((bool succeed) => {
                    ClanJoined();
                });
            }
        }
    }

    public void UpdateClan()
    {
        ProfileData profile = Player.Default.Profile;
        if (profile != null)
        {
            UpdateClanInfo(profile.ClanId);
        }
    }

    private void UpdateClanInfo(string newClanId)
    {
        // Computed before _clanId is overwritten. For example, "" to "A" raises joined, "A" to "A"
        // raises updated, and "A" to "" raises left.
        bool changed = _clanId != newClanId;

        _clanId = newClanId;

        if (!string.IsNullOrEmpty(_clanId))
        {
            // The new info is swapped in only in the load callback, so _clanInfo keeps the old
            // data until then. The success flag is not checked.
            ClanInfo clanInfo = new ClanInfo(_clanId);
            clanInfo.LoadAsync((bool success) => {
                _clanInfo = clanInfo;
                if (changed)
                    ClanJoined();
                else
                    ClanUpdated();
            });
        }
        else
        {
            _clanInfo = null;
            if (changed)
                ClanLeaved();
        }
    }
    #endregion

    #region Private Functions
    private void ClanJoined()
    {
        // The clients are recreated on every join and refreshed before the joined listeners
        // receive the clan id, so those listeners see ready clients.
        _clanChat = new ClanChatClient(this);
        _clanDonation = new ClanDonationClient(this);
        _clanBossClient = new ClanBossClient(this);
        _clanChat.Refresh();
        _clanDonation.Refresh();
        _clanBossClient.Refresh();
        _onClanJoined.Invoke(_clanId);
    }

    private void ClanUpdated()
    {
        _onClanUpdated.Invoke();
    }

    private void ClanLeaved()
    {
        // Reuses the clients from the last join instead of creating new ones, and refreshes them
        // before the left listeners run.
        _clanChat?.Refresh();
        _clanDonation?.Refresh();
        _clanBossClient?.Refresh();
        _onClanLeaved.Invoke();
    }
    #endregion

    #region Helpers
    public static string GetRoleTranslation(ClanRole role)
    {
        Translator tr = Translator.Default;
        switch (role)
        {
            case ClanRole.Member:
                return tr.GetTranslation("clan.role.member");
            case ClanRole.Elder:
                return tr.GetTranslation("clan.role.elder");
            case ClanRole.CoLeader:
                return tr.GetTranslation("clan.role.co_leader");
            case ClanRole.Leader:
                return tr.GetTranslation("clan.role.leader");
            // Any role outside the four listed ones yields null.
            default:
                return null;
        }
    }
    #endregion
}
