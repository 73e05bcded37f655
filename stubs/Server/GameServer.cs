// The game server stand-in: an in-process PlayFab title and Firebase database, seeded from data/
// (title.json, players.json, firebase.json) and kept in a state file between runs.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class GameServer
    {
        const string StateFile = "state.json";

        readonly object _gate = new object();
        readonly string _stateFolder;
        long _nextId;

        GameServer(string stateFolder, string seedFolder)
        {
            _stateFolder = stateFolder;
            SeedFolder = seedFolder;

            TitleData = new Dictionary<string, string>();
            JObject title = ReadJson(Path.Combine(seedFolder, "title.json"));
            Account.StringifyValues(title);
            foreach (JProperty property in title.Properties())
            {
                TitleData[property.Name] = (string)property.Value;
            }

            JObject players = ReadJson(Path.Combine(seedFolder, "players.json"));
            NewPlayer = players["NewPlayer"] as JObject ?? new JObject();

            // A saved state is the copy of an earlier run; without one, the seed is copied.
            string statePath = Path.Combine(stateFolder, StateFile);
            JObject state = File.Exists(statePath) ? ReadJson(statePath) : null;
            Accounts = new List<Account>();
            if (state != null)
            {
                _nextId = (long)state["NextId"];
                foreach (JObject account in (JArray)state["Players"])
                {
                    Accounts.Add(account.ToObject<Account>());
                }
                Database = new Database(_gate, state["Firebase"] as JObject);
            }
            else
            {
                foreach (JObject account in (JArray)players["Players"] ?? new JArray())
                {
                    Accounts.Add(Account.FromSeed(account));
                }
                Database = new Database(_gate, ReadJson(Path.Combine(seedFolder, "firebase.json")));
            }
            Database.Changed += path => Save();
            Web = new Web(Path.Combine(seedFolder, "web"));
        }

        // The server the stand-ins talk to: the last one opened.
        public static GameServer Current { get; private set; }

        // Opens the server whose state lives in stateFolder. The seed comes from seedFolder, else
        // from SERVER_DATA_DIR, else from ServerData beside this assembly.
        public static GameServer Open(string stateFolder, string seedFolder = null)
        {
            if (seedFolder == null)
            {
                seedFolder = Environment.GetEnvironmentVariable("SERVER_DATA_DIR");
            }
            if (string.IsNullOrEmpty(seedFolder))
            {
                seedFolder = Path.Combine(AppContext.BaseDirectory, "ServerData");
            }
            Current = new GameServer(stateFolder, seedFolder);
            return Current;
        }

        public string SeedFolder { get; private set; }
        // Title data as PlayFab stores it: key -> string.
        public Dictionary<string, string> TitleData { get; private set; }
        // What a new player starts with (players.json "NewPlayer").
        public JObject NewPlayer { get; private set; }
        public List<Account> Accounts { get; private set; }
        public Database Database { get; private set; }
        public Web Web { get; private set; }
        // Where GetBattleTest stands in its list of battles (kept for the run only).
        public int BattleTestIndex { get; set; }

        // Runs one request under the server's lock and saves what it changed.
        public T Run<T>(Func<T> request)
        {
            T result;
            lock (_gate)
            {
                result = request();
            }
            Save();
            return result;
        }

        // A new PlayFab-style id: 16 hex digits.
        public string NewId()
        {
            lock (_gate)
            {
                _nextId++;
                return (0x1000000000000000L + _nextId).ToString("X16");
            }
        }

        public Account FindById(string playFabId)
        {
            return Accounts.Find(a => a.PlayFabId == playFabId);
        }

        public Account FindByUsername(string username)
        {
            return Accounts.Find(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase));
        }

        public Account Register(string username, string password, string displayName)
        {
            return Run(() =>
            {
                // Only an empty username or password is rejected here, while PlayFab's own
                // registration also limits their lengths (a username of 3 to 20 characters, a
                // password of 6 to 100).
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                {
                    throw new ServerException("InvalidParams", "Username and password are required");
                }
                if (FindByUsername(username) != null)
                {
                    throw new ServerException("UsernameNotAvailable", "Username not available");
                }
                var account = new Account
                {
                    PlayFabId = NewId(),
                    Username = username,
                    Password = password,
                    DisplayName = displayName
                };
                Accounts.Add(account);
                return account;
            });
        }

        public Account Login(string username, string password)
        {
            lock (_gate)
            {
                Account account = FindByUsername(username);
                if (account == null)
                {
                    throw new ServerException("AccountNotFound", "User not found");
                }
                if (account.Password != password)
                {
                    throw new ServerException("InvalidUsernameOrPassword", "Invalid username or password");
                }
                return account;
            }
        }

        public void Save()
        {
            var state = new JObject();
            lock (_gate)
            {
                state["NextId"] = _nextId;
                state["Players"] = JArray.FromObject(Accounts);
            }
            state["Firebase"] = Database.ToJson();
            Directory.CreateDirectory(_stateFolder);
            string path = Path.Combine(_stateFolder, StateFile);
            File.WriteAllText(path + ".tmp", state.ToString(Formatting.Indented));
            File.Move(path + ".tmp", path, true);
        }

        static JObject ReadJson(string path)
        {
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }
    }
}
