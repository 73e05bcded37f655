/*
 * Loads the public data of clans for the screens that show them: LoadClanInfo reads a clan from
 * the database and answers it, or null when no clan has that id.
 */
using System;

public class ProfileManager : IManager
{
    public void LoadClanInfo(string clanId, Action<ClanInfo> callback)
    {
        ClanInfo clanInfo = new ClanInfo(clanId);
        clanInfo.LoadAsync((success) =>
        {
            if (callback != null)
            {
                callback(success ? clanInfo : null);
            }
        });
    }
}
