// The game server stand-in: rolls what a chest gives from title data "ChestInfo" (chest id ->
// {Gold, GoldVariant, CardCount, DifferentCard, RareRatio, EpicRatio, LegendRatio}, as the client's
// ChestInfo_Container exports it) and the card pool of title data "Cards" (card id -> {Rarity}),
// and gives it to the player.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Chests
    {
        static readonly string[] Rarities = { "Legendary", "Epic", "Rare", "Common" };
        static Random _random;

        // The chest's gold (Gold give or take GoldVariant) and CardCount cards: CardCount/RatioX of
        // each rarity (the fraction being the chance of one more), the rest common, spread over at
        // most DifferentCard cards. Null for a chest the table lacks.
        public static JArray Roll(CommandContext context, string chestId)
        {
            JObject info = Actions.TitleData(context, "ChestInfo")?[chestId] as JObject;
            if (info == null)
            {
                return null;
            }
            Random random = Random();
            var items = new JArray();
            int goldVariant = (int?)info["GoldVariant"] ?? 0;
            int gold = ((int?)info["Gold"] ?? 0) + random.Next(-goldVariant, goldVariant + 1);
            if (gold > 0)
            {
                items.Add(Item("Resource.Gold", gold));
            }

            int cardCount = (int?)info["CardCount"] ?? 0;
            var counts = new Dictionary<string, int>
            {
                { "Legendary", Count(cardCount, (double?)info["LegendRatio"] ?? 0, random) },
                { "Epic", Count(cardCount, (double?)info["EpicRatio"] ?? 0, random) },
                { "Rare", Count(cardCount, (double?)info["RareRatio"] ?? 0, random) }
            };
            counts["Common"] = Math.Max(0, cardCount - counts.Values.Sum());
            int different = Math.Max(1, (int?)info["DifferentCard"] ?? 1);

            JObject cards = Actions.TitleData(context, "Cards") ?? new JObject();
            var given = new Dictionary<string, int>();
            for (int r = 0; r < Rarities.Length; r++)
            {
                int count = counts[Rarities[r]];
                List<string> pool = Pool(cards, r);
                if (count <= 0 || pool.Count == 0)
                {
                    continue;
                }
                // The rarer cards come one kind each; the commons fill the kinds left.
                int kinds = r < Rarities.Length - 1 ? 1 : Math.Max(1, different - given.Count);
                kinds = Math.Min(Math.Min(kinds, pool.Count), count);
                List<string> picked = pool.OrderBy(id => random.Next()).Take(kinds).ToList();
                for (int i = 0; i < kinds; i++)
                {
                    int share = count / kinds + (i < count % kinds ? 1 : 0);
                    int held;
                    given.TryGetValue(picked[i], out held);
                    given[picked[i]] = held + share;
                }
            }
            foreach (KeyValuePair<string, int> card in given)
            {
                items.Add(Item(card.Key, card.Value));
            }
            return items;
        }

        // Gives the items rolled: gold and other resources to the profile, cards to the cards held.
        public static void Give(CommandContext context, JArray items, string purpose)
        {
            foreach (JToken item in items)
            {
                string id = (string)item["Id"];
                int quantity = (int)item["Qty"];
                if (id.StartsWith("Resource."))
                {
                    Actions.ChangeResource(context, id, quantity, purpose);
                }
                else
                {
                    Actions.AddCards(context, id, quantity);
                }
            }
        }

        public static JObject Item(string id, int quantity)
        {
            return new JObject { ["Id"] = id, ["Qty"] = quantity };
        }

        static int Count(int cardCount, double ratio, Random random)
        {
            if (ratio <= 0)
            {
                return 0;
            }
            double value = cardCount / ratio;
            return (int)value + (random.NextDouble() < value - (int)value ? 1 : 0);
        }

        // The cards of the rarity at index r, else of the next lower rarity that has some.
        static List<string> Pool(JObject cards, int r)
        {
            for (; r < Rarities.Length; r++)
            {
                string rarity = Rarities[r];
                List<string> pool = cards.Properties().Where(p => (string)p.Value["Rarity"] == rarity).Select(p => p.Name).ToList();
                if (pool.Count > 0)
                {
                    return pool;
                }
            }
            return new List<string>();
        }

        // Seeded by GAME_SEED (default 1) like the engine's Random, so runs repeat.
        static Random Random()
        {
            if (_random == null)
            {
                int seed;
                _random = new Random(int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed) ? seed : 1);
            }
            return _random;
        }
    }
}
