// Stand-in for the AppsFlyer SDK: its settings are kept and each tracked event is recorded in
// Engine.Analytics and printed, never sent.
using System.Collections.Generic;
using Engine;

public static class AppsFlyer
{
    private const string Sdk = "AppsFlyer";
    private static string _devKey;
    private static string _appId;

    public static void setAppsFlyerKey(string key)
    {
        _devKey = key;
    }

    public static void setAppID(string appleAppId)
    {
        _appId = appleAppId;
    }

    // callbackObject names the GameObject that would get the SDK's callbacks; none come here.
    public static void init(string devKey, string callbackObject)
    {
        _devKey = devKey;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Analytics.Record(Sdk, eventName, eventValues);
    }

    public static void trackEvent(string eventName, string eventValue)
    {
        Analytics.Record(Sdk, eventName, eventValue);
    }
}
