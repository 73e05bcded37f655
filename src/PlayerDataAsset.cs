/*
 * The player's data kept as an asset. Player.SyncDataAsync sends it whole, as its JSON text, with
 * "Cmd.Player.Sync".
 */
using UnityEngine;

public class PlayerDataAsset : ScriptableObject
{
    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}
