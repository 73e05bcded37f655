// Stand-in for Firebase's Firebase.Database ValueChangedEventArgs and ChildChangedEventArgs.
using System;

namespace Firebase.Database
{
    /// <summary>
    /// Unlike Firebase's, this carries only the snapshot and no DatabaseError.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        internal ValueChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; private set; }
    }

    public class ChildChangedEventArgs : EventArgs
    {
        internal ChildChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; private set; }
    }
}
