/*
 * Shows one player's profile and stats. Show either loads the profile by member and clan id or
 * takes one directly. Both overloads store the profile and its Stats before calling RefreshUI,
 * which reads both and needs both set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup_MemberDetail : Popup
{
	//Player info
	[SerializeField] private Text _txtPlayerName;
	[SerializeField] private TMProUGUIText _txtPlayerTag;
	[SerializeField] private TMProUGUIText _txtPlayerGlory;
	[SerializeField] private Text _txtClanName;
	[SerializeField] private TMProUGUIText _txtClanGlory;
	[SerializeField] private TextMeshProUGUI _txtRaid;
	[SerializeField] private TextMeshProUGUI _txtDefend;
	[SerializeField] private TextMeshProUGUI _txtCard;
	[SerializeField] private TextMeshProUGUI _txtHighestGlory;
	[SerializeField] private TextMeshProUGUI _txtDonation;
	[SerializeField] private TextMeshProUGUI _txtThreeCrown;

	private PlayerPreviewProfile _profile;

	private PlayerStatsData _stats;

	public void Show(string memberId, string clanId)
	{
		base.Show();

		// The UI stays unfilled until the profile load calls back.
		PlayerPreviewProfile.LoadAsync(memberId, clanId, (profile) =>
		{
			this._profile = profile;
			this._stats = profile.Stats;
			RefreshUI();
		});
	}

	public void Show(PlayerPreviewProfile profile)
	{
		base.Show();

		this._profile = profile;
		this._stats = profile.Stats;
		RefreshUI();
	}

	private void RefreshUI()
	{
		//My info
		_txtPlayerName.text = _profile.Name;
		// The tag field shows the raw PlayerId.
		_txtPlayerTag.text = _profile.PlayerId;
		_txtPlayerGlory.text = _profile.Gp.ToString();
		_txtClanName.text = _profile.ClanName;

		// Without clan info, _txtClanGlory is cleared.
		if (_profile.ClanInfo != null)
		{
			_txtClanGlory.text = _profile.ClanInfo.Points.ToString();
		}
		else
		{
			_txtClanGlory.text = string.Empty;
		}

		//Stats
		_txtRaid.text = _stats.CaravanRaided.ToString();
		_txtDefend.text = _stats.CaravanDefenfed.ToString();
		// The card count is always shown as 0; no profile field is read for it.
		_txtCard.text = "0";
		_txtHighestGlory.text = _stats.HighestPoint.ToString();
		_txtDonation.text = _stats.TotalDonations.ToString();
		_txtThreeCrown.text = _stats.ThreeCrownWins.ToString();
	}
}
