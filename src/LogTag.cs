/*
 * Shared tag names passed as the tag argument to Log. They end up in LogManager's tag list and the
 * overlay's tag dropdown. The fields are static but not readonly, so any code can reassign them.
 */
using UnityEngine;

public class LogTag
{
    public static string Login = "Login";
	public static string Battle = "Battle";
    public static string Scene = "Scene";
	public static string Skill = "Skill";
	public static string HeroState = "HeroState";
    public static string Anim = "Anim";
    public static string Performance = "Performance";
	public static string Resource = "Resource";
    public static string General = "General";
    public static string Replay = "Replay";
    public static string CloudScript = "CloudScript";
    public static string Campaign = "Campaign";
    public static string Network = "Network";
    public static string IAP = "IAP";
    public static string Achievement = "Achievement";
    public static string BattleLog = "BattleLog";
    public static string Ads = "Ads";
    public static string Test = "Test";
}
