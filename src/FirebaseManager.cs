/*
 * The game's references into the Firebase Realtime Database: the root, and the ping node under
 * which each signed-in player's device writes its id and ping date (LoadingEffect.SchedulePing),
 * so that a second device signing in is seen. The newest manager is the static Instance.
 */
using Firebase.Database;

public class FirebaseManager
{
    const string PING_NODE = "Ping";

    public FirebaseManager()
    {
        Instance = this;
    }

    public static FirebaseManager Instance { get; private set; }

    public DatabaseReference DatabaseRoot
    {
        get { return FirebaseDatabase.DefaultInstance.RootReference; }
    }

    public DatabaseReference DatabasePing
    {
        get { return DatabaseRoot.Child(PING_NODE); }
    }
}
