/*
 * Runs the clan screen: the player's own clan summary or a create button, a clan leaderboard, and
 * a name search. Show takes the ClanManager from DataManagement and registers joined, updated and
 * left listeners that switch the summary. Close removes those listeners, so Show must run before
 * Close. Search results and leaderboard entries become instantiated rows, and picking a search row
 * or the own-clan summary opens Popup_ClanDetail.
 */
using System.Collections.Generic;
using BRIVETO.PlayFab;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Clan : Popup
{
	[Header("Leaderboard")]
	[SerializeField] private GameObject _leaderboardTabRef;
	[SerializeField] private Transform _leaderboardContent;

	[Header("References")]
	[SerializeField] private GameObject _popupClanDetailRef;
	[SerializeField] private GameObject _popupCreateClanRef;
	[SerializeField] private GameObject _clanItemUIRef;

	[Header("Components")]
	[SerializeField] private Transform _searchContent;
	[SerializeField] private InputField _ifdSearch;
	[SerializeField] private Transform _tranClanInfo;
	[SerializeField] private Button _btnCreate;
	[SerializeField] private Text _txtClanName;
	[SerializeField] private TMProUGUIText _txtGlory;

	private ClanInfo _clanInfo;

	private ClanManager _clanManager;

	void Update()
	{

	}

	public override void Close()
	{
		base.Close();

		// Uses the _clanManager set in Show and removes the same method groups that Show
		// registered.
		this._clanManager.RemoveClanJoinedListener(OnClanJoined);
		this._clanManager.RemoveClanUpdatedListener(OnClanUpdated);
		this._clanManager.RemoveClanLeavedListener(OnClanLeaved);
	}

	public override void Show()
	{
		base.Show();

		this._clanManager = DataManagement.Instance.ClanManager;
		this._clanManager.SetClanJoinedListener(OnClanJoined);
		this._clanManager.SetClanUpdatedListener(OnClanUpdated);
		this._clanManager.SetClanLeavedListener(OnClanLeaved);

		// Chooses the initial summary state; later changes arrive through the listeners.
		if (this._clanManager.HasClan)
		{
			UpdateUI_ClanJoined();
		}
		else
		{
			UpdateUI_ClanLeaved();
		}

		ShowLeaderboard();
	}

	public void ShowLeaderboard()
	{
		//Load leaderboard
		ClanAction.GetLeaderboardAsync((list) =>
		{
			for (int i = 0; i < list.Count; i++)
			{
				ClanSearchInfo info = list[i];
				LeaderboardClanData data = new LeaderboardClanData(info);
				var tabObj = Instantiate(_leaderboardTabRef, _leaderboardContent, false);
				var tab = tabObj.GetComponent<LeaderboardClan>();
				tab.FillTabData(data, i);
			}
		});
	}

	private void AddSearch(List<ClanSearchInfo> searchInfos)
	{
		// Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
		// walks the old rows by index.
		for (int i = 0; i < _searchContent.childCount; i++)
		{
			Transform child = _searchContent.GetChild(i);
			Destroy(child.gameObject);
		}

		// Each result row reports its clan id back through OnClanItemSelected.
		for (int i = 0; i < searchInfos.Count; i++)
		{
			ClanSearchInfo searchInfo = searchInfos[i];
			GameObject obj = Instantiate(_clanItemUIRef, _searchContent, false);
			ClanItemUI item = obj.GetComponent<ClanItemUI>();
			item.SetItemSelected(OnClanItemSelected);

			item.SetClainId(searchInfo.ClanId);
			item.SetName(searchInfo.Name);
			item.SetMemberQuantity(searchInfo.Total);
			item.SetGloryPoint(searchInfo.ClanPoints);
			item.SetIcon(searchInfo.IconCode);
		}
	}

	private void ShowClainInfo(string clanId)
	{
		// The detail popup is parented to this popup's parent, so it sits beside this popup rather
		// than inside it.
		GameObject popObj = Instantiate(_popupClanDetailRef, base.transform.parent, false);
		Popup_ClanDetail pclan = popObj.GetComponent<Popup_ClanDetail>();
		pclan.Show(clanId);
	}

	private void OnClanJoined(string clanId)
	{
		UpdateUI_ClanJoined();
	}

	private void OnClanUpdated()
	{

	}

	private void OnClanLeaved()
	{
		UpdateUI_ClanLeaved();
	}

	#region Component listeners

	public void OnCreateClanClick()
	{
		GameObject popObj = Instantiate(_popupCreateClanRef);
		Popup_ClanSetting popClan = popObj.GetComponent<Popup_ClanSetting>();
		// Passing null opens the settings popup for a new clan; a null result means nothing is
		// sent.
		popClan.Show(null, (newClanInfo) =>
		{
			if (newClanInfo != null)
			{
				// Sends CREATE with the entered fields and a fixed Location of "0"; OnClanCreated
				// receives the reply and does nothing with it.
				CloudScriptCommand cmd = new CloudScriptCommand()
				{
					//Action
					CommandKey = CMD.CLAN.CREATE,
					Parameters = new Dictionary<string, string>() {
						{ "ClanName", newClanInfo.Name },
						{ "Type", newClanInfo.Type.ToString() },
						{ "GloryReq", newClanInfo.GloryReq.ToString() },
						{ "Location", "0" },
						{ "IconCode", newClanInfo.IconCode },
						{ "Descriptions", newClanInfo.Descriptions }
					},
					CallBack = OnClanCreated
				};
				PlayFabClient.PushCommand(cmd);
			}
		});
	}

	public void OnClanCreated(object result)
	{
	}

	public void OnClanInfoClick()
	{
		// _clanInfo is set only in UpdateUI_ClanJoined, so this works only while the player has a
		// clan.
		ShowClainInfo(this._clanInfo.Id);
	}

	public void OnSearchClick()
	{
		string keyword = this._ifdSearch.text;
		ClanAction.SearchNameAsync(keyword, (searchResult) =>
		{
			AddSearch(searchResult);
		});
	}

	private void OnClanItemSelected(string clanId)
	{
		ShowClainInfo(clanId);
	}

	#endregion

	private void UpdateUI_ClanJoined()
	{
		// Caches the manager's clan so that OnClanInfoClick can open it later.
		this._clanInfo = this._clanManager.ClanInfo;

		_tranClanInfo.gameObject.SetActive(true);
		_btnCreate.gameObject.SetActive(false);

		_txtClanName.text = _clanInfo.Name;
		_txtGlory.text = _clanInfo.Points.ToString();
	}

	private void UpdateUI_ClanLeaved()
	{
		this._clanInfo = null;

		_tranClanInfo.gameObject.SetActive(false);
		_btnCreate.gameObject.SetActive(true);
	}
}
