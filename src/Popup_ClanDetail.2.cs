/*
 * Shows one clan's details and member list, and offers join, leave and settings actions depending
 * on the player's own clan. Either Show overload registers a joined listener on the ClanManager
 * and fills the UI through RefreshUI. One overload loads the clan by id, and the other takes a
 * ClanInfo plus an optional close callback. Close unregisters the listener and then runs that
 * callback. Edits go out as server commands and joins or leaves as ClanAction calls, while
 * OnClan_Joined redraws the popup when membership changes.
 */
using System;
using System.Collections.Generic;
using BRIVETO.PlayFab;
using BRIVETO.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup_ClanDetail : Popup
{
	[SerializeField] private Button _btnJoin;
	[SerializeField] private Button _btnLeave;
	[SerializeField] private Button _btnSettings;
	[SerializeField] private Text _txtName;
	[SerializeField] private Text _txtDescription;
	[SerializeField] private TextMeshProUGUI _txtType;
	[SerializeField] private TextMeshProUGUI _txtLocation;
	[SerializeField] private TextMeshProUGUI _txtTag;
	[SerializeField] private TMProUGUIText _txtPoint;
	[SerializeField] private TMProUGUIText _txtDonate;
	[SerializeField] private TMProUGUIText _txtRequirePoint;
	[SerializeField] private TMProRichText _txtMembers;
	[SerializeField] private ClanIconRenderer _clanIcon;

	[Header("References")]
	[SerializeField] private GameObject _popupClanSettingRef;
	[SerializeField] private GameObject _popMemberDetailRef;
	[SerializeField] private GameObject _clanMemberItemUIRef;
	[SerializeField] private Transform _memberContent;

	private ClanInfo _clanInfo;

	private ClanManager _clanManager;

	private Action _closeCallback;

	public void Show(string clanId)
	{
		base.Show();

		this._clanManager = DataManagement.Instance.ClanManager;
		this._clanManager.SetClanJoinedListener(OnClan_Joined);

		ClanInfo info = new ClanInfo(clanId);
		// The UI is filled only when loading succeeds; on failure _clanInfo stays unset and
		// RefreshUI does not run.
		info.LoadAsync((succeed) =>
		{
			if (succeed)
			{
				this._clanInfo = info;
				RefreshUI();
			}
		});
	}

	public void Show(ClanInfo clanInfo, Action closeCallback = null)
	{
		base.Show();

		this._clanManager = DataManagement.Instance.ClanManager;
		this._clanInfo = clanInfo;
		this._closeCallback = closeCallback;
		this._clanManager.SetClanJoinedListener(OnClan_Joined);
		RefreshUI();
	}

	public override void Close()
	{
		base.Close();

		this._clanManager.RemoveClanJoinedListener(OnClan_Joined);

		if (this._closeCallback != null)
		{
			this._closeCallback();
		}
	}

	private void RefreshUI()
	{
		// Does nothing until a clan is set, which covers the gap before LoadAsync returns.
		if (_clanInfo != null)
		{
			_txtName.text = _clanInfo.Name;
			_txtDescription.text = _clanInfo.Descriptions;
			_txtType.text = _clanInfo.Type.ToString();
			_txtLocation.text = _clanInfo.Location.ToString();
			_txtTag.text = _clanInfo.Id;

			_txtPoint.text = _clanInfo.Points.ToString();
			_txtRequirePoint.text = _clanInfo.GloryReq.ToString();
			// Passes the member count and Configs.MaxClanMember as two separate values, e.g. 12
			// and the configured maximum.
			_txtMembers.texts = new string[]{ _clanInfo.Members.Count.ToString(), Configs.MaxClanMember.ToString() };

			_clanIcon.Load(_clanInfo.IconCode);

			// Removes earlier rows, then adds one row to _memberContent per member.
			foreach (Transform child in _memberContent)
			{
				Destroy(child.gameObject);
			}
			foreach (var item in _clanInfo.Members)
			{
				MemberBasicInfo basic = item.Value;
				AddMember(basic);
			}

			//Update button
			ClanInfo myClan = DataManagement.Instance.ClanManager.ClanInfo;
			// Button states: without a clan only Join shows; in another clan none show; in this
			// clan Leave shows.
			if (myClan == null)
			{
				_btnJoin.gameObject.SetActive(true);
				_btnLeave.gameObject.SetActive(false);
				_btnSettings.gameObject.SetActive(false);
			}
			else if (myClan != null && myClan.Id != _clanInfo.Id)
			{
				_btnJoin.gameObject.SetActive(false);
				_btnLeave.gameObject.SetActive(false);
				_btnSettings.gameObject.SetActive(false);
			}
			else if (myClan != null && myClan.Id == _clanInfo.Id)
			{
				_btnJoin.gameObject.SetActive(false);
				_btnLeave.gameObject.SetActive(true);

				//Check role to show button settings
				MemberBasicInfo member = myClan.Members[Player.Default.PlayerId];
				if (member.Role != ClanRole.Leader && member.Role != ClanRole.CoLeader)
				{
					_btnSettings.gameObject.SetActive(false);
				}
			}
		}
	}

	#region Component listener

	public void OnEditClick()
	{
		GameObject popObj = Instantiate(_popupClanSettingRef);
		Popup_ClanSetting popClan = popObj.GetComponent<Popup_ClanSetting>();
		popClan.Show(_clanInfo, (newClanInfo) =>
		{
			// A null result is treated as cancelled, and nothing is sent.
			if (newClanInfo == null)
			{
				return;
			}

			//Apply change
			ClanInfo oldClanInfo = _clanManager.ClanInfo;

			// Collects only the fields that differ from the manager's current clan. For example,
			// changing just the description yields one Descriptions entry, and with no changes no
			// EDIT command is pushed.
			Dictionary<string, string> parameter = new Dictionary<string, string>();
			if (oldClanInfo.Descriptions != newClanInfo.Descriptions)
			{
				parameter["Descriptions"] = newClanInfo.Descriptions;
			}

			if (oldClanInfo.GloryReq != newClanInfo.GloryReq)
			{
				parameter["GloryReq"] = newClanInfo.GloryReq.ToString();
			}

			if (oldClanInfo.Type != newClanInfo.Type)
			{
				parameter["Type"] = newClanInfo.Type.ToString();
			}

			if (oldClanInfo.IconCode != newClanInfo.IconCode)
			{
				parameter["IconCode"] = newClanInfo.IconCode;
			}

			if (parameter.Count > 0)
			{
				CloudScriptCommand cmd = new CloudScriptCommand()
				{
					//Action
					CommandKey = CMD.CLAN.EDIT,
					Parameters = parameter
				};
				PlayFabClient.PushCommand(cmd);
			}
		});
	}

	public void OnJoinClick()
	{
		ClanInfo myclan = _clanManager.ClanInfo;
		if (myclan == null)
		{
			// Hides Join before the request is made; the reply handler is empty, so the redraw
			// comes from OnClan_Joined when the manager reports the join.
			_btnJoin.gameObject.SetActive(false);

			ClanAction.Join(_clanInfo.Id, (result) =>
			{
			});
		}
	}

	public void OnLeaveClick()
	{
		ClanInfo myclan = _clanManager.ClanInfo;
		// Leaving is allowed only from the popup of the player's own clan; the buttons switch back
		// once the reply arrives, whatever its result.
		if (myclan != null && _clanInfo != null && myclan.Id == _clanInfo.Id)
		{
			ClanAction.Leave(_clanInfo.Id, (result) =>
			{
				_btnLeave.gameObject.SetActive(false);
				_btnJoin.gameObject.SetActive(true);
				_btnSettings.gameObject.SetActive(false);
			});
		}
	}

	public void OnInviteClick()
	{
	}

	public void OnMessageClick()
	{

	}

	#endregion

	private void OnClan_Joined(string clanId)
	{
		// Redraws with the current _clanInfo, so the button states follow the new membership.
		this.RefreshUI();
	}

	private void AddMember(MemberBasicInfo memberInfo)
	{
		// Each row reports its member id through OnMemberSelected.
		GameObject obj = Instantiate(_clanMemberItemUIRef, _memberContent, false);
		ClanMember_ItemUI item = obj.GetComponent<ClanMember_ItemUI>();
		item.SetId(memberInfo.Id);
		item.SetName(memberInfo.Name);
		item.SetGlory(memberInfo.GloryPoint);
		item.SetRole(memberInfo.Role.ToString());
		item.SetDonated(memberInfo.Donated);
		item.SetSelectedListener(OnMemberSelected);
	}

	private void OnMemberSelected(string memberId)
	{
		GameObject obj = Instantiate(_popMemberDetailRef);
		Popup_MemberDetail member = obj.GetComponent<Popup_MemberDetail>();
		// Passes this clan's id along with the member id, so Popup_MemberDetail loads the profile
		// with both ids.
		member.Show(memberId, _clanInfo.Id);
	}
}
