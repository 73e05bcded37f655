/*
 * Which parts of the main HUD show. Each value is one whole layout; callers never combine them.
 */
public enum MainHudDisplayFlag
{
    Hidden,
    ShowCity,
    ShowCampaign,
    ShowCampaignTut1,
    ShowAllBar,
    ShowResourceBar,
    ShowResourceBarWithLevel,
    ShowOnlyResource,
    ShowOnlyResourceNoKey,
    Bar_Level
}
