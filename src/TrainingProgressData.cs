/*
 * A CampaignProgressData kept under its own type; TrainingManager reads its Score as crowns.
 */
using UnityEngine;

public class TrainingProgressData : CampaignProgressData {
    public TrainingProgressData() : base() { }
}
