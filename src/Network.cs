/*
 * The game's door to PlayFab, over PlayFabClient. It checks the connection every second: when it
 * is lost or comes back the listeners (PlayFabClient, which then sends its pending command again)
 * are told. A Required command is always handed on; a Skippable one is dropped while there is no
 * connection.
 */
using System;
using System.Collections.Generic;
using BRIVETO.PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public static class Network
{
    public enum Priority
    {
        Required,
        Skippable
    }

    private static readonly List<INetworkListener> _listeners =
        new List<INetworkListener> { PlayFabClient.Default };
    private static ClientTime _clock;
    private static bool _connected = true;

    public static void Login(string userName, bool gettingUserData, Action<LoginResult> callBack)
    {
        Watch();
        PlayFabClient.Login(userName, gettingUserData, callBack);
    }

    public static void GetTitleData(string[] keys, Action<Dictionary<string, string>> callBack)
    {
        Watch();
        PlayFabClient.GetTitleData(keys, callBack);
    }

    public static void PushCommand(CloudScriptCommand cmd, Priority priority = Priority.Required)
    {
        Watch();
        if (priority == Priority.Skippable && !IsReachable())
        {
            return;
        }
        PlayFabClient.PushCommand(cmd);
    }

    private static bool IsReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    private static void Watch()
    {
        if (_clock == null)
        {
            _clock = ClientTime.Instance;
            _clock.Register(CheckConnection, 1f);
        }
    }

    private static void CheckConnection(float dt)
    {
        bool connected = IsReachable();
        if (connected == _connected)
        {
            return;
        }
        _connected = connected;
        foreach (INetworkListener listener in _listeners)
        {
            if (connected)
            {
                listener.OnNetworkConnected();
            }
            else
            {
                listener.OnNetworkDisconnected();
            }
        }
    }
}
