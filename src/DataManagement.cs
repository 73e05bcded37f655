/*
 * Holds the game's data managers for every scene. It sits on an object of the first scene: the
 * first instance to wake becomes Instance, stays across scene loads and builds one of each
 * manager; a later copy destroys its object. Screens read the managers from Instance, so it must
 * have woken before they do. It also keeps the result of the last campaign battle and the clan
 * boss data of the current boss event by stage id, the player's chapter models of both campaign
 * difficulties, and builds a character's battle stats at a level. The manager displays on its
 * object are set to the managers it holds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class DataManagement : MonoBehaviour
{
    private static DataManagement _instance;

    private Dictionary<string, ClanBossData> _bosses = new Dictionary<string, ClanBossData>();
    private Dictionary<Difficulty, List<ChapterModel>> _chapterModels = new Dictionary<Difficulty, List<ChapterModel>>();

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
    public ConquerManager ConquerManager { get; private set; }
    public ResearchManager ResearchManager { get; private set; }
    public ReplayManager ReplayManager { get; private set; }
    public BattleLogManager BattleLogManager { get; private set; }
    public ClanManager ClanManager { get; private set; }
    public ProfileManager ProfileManager { get; private set; }
    public LeaderboardManager LeaderboardManager { get; private set; }
    public CaravanManager CaravanManager { get; private set; }
    public ShopManager ShopManager { get; private set; }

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
        ConquerManager = new ConquerManager();
        ResearchManager = new ResearchManager();
        ReplayManager = new ReplayManager();
        BattleLogManager = new BattleLogManager();
        ClanManager = new ClanManager();
        ProfileManager = new ProfileManager();
        LeaderboardManager = new LeaderboardManager();
        CaravanManager = new CaravanManager();
        ShopManager = new ShopManager();

        // The inspector displays on this object show the managers it holds.
        IManager[] held = { DatabaseManager, BattleDataManager, TrainingManager, ReplayManager, ClanManager, ShopManager };
        foreach (IManagerDisplay display in GetComponents<IManagerDisplay>())
        {
            FieldInfo shown = display.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(f => typeof(IManager).IsAssignableFrom(f.FieldType));
            IManager manager = shown == null ? null : held.FirstOrDefault(m => shown.FieldType.IsInstanceOfType(m));
            if (manager != null)
            {
                display.SetManager(manager);
            }
        }
    }

    /// <summary>
    /// Builds the chapter models of one difficulty again from its campaign table and the stage
    /// progress now stored, each chapter linked to the one before and after it.
    /// </summary>
    public void RefreshChapterModel(Difficulty difficulty)
    {
        var campaignData = difficulty == Difficulty.Hard ? DatabaseManager.CampaignDataHard : DatabaseManager.CampaignDataNormal;
        var models = new List<ChapterModel>();
        ChapterModel prevChapter = null;
        foreach (var chapterAsset in campaignData._chapters)
        {
            var model = new ChapterModel(chapterAsset, prevChapter);
            if (prevChapter != null)
            {
                prevChapter._nextChapter = model;
            }
            models.Add(model);
            prevChapter = model;
        }
        _chapterModels[difficulty] = models;
    }

    /// <summary>
    /// Empty until RefreshChapterModel has run for the difficulty.
    /// </summary>
    public List<ChapterModel> GetChapterModels(Difficulty difficulty)
    {
        List<ChapterModel> models;
        return _chapterModels.TryGetValue(difficulty, out models) ? models : new List<ChapterModel>();
    }

    /// <summary>
    /// Null for a chapter not in that difficulty's models.
    /// </summary>
    public ChapterModel GetChapterModel(string chapterId, Difficulty difficulty)
    {
        return GetChapterModels(difficulty).Find(model => model._chapterId == chapterId);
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

    /// <summary>
    /// A character's battle stats at a level, from the attributes of its card; with no character
    /// or attribute asset the model has no stats.
    /// </summary>
    public HeroModel GetHeroModel(string charId, int level)
    {
        CharacterAsset charAsset = CharacterAsset.LoadCharacter(charId);
        CardAtributeAsset attributes = charAsset == null ? null : CardAtributeAsset.Load(charAsset._cardId);
        return new HeroModel(charId, level, attributes == null ? null : attributes.attributes);
    }
}
