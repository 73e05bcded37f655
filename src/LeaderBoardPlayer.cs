/*
 * One row of the player leaderboard: the rank (the 0-based index shown from 1), the player's name,
 * clan and points. The local player's own row shows its mark.
 */
using BRIVETO.Utility;
using TMPro;
using UnityEngine;

public class LeaderBoardPlayer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _txtRank;
    [SerializeField] private TextMeshProUGUI _txtName;
    [SerializeField] private TextMeshProUGUI _txtClan;
    [SerializeField] private TextMeshProUGUI _txtPoint;
    [SerializeField] private GameObject _ownMark;

    public void FillTabData(LeaderboardPlayerData data, int index)
    {
        _txtRank.text = (index + 1) + ".";
        _txtName.text = data.Name;
        _txtClan.text = data.ClanName;
        _txtPoint.text = Formatter.NumberToString(data.Point, " ");
        _ownMark.SetActive(data.Id == Player.Default.PlayerId);
    }
}
