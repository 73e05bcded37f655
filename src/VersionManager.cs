/*
 * Reads the "CONFIGS" node once from the default Firebase database and stores the named server's
 * maintenance window and the Android minimum build. It then compares that minimum with the build
 * number bundled as a resource. Wait for the callback to report true before reading
 * ClientUpdateNeeded or ServerInMaintenance, because their inputs are set only there.
 */
using System;
using Firebase.Database;
using Firebase.Extensions;
using BRIVETO;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using BRIVETO.Utility;
using UnityEngine;

public class VersionManager
{
    public string MaintenanceDateString { get; private set; }
    public double MaintenanceDate => TimeConverter.TotalTicks(MaintenanceDateString);
    public double MaintenanceDuration { get; private set; }


    public int MinAcceptedBuild { get; private set; }
    public int ClientBuild { get; private set; }

    public bool ClientUpdateNeeded => ClientBuild < MinAcceptedBuild;

    /// <summary>
    /// Both ends are exclusive: with a start of 100 and a duration of 50, this is true only for 100
    /// &lt; now &lt; 150.
    /// </summary>
    public bool ServerInMaintenance => MaintenanceDate < ServerTime.Now && ServerTime.Now < MaintenanceDate + MaintenanceDuration;

    public void CheckVersionAsync(string serverId, Action<bool> callback)
    {
        FirebaseDatabase.DefaultInstance
            .GetReference("CONFIGS")
            .GetValueAsync().ContinueWithOnMainThread(result =>
        {
            // On cancel or fault, false is reported and no property changes.
            if(result.IsCanceled || result.IsFaulted)
            {
                callback?.Invoke(false);
                return;
            }

            var snapshot = result.Result;
            var contain = snapshot.GetRawJsonValue();
            var reader = new JsonReader(contain);

            // The server key is matched in upper case, so "eu" reads SERVER/EU.
            var timeStr = reader.Get("SERVER").Get(serverId.ToUpper()).GetString("MaintenanceDate");
            MaintenanceDateString = timeStr;
            MaintenanceDuration = reader.Get("SERVER").Get(serverId.ToUpper()).GetFloat("MaintenanceDuration");

            IntValueAsset versionToPush = null;

            MinAcceptedBuild = reader.Get("CLIENT").Get("ANDROID").GetInt("MinAcceptedBuild");
            versionToPush = Resources.Load<IntValueAsset>("ClientVersions/VERSION_ANDROID");

            if(versionToPush != null)
            {
                ClientBuild = versionToPush.Value;
            }
            else
            {
                // A missing asset gives build 0, which is below any positive minimum, so
                // ClientUpdateNeeded becomes true.
                ClientBuild = 0;
            }

            callback?.Invoke(true);
        });

    }
}
