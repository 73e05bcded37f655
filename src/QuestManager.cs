/*
 * The player's quests. The game's data defines no quest yet, so Refresh has nothing to load.
 */
public class QuestManager
{
    private static QuestManager _instance;

    public static QuestManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new QuestManager();
            }
            return _instance;
        }
    }

    public void Refresh()
    {
    }
}
