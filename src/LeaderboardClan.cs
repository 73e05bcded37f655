/*
 * One row of the clan leaderboard: the rank (the 0-based index shown from 1), the clan's icon, name,
 * member count and points.
 */
using BRIVETO.Utility;
using TMPro;
using UnityEngine;

public class LeaderboardClan : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _txtRank;
    [SerializeField] private ClanIconRenderer _clanIcon;
    [SerializeField] private TextMeshProUGUI _txtName;
    [SerializeField] private TextMeshProUGUI _txtMembers;
    [SerializeField] private TextMeshProUGUI _txtPoint;

    public void FillTabData(LeaderboardClanData data, int index)
    {
        _txtRank.text = (index + 1) + ".";
        _clanIcon.Load(data.ClanIconCode);
        _txtName.text = data.ClanName;
        _txtMembers.text = data.MemberCount + "/" + Configs.MaxClanMember;
        _txtPoint.text = Formatter.NumberToString(data.Point, " ");
    }
}
