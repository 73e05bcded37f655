/*
 * Holds the game's data managers for every scene. It sits on an object of the first scene: the
 * first instance to wake becomes Instance, stays across scene loads and builds one of each
 * manager; a later copy destroys its object. Screens read the managers from Instance, so it must
 * have woken before they do. It also keeps the result of the last campaign battle and the clan
 * boss data of the current boss event by stage id.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManagement : MonoBehaviour
{
    private static DataManagement _instance;

    private Dictionary<string, ClanBossData> _bosses = new Dictionary<string, ClanBossData>();

    public static DataManagement Instance
    {
        get { return _instance; }
    }

    public FirebaseManager FirebaseManager { get; private set; }
    public DatabaseManager DatabaseManager { get; private set; }
    public ServerDataManager ServerDataManager { get; private set; }
    public BattleEventDataManager BattleEventDataManager { get; private set; }
    public GameEventManager GameEventManager { get; private set; }
    public BattleDataManager BattleDataManager { get; private set; }
    public TrainingManager TrainingManager { get; private set; }
    public ResearchManager ResearchManager { get; private set; }
    public ReplayManager ReplayManager { get; private set; }
    public BattleLogManager BattleLogManager { get; private set; }
    public ClanManager ClanManager { get; private set; }
    public ProfileManager ProfileManager { get; private set; }
    public LeaderboardManager LeaderboardManager { get; private set; }
    public CaravanManager CaravanManager { get; private set; }

    public StageResultCache StageResultCache { get; set; }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);

        FirebaseManager = new FirebaseManager();
        DatabaseManager = new DatabaseManager();
        ServerDataManager = new ServerDataManager();
        BattleEventDataManager = new BattleEventDataManager();
        GameEventManager = new GameEventManager();
        BattleDataManager = new BattleDataManager();
        TrainingManager = new TrainingManager();
        ResearchManager = new ResearchManager();
        ReplayManager = new ReplayManager();
        BattleLogManager = new BattleLogManager();
        ClanManager = new ClanManager();
        ProfileManager = new ProfileManager();
        LeaderboardManager = new LeaderboardManager();
        CaravanManager = new CaravanManager();
    }

    public void ClearBosses()
    {
        _bosses.Clear();
    }

    /// <summary>
    /// A second boss for the same stage replaces the first.
    /// </summary>
    public void AddBoss(ClanBossData bossData)
    {
        _bosses[bossData.StageId] = bossData;
    }

    /// <summary>
    /// Null when the current boss event has no boss for the stage.
    /// </summary>
    public ClanBossData GetClanBossData(string stageId)
    {
        ClanBossData bossData;
        _bosses.TryGetValue(stageId, out bossData);
        return bossData;
    }
}
