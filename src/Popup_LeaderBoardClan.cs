/*
 * The world ranking of clans, opened from the clan screen: the clans by score, best first, from
 * ClanAction.GetLeaderboardAsync, one LeaderboardClan row each; also the clan tab of the leaderboard.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_LeaderBoardClan : Popup
{
    [SerializeField] private Transform _content;
    [SerializeField] private GameObject _leaderboardClanRef;

    public override void Show()
    {
        base.Show();
        ClanAction.GetLeaderboardAsync(OnLeaderboardLoaded);
    }

    private void OnLeaderboardLoaded(List<ClanSearchInfo> clans)
    {
        if (this == null)
        {
            return;
        }
        for (int i = 0; i < clans.Count; i++)
        {
            LeaderboardClan row = Instantiate(_leaderboardClanRef, _content, false).GetComponent<LeaderboardClan>();
            row.FillTabData(new LeaderboardClanData(clans[i]), i);
        }
    }
}
