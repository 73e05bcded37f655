/*
 * Main clan screen. Show fetches the shared clan manager and subscribes to joined, updated and
 * leaved notifications. It then shows either the own-clan summary or the create button, depending
 * on membership, and lists clans from an empty-key search. Close removes the same three listeners,
 * so Show must have run first. Search results rebuild the list, and selecting an item or the
 * own-clan summary opens a detail popup. The create button opens the settings popup and sends the
 * new clan's data on confirm.
 */
using System;
using System.Collections.Generic;
using BRIVETO;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公会界面
/// </summary>
public class Popup_Clan : Popup 
{
    #region SerializeField

    [Header("Leaderboard")]
    [SerializeField] GameObject _leaderboardPopupRef;

    [Header("References")]
    [SerializeField] GameObject _popupClanDetailRef;
    [SerializeField] GameObject _popupCreateClanRef;
    [SerializeField] GameObject _clanItemUIRef;

    [Header("Components")]
    [SerializeField] Transform _searchContent;
    [SerializeField] InputField _ifdSearch;
    [SerializeField] Transform _tranClanInfo;
    [SerializeField] Button _btnCreate;
    [SerializeField] Text _txtClanName;
    [SerializeField] TMProUGUIText _txtGlory;
    [SerializeField] ClanIconRenderer _clanrender;

    #endregion


    #region VariableDefine

    ClanInfo _clanInfo;
    ClanManager _clanManager;

    #endregion


    #region FunctionUnity

    private void Update()
    {

    }

    //执行界面关闭
    public override void Close()
    {
        base.Close();
        // Removal uses the same method references that Show passed in, and _clanManager is
        // assigned only in Show.
        _clanManager.RemoveClanJoinedListener(OnClanJoined);
        _clanManager.RemoveClanUpdatedListener(OnClanUpdated);
        _clanManager.RemoveClanLeavedListener(OnClanLeaved);
    }

    public override void Show()
    {
        base.Show();

        _clanManager = DataManagement.Instance.ClanManager;
        _clanManager.SetClanJoinedListener(OnClanJoined);
        _clanManager.SetClanUpdatedListener(OnClanUpdated);
        _clanManager.SetClanLeavedListener(OnClanLeaved);

        if (_clanManager.HasClan)
        {
            UpdateUI_ClanJoined();
        }
        else
        {
            UpdateUI_ClanLeaved();
        }

        //列表初始化
        SearchClan(string.Empty);
    }

    #endregion


    #region ClanSearch

    void SearchClan(string key)
    {
        // Results arrive asynchronously in AddSearch. An empty key is what Show uses to fill the
        // initial list.
        ClanAction.SearchNameAsync(key, AddSearch);
    }

    void AddSearch(List<ClanSearchInfo> searchInfos)
    {
        // Destroy only takes effect at the end of the frame, so childCount stays constant during
        // this loop and every old item is removed.
        for(int i = 0; i < _searchContent.childCount; i++)
        {
            Transform child = _searchContent.GetChild(i);
            GameObject.Destroy(child.gameObject);
        }

        for(int i = 0; i < searchInfos.Count; i++)
        {
            ClanSearchInfo info = searchInfos[i];

            // Passing false keeps the prefab's local layout when it is parented under the list.
            GameObject item = GameObject.Instantiate(_clanItemUIRef, _searchContent, false);
            ClanItemUI clanItemUI = item.GetComponent<ClanItemUI>();
            clanItemUI.SetItemSelected(OnClanItemSelected);
            clanItemUI.SetClainId(info.ClanId);
            clanItemUI.SetName(info.Name);
            clanItemUI.SetMemberQuantity(info.Total);
            clanItemUI.SetGloryPoint((int)info.Score);
            clanItemUI.SetIcon(info.IconCode);
        }
    }

    void ShowClainInfo(string clanId)
    {
        // The detail popup is created as a sibling under this popup's parent.
        GameObject go = GameObject.Instantiate(_popupClanDetailRef, this.transform.parent, false);
        Popup_ClanDetail pcd = go.GetComponent<Popup_ClanDetail>();
        pcd.Show(clanId);
    }

    void OnClanJoined(string clanId)
    {
        UpdateUI_ClanJoined();
    }

    void OnClanUpdated()
    {

    }

    void OnClanLeaved()
    {
        UpdateUI_ClanLeaved();
    }

    #endregion


    #region Btn

    public void OnCreateClanClick()
    {
        Popup_ClanSetting pcs = Instantiate(_popupCreateClanRef).GetComponent<Popup_ClanSetting>();
        // Passing null gives the settings popup no existing clan to edit. A null result in the
        // callback means nothing is sent.
        pcs.Show(null, delegate (ClanInfo newClanInfo)
        {
            if (newClanInfo != null)
            {
                // Numeric fields are sent as text and Location is fixed at 0. The leader's id,
                // name and glory come from the local player's profile.
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["ClanName"] = newClanInfo.Name;
                data["LeaderId"] = Player.Default.PlayerId;
                data["LeaderName"] = Player.Default.Profile.DisplayName;
                data["GloryPoint"] = Player.Default.Profile.GloryPoint.ToString();
                data["Descriptions"] = newClanInfo.Descriptions;
                data["GloryReq"] = newClanInfo.GloryReq.ToString();
                data["Type"] = newClanInfo.Type.ToString();
                data["Location"] = "0";
                data["IconCode"] = newClanInfo.IconCode;

                // The data goes as the parameters of CMD.CLAN.CREATE, queued at Required priority.
                CloudScriptCommand cmd = new CloudScriptCommand()
                {
                    CommandKey = CMD.CLAN.CREATE,
                    Parameters = data
                };

                Network.PushCommand(cmd, Network.Priority.Required);
            }
        });
    }

    public void OnClanCreated(object result)
    {

    }

    public void OnClanInfoClick()
    {
        // _clanInfo is set only while the player is in a clan, by UpdateUI_ClanJoined, and
        // UpdateUI_ClanLeaved sets it back to null.
        ShowClainInfo(_clanInfo.Id);
    }

    //跳转全球公会排行榜
    public void OnClanLeaderboardClick()
    {
        GameObject go = Instantiate(_leaderboardPopupRef);
        Popup_LeaderBoardClan pLeaderBoard = go.GetComponent<Popup_LeaderBoardClan>();
        pLeaderBoard.Show();
    }

    //搜索公会
    //在搜索框输入关键词搜索公会
    public void OnSearchClick()
    {
        string searchText = _ifdSearch.text;
        // An empty box shows a warning instead of searching, so only Show lists with an empty key.
        if (!string.IsNullOrEmpty(searchText))
        {
            SearchClan(searchText);
        }
        else
        {
            Toast.Message("clan.info.warning_search_key");
        }
    }


    #endregion

    void OnClanItemSelected(string clanId)
    {
        ShowClainInfo(clanId);
    }

    //已加入公会显示
    void UpdateUI_ClanJoined()
    {
        // Caches the manager's clan so OnClanInfoClick can open its details. The score is
        // truncated to int for display.
        _clanInfo = _clanManager.ClanInfo;

        _tranClanInfo.gameObject.SetActive(true);
        _btnCreate.gameObject.SetActive(false);

        _txtClanName.text = _clanInfo.Name;
        _txtGlory.text = (int)_clanInfo.Score + "";
        _clanrender.Load(_clanInfo.IconCode);
    }

    //未加入公会显示
    void UpdateUI_ClanLeaved()
    {
        _clanInfo = null;

        _tranClanInfo.gameObject.SetActive(false);
        _btnCreate.gameObject.SetActive(true);
    }
}
