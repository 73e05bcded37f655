// The game server stand-in: a cloud-script command ("Cmd.*") handler and what it works on.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Server
{
    public abstract class Command
    {
        // The command key the client sends, e.g. "Cmd.Player.Init".
        public abstract string Name { get; }

        public abstract void Run(CommandContext context);
    }

    public class CommandContext
    {
        public CommandContext(GameServer server, Account player, JObject args)
        {
            Server = server;
            Player = player;
            Args = args ?? new JObject();
            Success = true;
            Actions = new JArray();
        }

        public GameServer Server { get; private set; }
        public Account Player { get; private set; }
        // Command, CommandId, Date and the command's own parameters, all strings.
        public JObject Args { get; private set; }
        public bool Success { get; private set; }
        public JToken Data { get; set; }
        public JArray Actions { get; private set; }

        public string Param(string key)
        {
            JToken value = Args[key];
            return value == null || value.Type == JTokenType.Null ? null : (string)value;
        }

        // An action the client applies through ServerActionController.RunActions.
        public void AddAction(string type, string id, JToken value)
        {
            Actions.Add(new JObject { ["Type"] = type, ["Id"] = id, ["Value"] = value });
        }

        public void Fail(string reason)
        {
            Success = false;
            Data = new JObject { ["Error"] = reason };
        }

        public JObject Reply()
        {
            return new JObject
            {
                ["CommandId"] = Param("CommandId"),
                ["Success"] = Success,
                ["Data"] = Data,
                ["Actions"] = Actions
            };
        }
    }
}
