// The game server stand-in: "Cmd.Raid.Scout" (History: a JSON array of the players already shown)
// finds an opponent for an arena raid: of the other players with a defence army and not in the
// history (the whole list again once all were shown), the one nearest in glory. The stakes come
// from title data "Raid": the gold to win is LootRate of the opponent's gold, and the glory won
// (WinGp) or lost (LoseGp) is Gp moved by the glory gap / GpStep, at least MinGp. The reply's Data
// is {ScoutData: {Attack, Defence (profiles {Id, Name, Gp, Lvl}), Resource: {Gold}, WinGp, LoseGp},
// ArmyData: the opponent's defence army}; the scout is kept for Cmd.Raid.Start.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class RaidScout : Command
    {
        public const string RaidKey = "Raid";

        public override string Name { get { return "Cmd.Raid.Scout"; } }

        public override void Run(CommandContext context)
        {
            var history = new List<string>();
            string historyText = context.Param("History");
            if (!string.IsNullOrEmpty(historyText))
            {
                history.AddRange(JArray.Parse(historyText).ToObject<List<string>>());
            }

            Account player = context.Player;
            List<Account> armed = context.Server.Accounts.FindAll(a => a.PlayFabId != player.PlayFabId && a.GetRecord("Army.Defence") != null);
            List<Account> fresh = armed.FindAll(a => !history.Contains(a.PlayFabId));
            List<Account> candidates = fresh.Count > 0 ? fresh : armed;
            if (candidates.Count == 0)
            {
                context.Fail("No opponent to scout");
                return;
            }

            JObject attacker = ShortProfile(player);
            int glory = (int)attacker["Gp"];
            candidates.Sort((a, b) => Math.Abs((int)ShortProfile(a)["Gp"] - glory).CompareTo(Math.Abs((int)ShortProfile(b)["Gp"] - glory)));
            Account defender = candidates[0];
            JObject defence = ShortProfile(defender);

            JObject settings = Actions.TitleData(context, "Raid") ?? new JObject();
            int gap = ((int)defence["Gp"] - glory) / Math.Max(1, (int?)settings["GpStep"] ?? 1);
            int gp = (int?)settings["Gp"] ?? 0;
            int minGp = (int?)settings["MinGp"] ?? 0;
            int defenderGold = (int?)defender.GetRecord("Profile.Default")?["Resource"]?["Gold"] ?? 0;
            var scoutData = new JObject
            {
                ["Attack"] = attacker,
                ["Defence"] = defence,
                ["Resource"] = new JObject { ["Gold"] = (int)(defenderGold * ((double?)settings["LootRate"] ?? 0)) },
                ["WinGp"] = Math.Max(minGp, gp + gap),
                ["LoseGp"] = Math.Max(minGp, gp - gap)
            };
            JToken army = defender.GetRecord("Army.Defence");

            player.InternalData[RaidKey] = new JObject { ["Target"] = defender.PlayFabId, ["ScoutData"] = scoutData }.ToString(Formatting.None);
            context.Data = new JObject { ["ScoutData"] = scoutData, ["ArmyData"] = army };
        }

        // The profile a battle log shows of one side.
        public static JObject ShortProfile(Account account)
        {
            JObject profile = account.GetRecord("Profile.Default") as JObject ?? new JObject();
            return new JObject
            {
                ["Id"] = account.PlayFabId,
                ["Name"] = (string)profile["Name"] ?? account.DisplayName,
                ["Gp"] = (int?)profile["Gp"] ?? 0,
                ["Lvl"] = (int?)profile["Lvl"] ?? 1
            };
        }
    }
}
