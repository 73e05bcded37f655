/*
 * Uploads the game's files (arena replays) to the Firebase server. The file is kept in the
 * database under Files/<fileName> as base64 text, the name's folders as nodes; the storage URL
 * names the bucket it belongs to and is kept beside it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Database;

public static class FirebaseFileManager
{
    const string FILES_NODE = "Files";

    public static Task UploadFileAsync(byte[] data, string storageUrl, string fileName)
    {
        var file = new Dictionary<string, object>
        {
            { "Bucket", storageUrl },
            { "Data", Convert.ToBase64String(data) }
        };
        return FirebaseDatabase.DefaultInstance.RootReference.Child(FILES_NODE).Child(fileName).SetValueAsync(file);
    }
}
