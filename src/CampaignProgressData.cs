/*
 * A campaign record with its score and a flag for whether its three-star reward was claimed.
 */
using System;
using BRIVETO.DataCache;
using BRIVETO.Json;
using UnityEngine;

[System.Serializable]
public class CampaignProgressData : BaseServerData
{
    public int Score;
    public bool Reward3StarClaimed;
}
