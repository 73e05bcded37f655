/*
 * The daily bonus: the player's "Daily201901" record, a RepeatRewardData whose NextClaimDate says
 * when the next claim opens. Refresh reads the record again from the server into the player's
 * data and answers whether the server answered; a player without the record is left without it,
 * and on failure the stored copy stays.
 */
using System;
using BRIVETO.PlayFab;
using PlayFab.ClientModels;

public class DailyBonusManager
{
    /// <summary>
    /// The record's id, which is also the read-only data key (its catalog) holding it.
    /// </summary>
    public const string RewardId = "Daily201901";

    private static DailyBonusManager _instance;

    public static DailyBonusManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DailyBonusManager();
            }
            return _instance;
        }
    }

    public void Refresh(Action<bool> callback)
    {
        PlayFabClient.Login(Player.Default.LoginId, true, (result) =>
        {
            bool success = result != null;
            UserDataRecord record;
            if (success && result.InfoResultPayload.UserReadOnlyData.TryGetValue(RewardId, out record))
            {
                Player.Default.Data.UpdateData(RewardId, record.Value);
            }
            if (callback != null)
            {
                callback(success);
            }
        });
    }
}
