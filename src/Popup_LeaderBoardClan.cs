/*
 * The world ranking of clans, opened from the clan screen: the clans by score, best first, from
 * ClanAction.GetLeaderboardAsync.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_LeaderBoardClan : Popup
{
    [SerializeField] private Transform _content;
    [SerializeField] private GameObject _clanItemUIRef;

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
        foreach (ClanSearchInfo info in clans)
        {
            ClanItemUI item = Instantiate(_clanItemUIRef, _content, false).GetComponent<ClanItemUI>();
            item.SetClainId(info.ClanId);
            item.SetName(info.Name);
            item.SetMemberQuantity(info.Total);
            item.SetGloryPoint(info.ClanPoints);
            item.SetIcon(info.IconCode);
        }
    }
}
