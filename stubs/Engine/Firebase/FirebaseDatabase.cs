// Stand-in for Firebase's Firebase.Database.FirebaseDatabase: the game server stand-in's database.
namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        static readonly FirebaseDatabase _default = new FirebaseDatabase();

        public static FirebaseDatabase DefaultInstance
        {
            get { return _default; }
        }

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(string.Empty); }
        }

        public DatabaseReference GetReference(string path)
        {
            return new DatabaseReference(path);
        }
    }
}
