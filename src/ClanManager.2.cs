/*
 * Tracks the player's clan using the profile's clan id, and keeps a loaded ClanInfo plus chat and
 * donation clients for it. InitClan loads the clan at startup. UpdateClan compares the profile's
 * id with the stored one. Once loading finishes, it fires the joined event for a new clan, the
 * updated event for the same clan, or the left event when the id becomes empty. Listeners attach
 * to these three UnityEvents through the paired Set and Remove methods.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using BRIVETO.PlayFab;
using BRIVETO.Json;
using BRIVETO.Localization;
using Sirenix.OdinInspector;

[Serializable]
public class ClanManager : IManager {
    private class OnClanJoined : UnityEvent<string> { }

    [ShowInInspector, ReadOnly]
    private string _clanId = string.Empty;

    private ClanInfo _clanInfo;
    private ClanChatClient _clanChat;
    private ClanDonationClient _clanDonation;
    private OnClanJoined _onClanJoined = new OnClanJoined();
    private UnityEvent _onClanUpdated = new UnityEvent();
    private UnityEvent _onClanLeaved = new UnityEvent();

    public string ClanId {
        get { return _clanId; }
    }

    public ClanInfo ClanInfo {
        get { return _clanInfo; }
    }

    public ClanChatClient ClanChat {
        get { return _clanChat; }
    }

    public MemberBasicInfo MyInfo {
        get {
            MemberBasicInfo info = null;
            // Looks up the local player's id in the loaded member table. Returns null when no clan
            // info is loaded or the player is not listed.
            if (_clanInfo != null && _clanInfo.Members.TryGetValue(Player.Default.PlayerId, out info))
                return info;

            return null;
        }
    }

    public ClanDonationClient ClanDonation
    {
        get { return _clanDonation; }
    }

    public bool HasClan {
        get { return !string.IsNullOrEmpty(_clanId); }
    }

    public void SetClanJoinedListener(UnityAction<string> listener) {
        _onClanJoined.AddListener(listener);
    }

    public void RemoveClanJoinedListener(UnityAction<string> listener) {
        _onClanJoined.RemoveListener(listener);
    }

    public void SetClanUpdatedListener(UnityAction listener) {
        _onClanUpdated.AddListener(listener);
    }

    public void RemoveClanUpdatedListener(UnityAction listener) {
        _onClanUpdated.RemoveListener(listener);
    }

    public void SetClanLeavedListener(UnityAction listener) {
        _onClanLeaved.AddListener(listener);
    }

    public void RemoveClanLeavedListener(UnityAction listener) {
        _onClanLeaved.RemoveListener(listener);
    }

    public void InitClan() {
        var profile = Player.Default.Profile;
        if (profile != null && !string.IsNullOrEmpty(profile.ClanId)) {
            _clanId = profile.ClanId;
            _clanInfo = new ClanInfo(_clanId);
            // ClanJoined runs whatever the success flag says.
            _clanInfo.LoadAsync((succeed) => {
                ClanJoined();
            });
        }
    }

    public void UpdateClan() {
        var profile = Player.Default.Profile;
        if (profile != null) {
            UpdateClanInfo(profile.ClanId);
        }
    }

    private void UpdateClanInfo(string newClanId) {
        // Computed before _clanId is overwritten; it decides which event fires once loading
        // completes.
        bool changed = _clanId != newClanId;
        _clanId = newClanId;
        if (!string.IsNullOrEmpty(_clanId)) {
            // The new info is loaded into a local and stored only in the callback. Until then,
            // ClanInfo still returns the previous clan's data while ClanId already holds the new
            // id.
            var info = new ClanInfo(_clanId);
            info.LoadAsync((success) => {
                _clanInfo = info;
                if (changed)
                {
                    ClanJoined();
                }
                else
                {
                    ClanUpdated();
                }
            });
        } else {
            _clanInfo = null;
            // The left event fires only if an id was set before, so seeing an empty id twice
            // raises nothing.
            if (changed)
            {
                ClanLeaved();
            }
        }
    }

    /// <summary>
    /// Chat and donation clients are recreated on every join and refreshed before listeners receive
    /// the clan id.
    /// </summary>
    private void ClanJoined() {
        var playerId = Player.Default.PlayerId;
        var displayName = Player.Default.Profile.DisplayName;
        var member = new MemberBasicInfo(displayName, ClanRole.Leader, playerId);
        _clanChat = new ClanChatClient(this);
        _clanDonation = new ClanDonationClient(this);
        _clanChat.Refresh();
        _clanDonation.Refresh();
        _onClanJoined.Invoke(_clanId);
    }

    private void ClanUpdated() {
        _onClanUpdated.Invoke();
    }

    private void ClanLeaved() {
        // The clients from the last join are refreshed before the left event fires.
        _clanChat.Refresh();
        _clanDonation.Refresh();
        _onClanLeaved.Invoke();
    }

    public static string GetRoleTranslation(ClanRole role)
    {
        var tran = Translator.Default;
        switch (role)
        {
            case ClanRole.Member: return tran.GetTranslation("clan.role.member");
            case ClanRole.Elder: return tran.GetTranslation("clan.role.elder");
            case ClanRole.CoLeader: return tran.GetTranslation("clan.role.co_leader");
            case ClanRole.Leader: return tran.GetTranslation("clan.role.leader");
        }

        // Roles other than the four listed give null.
        return null;
    }
}
