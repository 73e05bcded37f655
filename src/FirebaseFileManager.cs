/*
 * Keeps the game's files (arena replays) on the Firebase server, where a raid's other side and a
 * later session can fetch them by name. A file is kept in the database under Files/<fileName> as
 * base64 text, the name's folders as nodes, with the storage URL of the bucket it belongs to.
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
        return GetReference(fileName).SetValueAsync(file);
    }

    /// <summary>
    /// The file's bytes, or null when no file has that name.
    /// </summary>
    public static Task<byte[]> DownloadFileAsync(string fileName)
    {
        return GetReference(fileName).GetValueAsync().ContinueWith(task =>
        {
            var data = task.Result.Child("Data").Value as string;
            return data != null ? Convert.FromBase64String(data) : null;
        });
    }

    static DatabaseReference GetReference(string fileName)
    {
        return FirebaseDatabase.DefaultInstance.RootReference.Child(FILES_NODE).Child(fileName);
    }
}
