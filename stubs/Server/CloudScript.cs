// The game server stand-in: PlayFab cloud-script functions ("Execute" runs the "Cmd.*" commands).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class CloudScript
    {
        static Dictionary<string, Command> _commands;

        // Runs a function for player; the answer becomes the client's FunctionResult.
        public static JObject Run(GameServer server, Account player, string functionName, JObject args)
        {
            return server.Run(() =>
            {
                switch (functionName)
                {
                    case "Execute":
                        return Execute(server, player, args);
                    case "GetBattleTest":
                        return GetBattleTest(server);
                    case "UpdateBattleResult":
                        return UpdateBattleResult(server, args);
                }
                throw new ServerException("CloudScriptNotFound", "No cloud script function " + functionName);
            });
        }

        static JObject Execute(GameServer server, Account player, JObject args)
        {
            if (_commands == null)
            {
                var commands = new Dictionary<string, Command>();
                foreach (Type type in typeof(Command).Assembly.GetTypes())
                {
                    if (type.IsSubclassOf(typeof(Command)) && !type.IsAbstract)
                    {
                        var command = (Command)Activator.CreateInstance(type);
                        commands[command.Name] = command;
                    }
                }
                _commands = commands;
            }

            var context = new CommandContext(server, player, args);
            Command handler;
            if (_commands.TryGetValue(context.Param("Command") ?? string.Empty, out handler))
            {
                handler.Run(context);
            }
            else
            {
                context.Fail("Unknown command " + context.Param("Command"));
            }
            return context.Reply();
        }

        // The balance test's battles: each call pits one player's attack army against the next
        // player's defence, in the order of the accounts, until they run out.
        static JObject GetBattleTest(GameServer server)
        {
            var armed = server.Accounts.FindAll(a => a.GetRecord("Army.Defence") != null);
            int index = server.BattleTestIndex;
            if (index + 1 >= armed.Count)
            {
                return new JObject { ["Success"] = false };
            }
            server.BattleTestIndex = index + 1;
            Account player = armed[index];
            Account enemy = armed[index + 1];
            return new JObject
            {
                ["Success"] = true,
                ["BattleId"] = enemy.PlayFabId,
                ["BattleData"] = new JObject
                {
                    ["PlayerArmy"] = player.GetRecord("Army.Attack.1") ?? player.GetRecord("Army.Defence"),
                    ["EnemyArmy"] = enemy.GetRecord("Army.Defence")
                }
            };
        }

        // A balance test battle's result (BattleId: the defending account GetBattleTest named,
        // Result: the attacker's casualty rate, DataVersion: the battle data's version), kept on
        // that account as "BattleResult" {Result, DataVersion}, the last one replacing the one before.
        static JObject UpdateBattleResult(GameServer server, JObject args)
        {
            Account enemy = server.FindById((string)args["BattleId"]);
            if (enemy == null)
            {
                return new JObject { ["Success"] = false };
            }
            var result = new JObject { ["Result"] = (float)args["Result"], ["DataVersion"] = (int)args["DataVersion"] };
            enemy.InternalData["BattleResult"] = result.ToString(Formatting.None);
            return new JObject { ["Success"] = true };
        }
    }
}
