/*
 * Files the game keeps on the device, under Application.persistentDataPath; a name may hold
 * folders ("2024-05-01/ab1c2de3fg"), which are made as needed.
 */
using System.IO;
using UnityEngine;

public static class FileUtils
{
    public static string GetPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    public static void Save(string fileName, byte[] data)
    {
        string path = GetPath(fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    /// <summary>
    /// The file's bytes, or null when there is no such file.
    /// </summary>
    public static byte[] Load(string fileName)
    {
        string path = GetPath(fileName);
        return File.Exists(path) ? File.ReadAllBytes(path) : null;
    }
}
