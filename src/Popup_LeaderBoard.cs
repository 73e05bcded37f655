/*
 * Shows the single-player leaderboard when opened and can open a separate clan leaderboard popup
 * on top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_LeaderBoard : Popup
{
    [SerializeField] protected Transform _playercontent;
    [SerializeField] protected GameObject _playerTab;
    [SerializeField] private GameObject _popupLeaderboardClanRef;

    public override void Show()
    {
        base.Show();
        FillLeaderBoardDataSingle();
    }

    // The clan tab: the clans' ranking over this popup.
    public void OnClanTabClick()
    {
        Instantiate(_popupLeaderboardClanRef).GetComponent<Popup>().Show();
    }

    void FillLeaderBoardDataSingle()
    {
        DataManagement.Instance.LeaderboardManager.LoadSingleListAsync((list) =>
        {
            //First
            for (int i = 0; i < 10 && i < list.Count; i++)
            {
                var tabObj = Instantiate(_playerTab, _playercontent, false);
                var tab = tabObj.GetComponent<LeaderBoardPlayer>();
                tab.FillTabData(list[i], i);
            }

            //Remain
            StartCoroutine(FillLeaderBoardDataAsync(list));
        });
    }

    IEnumerator FillLeaderBoardDataAsync(List<LeaderboardPlayerData> list)
    {
        // Starts at ten because the callback already created rows 0 to 9; with ten or fewer
        // entries this loop does nothing.
        for (int i = 10; i < list.Count; i++)
        {
            var tabPlayer = Instantiate(_playerTab, _playercontent, false);
            var leaderboardPlayer = tabPlayer.GetComponent<LeaderBoardPlayer>();
            leaderboardPlayer.FillTabData(list[i], i);

            yield return new WaitForFixedUpdate();
        }
    }
}
