/*
 * The local player's clan donation counter: the cards donated since the last daily reset, and the
 * server time (ms) of the next reset. ChatContentRequestCard.CheckDonate resets and checks it;
 * ClanDonationClient.DonateCard counts each donation.
 */
using System;

[Serializable]
public class FirebasePlayerProfile
{
    public int DailyDonated;
    public double NextResetDonateDate;
}
