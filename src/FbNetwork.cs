/*
 * Runs a named command on the game's cloud function: the data, with the command and the PlayFab
 * title added, is POSTed as JSON. The callback gets the reply text, or null when the request
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BRIVETO.Json;
using PlayFab;
using UnityEngine;

public static class FbNetwork
{
    public static void Execute(string cmd, Dictionary<string, object> data,
        Action<object> callBack = null)
    {
        data["Command"] = cmd;
        data["Server"] = PlayFabSettings.TitleId;
        var headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
        byte[] body = Encoding.UTF8.GetBytes(JsonWriter.Serialize(data));
        var request = new WWW(NetworkConfigs.Firebase.FunctionUrl, body, headers);

        Action<float> poll = null;
        poll = dt =>
        {
            if (!request.isDone)
            {
                return;
            }
            ClientTime.Instance.Unregister(poll);
            callBack?.Invoke(string.IsNullOrEmpty(request.error) ? request.text : null);
        };
        ClientTime.Instance.Register(poll, 0f);
    }
}
