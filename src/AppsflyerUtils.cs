/*
 * Reports game events to the AppsFlyer attribution service. Initialize sets the key and app id and
 * starts the SDK. Each other method builds a dictionary of string values and sends it as a named
 * rich event. Tutorial and campaign events use `af_content_id` to tell their cases apart.
 */
using System.Collections.Generic;
using System.Globalization;

public class AppsflyerUtils
{
    public static void Initialize()
    {
        AppsFlyer.setAppsFlyerKey(Configs.APPSFLYER_KEY);
        AppsFlyer.setAppID(Configs.APPSFLYER_ANDROID_PACKAGE);
        // The second argument is the name of the object the SDK sends its callbacks to.
        AppsFlyer.init(Configs.APPSFLYER_KEY, "AppsFlyerTrackerCallbacks");
    }

    public static void Track_IAP(string shopType, string productId, float price)
    {
        // All event values are strings, so numbers are turned into text before being added.
        Dictionary<string, string> eventValues = new Dictionary<string, string>();

        eventValues.Add("af_content_id", productId);
        eventValues.Add("af_content_type", shopType);
        // The currency is fixed, so the caller must pass the price in US dollars.
        eventValues.Add("af_currency", "USD");
        eventValues.Add("af_revenue", price.ToString(CultureInfo.InvariantCulture));
        // Each call reports exactly one unit bought.
        eventValues.Add("af_quantity", "" + 1);

        AppsFlyer.trackRichEvent("af_purchase", eventValues);
    }
    public static void Ads_ViewValue(float ecpm)
    {
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("ecpm", ecpm.ToString(CultureInfo.InvariantCulture));
        AppsFlyer.trackRichEvent("af_ad_ecpm", eventValue);
        // Each call records two events: the eCPM value and then a plain view event with no values.
        AppsFlyer.trackEvent("af_ad_view", string.Empty);
    }
    public static void Tutorial_First_City()
    {
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        // Both tutorial methods send the same event name and differ only in this content id.
        eventValue.Add("af_content_id", "city");
        AppsFlyer.trackRichEvent("af_tutorial_completion", eventValue);
    }
    public static void Tutorial_First_Raid()
    {
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("af_content_id", "raid");
        AppsFlyer.trackRichEvent("af_tutorial_completion", eventValue);
    }
    public static void Campaign_Start(string campaignId)
    {
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("af_content_id", campaignId);
        AppsFlyer.trackRichEvent("af_campaign_start", eventValue);
    }
    public static void Campaign_Completed(string campaignId)
    {
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("af_content_id", campaignId);
        AppsFlyer.trackRichEvent("af_campaign_completed", eventValue);
    }
}
