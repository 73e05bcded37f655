/*
 * Fetches a character's read-only data from PlayFab and turns each entry into a BattleLogData,
 * keyed as on the server. It then reports success or failure through the optional callback.
 */
using PlayFab;
using PlayFab.ClientModels;
using BRIVETO.Json;
using BRIVETO.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class BattleLogLoader
{
    public static void LoadDataAsync(string catalogId, IDictionary<string, BattleLogData> dict, Action<bool> callBack = null)
    {
        var request = new GetCharacterDataRequest()
        {
            CharacterId = catalogId
        };

        PlayFabClientAPI.GetCharacterReadOnlyData(request, (result) =>
        {
            foreach (var ky in result.Data.Keys)
            {
                var value = result.Data[ky].Value;

                // Values are decoded with Encoder.Read before parsing; an existing key in dict is
                // replaced, and entries the server lacks are kept.
                dict[ky] = JsonParser.Parse<BattleLogData>(Encoder.Read(value));
                dict[ky].AttackDate = TimeConverter.TotalTicks(ky);
            }
            if (callBack != null)
            {
                callBack(true);
            }
        }, (error) =>
        {
            if (callBack != null)
            {
                callBack(false);
            }
        });
    }
}
