// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): each event is recorded in
// Engine.Analytics and printed, never sent.
using Engine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }

    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }

    public static class GameAnalytics
    {
        private const string Sdk = "GameAnalytics";

        // Starts the SDK: recorded like its events.
        public static void Initialize()
        {
            Analytics.Record(Sdk, "Initialize");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Analytics.Record(Sdk, "Progression", progressionStatus, progression01 + ":" + progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Analytics.Record(Sdk, "Progression", progressionStatus, progression01 + ":" + progression02 + ":" + progression03);
        }

        public static void NewDesignEvent(string eventName)
        {
            Analytics.Record(Sdk, "Design", eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Analytics.Record(Sdk, "Design", eventName, eventValue);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            // The receipt and signature are dropped here, whereas the real SDK sends them so the
            // purchase can be validated.
            Analytics.Record(Sdk, "Business", currency, amount, itemType, itemId, cartType);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Analytics.Record(Sdk, "Resource", flowType, currency, amount, itemType, itemId);
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            Analytics.Record(Sdk, "Error", severity, message);
        }
    }
}
