/*
 * Detail view of any clan, looked up by id. Show registers joined and leaved listeners on the clan
 * manager and asks the profile manager to load the clan. OnClanLoaded stores it, and RefreshUI
 * draws the header and rebuilds the member list ranked by glory. RefreshUI also picks which of the
 * join, leave and settings buttons are visible, based on the player's own clan and role. Edits,
 * joins and leaves go through the settings popup, ClanAction and FbNetwork, and membership
 * notifications refresh the view. Close removes the listeners and then runs the optional close
 * callback.
 */
using System;
using System.Collections.Generic;
using BRIVETO;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using BRIVETO.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公会详情
/// </summary>
public class Popup_ClanDetail : Popup 
{
    #region SerializeField

    [SerializeField] Button _btnJoin;
    [SerializeField] Button _btnLeave;
    [SerializeField] Button _btnSettings;
    [SerializeField] Text _txtName;
    [SerializeField] Text _txtDescription;
    [SerializeField] TMPro.TextMeshProUGUI _txtType;
    [SerializeField] TMPro.TextMeshProUGUI _txtLocation;
    [SerializeField] TMPro.TextMeshProUGUI _txtTag;
    [SerializeField] TMProUGUIText _txtPoint;
    [SerializeField] TMProUGUIText _txtDonate;
    [SerializeField] TMProUGUIText _txtRequirePoint;
    [SerializeField] TMProRichText _txtMembers;
    [SerializeField] ClanIconRenderer _clanIcon;

    [Header("References")]
    [SerializeField] GameObject _popupClanSettingRef;
    [SerializeField] GameObject _popMemberDetailRef;
    [SerializeField] GameObject _clanMemberItemUIRef;

    [SerializeField] Transform _memberContent;
    #endregion


    #region VariableDefine

    ClanInfo _clanInfo;
    ClanManager _clanManager;
    /// <summary>
    /// Optional. It runs on every Close, after the listeners are removed.
    /// </summary>
    System.Action _closeCallback;
    /// <summary>
    /// Rows created by the last RefreshUI, kept so the next refresh can destroy them before
    /// rebuilding.
    /// </summary>
    List<ClanMember_ItemUI> _memberItemUIs = new List<ClanMember_ItemUI>();

    #endregion



    #region Public

    public void Show(string clanId, System.Action closeCallback = null)
    {
        base.Show();

        _clanManager = DataManagement.Instance.ClanManager;
        _closeCallback = closeCallback;

        _clanManager.SetClanJoinedListener(OnClan_Joined);
        _clanManager.SetClanLeavedListener(OnClan_Leaved);

        ProfileManager profileManager = DataManagement.Instance.ProfileManager;
        // Loading is asynchronous. Until OnClanLoaded runs, _clanInfo is null and RefreshUI draws
        // nothing.
        profileManager.LoadClanInfo(clanId, OnClanLoaded);
    }

    void OnClanLoaded(ClanInfo clanInfo)
    {
        _clanInfo = clanInfo;
        RefreshUI();
    }


    public override void Close()
    {
        base.Close();

        _clanManager.RemoveClanJoinedListener(OnClan_Joined);
        _clanManager.RemoveClanLeavedListener(OnClan_Leaved);

        if(_closeCallback != null)
        {
            _closeCallback();
        }
    }

    void RefreshUI()
    {
        // With no clan loaded, the whole view keeps its current state.
        if (_clanInfo != null)
        {
            _txtName.text = _clanInfo.Name;
            _txtDescription.text = _clanInfo.Descriptions;

            // Types 0, 1 and 2 map to fixed English labels. Any other value leaves the previous
            // text.
            switch (_clanInfo.Type)
            {
                case 0: _txtType.text = "Opened"; break;
                case 1: _txtType.text = "Closed"; break;
                case 2: _txtType.text = "Invited Only"; break;
            }

            _txtLocation.text = "International";
            _txtTag.text = _clanInfo.Id;
            _txtPoint.text = (int)_clanInfo.Score + "";

            _txtRequirePoint.text = _clanInfo.GloryReq + "";
            // The member count is shown against Configs.MaxClanMember.
            _txtMembers.texts = new[] { _clanInfo.Members.Count + "", Configs.MaxClanMember + "" };

            _clanIcon.Load(_clanInfo.IconCode);

            //destroy first
            for (int i = 0; i < _memberItemUIs.Count; i++)
            {
                Destroy(_memberItemUIs[i].gameObject);
            }
            _memberItemUIs.Clear();


            //sort
            List<KeyValuePair<string, MemberBasicInfo>> members = new List<KeyValuePair<string, MemberBasicInfo>>();
            // The member dictionary is copied into a list so it can be sorted into a ranking.
            foreach(KeyValuePair<string, MemberBasicInfo> member in _clanInfo.Members)
            {
                members.Add(member);
            }
            members.Sort(delegate(KeyValuePair<string, MemberBasicInfo> a, KeyValuePair<string, MemberBasicInfo> b)
            {
                // Comparing b to a gives descending order, so members with 300, 500 and 100 glory
                // are listed 500, 300, 100. List.Sort is not stable, so members with equal glory
                // may appear in any order.
                return b.Value.GloryPoint.CompareTo(a.Value.GloryPoint);
            });

            //add one by one
            int index = 0;
            for (int i = 0; i < members.Count; i++)
            {
                KeyValuePair<string, MemberBasicInfo> kp = members[i];
                string id = kp.Key;
                MemberBasicInfo memberInfo = kp.Value;
                // Writes the clan id and the dictionary key into the shared MemberBasicInfo so the
                // row carries the member id. The index starts at 1.
                memberInfo.ClanId = _clanInfo.Id;
                memberInfo.Id = id;

                index++;

                AddMember(memberInfo, index);
            }


            // Button visibility works as follows. With no clan, only Join shows. In another clan,
            // none of the three show. In this clan, Leave shows, plus Settings for a leader or
            // co-leader.
            ClanInfo myClanInfo = DataManagement.Instance.ClanManager.ClanInfo;
            if (myClanInfo == null)
            {
                _btnJoin.gameObject.SetActive(true);
                _btnLeave.gameObject.SetActive(false);
                _btnSettings.gameObject.SetActive(false);
            }
            else if (myClanInfo != null && myClanInfo.Id != _clanInfo.Id)
            {
                _btnJoin.gameObject.SetActive(false);
                _btnLeave.gameObject.SetActive(false);
                _btnSettings.gameObject.SetActive(false);
            }
            else if (myClanInfo != null && myClanInfo.Id == _clanInfo.Id)
            {
                _btnJoin.gameObject.SetActive(false);
                _btnLeave.gameObject.SetActive(true);
                // The indexer requires the local player to be a key in their own clan's member
                // list.
                MemberBasicInfo me = myClanInfo.Members[Player.Default.PlayerId];
                if (me.Role == ClanRole.Leader || me.Role == ClanRole.CoLeader)
                {
                    _btnSettings.gameObject.SetActive(true);
                }
                else
                {
                    _btnSettings.gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion


    #region BtnEvent

    public void OnEditClick()
    {
        Popup_ClanSetting pcs = Instantiate(_popupClanSettingRef).GetComponent<Popup_ClanSetting>();
        // Only fields that differ from the manager's current clan are sent, with GloryReq and Type
        // as strings. If nothing changed, no request is made.
        pcs.Show(_clanInfo, delegate (ClanInfo newClanInfo)
        {
            if (newClanInfo == null)
                return;

            ClanInfo currentClanInfo = _clanManager.ClanInfo;
            Dictionary<string, System.Object> data = new Dictionary<string, System.Object>();

            if (currentClanInfo.Descriptions != newClanInfo.Descriptions)
            {
                data["Descriptions"] = newClanInfo.Descriptions;
            }

            if (currentClanInfo.GloryReq != newClanInfo.GloryReq)
            {
                data["GloryReq"] = newClanInfo.GloryReq.ToString();
            }

            if (currentClanInfo.Type != newClanInfo.Type)
            {
                data["Type"] = newClanInfo.Type.ToString();
            }

            if (currentClanInfo.IconCode != newClanInfo.IconCode)
            {
                data["IconCode"] = newClanInfo.IconCode;
            }

            if (data.Count > 0)
            {
                // ClanId and MemberName are added only once at least one change exists, so they
                // never trigger a request on their own.
                data["ClanId"] = currentClanInfo.Id;
                data["MemberName"] = Player.Default.Profile.DisplayName;

                FbNetwork.Execute(CMD.CLAN.EDIT, data, delegate (object result)
                {
                    if (result != null)
                    {
                        // On a non-null result the local copy takes the new values and the view
                        // redraws. A null result leaves the view unchanged.
                        _clanInfo.CopyFrom(newClanInfo);
                        RefreshUI();
                    }
                });
            }
        });
    }

    public void OnJoinClick()
    {
        ClanInfo ci = _clanManager.ClanInfo;
        // Joining is attempted only when the player has no clan. The button hides at once, and the
        // membership change comes back through OnClan_Joined.
        if (ci == null)
        {
            _btnJoin.gameObject.SetActive(false);
            ClanAction.Join(_clanInfo.Id);
        }
    }

    public void OnLeaveClick()
    {
        Popup_Confirm.Show("clan.action.leave_title", "clan.action.leave_confirm", "sync.button.yes", Color.red, delegate (PopupResult result)
        {
            if (result == PopupResult.CONFIRM)
            {
                ClanInfo myClanInfo = _clanManager.ClanInfo;
                // Membership is checked again after confirmation. The popup closes, running its
                // close callback, before ClanAction.Leave is called.
                if (myClanInfo != null && _clanInfo != null && myClanInfo.Id == _clanInfo.Id)
                {
                    Close();
                    ClanAction.Leave();
                }
            }
        });
    }

    public void OnInviteClick()
    {

    }

    public void OnMessageClick()
    {

    }

    void OnClan_Joined(string clanId)
    {
        ClanInfo ci = _clanManager.ClanInfo;
        // Only when the joined clan is the one shown does the view switch to the manager's copy.
        // In every case the view is redrawn, which updates the buttons.
        if (ci.Id == _clanInfo.Id)
        {
            _clanInfo = ci;
        }

        RefreshUI();
    }

    void OnClan_Leaved()
    {
        // Removes the local player from the shown member list, so the count and ranking update
        // without reloading.
        string myId = Player.Default.PlayerId;
        if(_clanInfo.Members.ContainsKey(myId))
        {
            _clanInfo.Members.Remove(myId);
        }

        RefreshUI();
    }

    #endregion


    void AddMember(MemberBasicInfo memberInfo, int index)
    {
        GameObject memberItem = GameObject.Instantiate(_clanMemberItemUIRef, _memberContent, false);
        ClanMember_ItemUI memberItemUI = memberItem.GetComponent<ClanMember_ItemUI>();
        memberItemUI.SetIndex(index);
        memberItemUI.SetId(memberInfo.Id);
        memberItemUI.SetName(memberInfo.Name);
        memberItemUI.SetGlory(memberInfo.GloryPoint);
        memberItemUI.SetRole(memberInfo.Role.ToString());
        memberItemUI.SetDonated(memberInfo.Donated);
        memberItemUI.SetSelectedListener(OnMemberSelected);
        _memberItemUIs.Add(memberItemUI);
    }

    void OnMemberSelected(string memberId)
    {
        // This popup closes, running its close callback, before the member detail opens with the
        // member and clan ids.
        this.Close();

        GameObject go = GameObject.Instantiate(_popMemberDetailRef);
        Popup_MemberDetail pClanMemberDetail = go.GetComponent<Popup_MemberDetail>();
        pClanMemberDetail.Show(memberId, _clanInfo.Id);
    }
}
