/*
 * Serializable holder for two doubles, Shielded and LastRaided.
 */
using UnityEngine;

[System.Serializable]
public class PlayfabUserProfile
{
    public double Shielded;
    public double LastRaided;
}
