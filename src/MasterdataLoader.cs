/*
 * Keeps master data and its version catalog as files in the app's persistent data folder.
 * CheckVersions compares a server catalog with the saved one, collects the entries that need
 * downloading, then stores the server catalog. LoadVersionData reads the stored catalog back.
 * Every file holds one BinaryFormatter-serialized string, optionally passed through Encoder.Write
 * on save and Encoder.Read on load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using BRIVETO.Utility;
using UnityEngine;

using BRIVETO.Json;

public class MasterdataLoader
{
    const string GOOGLE_DOWNLOAD_FORMAT = "https://drive.google.com/uc?export=download&id=";
    const string DEFAULT_CATALOG = "Default";

    static MasterdataLoader()
    {
        // .NET keeps BinaryFormatter off unless the running program turns it on.
        AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
    }

    sealed class StringOnlyBinder : SerializationBinder
    {
        /// <summary>
        /// Only string is accepted; any other type in the stream throws, which LoadDataFile catches
        /// and turns into null.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(string).FullName)
            {
                return typeof(string);
            }
            throw new SerializationException("Unexpected type: " + typeName);
        }
    }

    static string DEFAULT_PATH
    {
        get
        {
            // File names are appended straight after the trailing slash, so a name containing
            // folders needs those folders to exist.
            return Application.persistentDataPath + "/";
        }
    }

    public static void CheckVersions(string serverData ,ref Dictionary<string,MasterdataInfo> changedFiles , string catalogName = DEFAULT_CATALOG)
    {
        // There is one catalog file per catalog name, e.g. _versionsDefault.
        var key = "_versions" + catalogName;
        string text = null;
        if (File.Exists(DEFAULT_PATH + key))
        {
            text = LoadDataFile(key);
        }

        JsonReader localSnapShot;
        if (!string.IsNullOrEmpty(text))
        {
            localSnapShot = new JsonReader(text);
        }
        else
        {
            localSnapShot = new JsonReader();
        }

        var serverSnapShot = new JsonReader(Encoder.Read(serverData));
        foreach (var ky in serverSnapShot.Keys)
        {
            if (localSnapShot.ContainsKey(ky))
            {
                var localInfo = localSnapShot.Deserialize<MasterdataInfo>(ky);
                var serverInfo = serverSnapShot.Deserialize<MasterdataInfo>(ky);
                // An entry is queued when the server date is newer (local 100, server 120) or when
                // its file is missing, even if the dates are equal.
                if (localInfo.LastModifiedDate < serverInfo.LastModifiedDate || !File.Exists(Application.persistentDataPath + "/" + ky))
                {
                    changedFiles[ky] = serverInfo;
                }
            }
            else
            {
                // Entries new on the server are always queued; entries found only in the local
                // catalog are ignored, and changedFiles is added to, not cleared.
                var info = serverSnapShot.Deserialize<MasterdataInfo>(ky);
                changedFiles[ky] = info;
            }
        }

        // serverData is still encoded (it went through Encoder.Read above), so it is saved as is
        // and decoded by LoadDataFile's default on the next load.
        SaveDataFile(key, serverData, false);
    }

    public static Dictionary<string, MasterdataInfo> LoadVersionData(string catalogName = DEFAULT_CATALOG)
    {
        var dict = new Dictionary<string, MasterdataInfo>();
        var text = LoadDataFile("_versions" + catalogName);
        if (!string.IsNullOrEmpty(text))
        {
            var reader = new JsonReader(text);
            foreach (var ky in reader.Keys)
            {
                var value = reader.Deserialize<MasterdataInfo>(ky);
                dict.Add(ky, value);
            }
        }

        return dict;
    }

    public static void SaveDataFile(string fileName, string content, bool encoding = true)
    {
        string path = DEFAULT_PATH + fileName;

        BinaryFormatter bf = new BinaryFormatter();
        try
        {
            // File.Create truncates an existing file; failures are only logged, so callers get no
            // signal.
            using (FileStream file = File.Create(path))
            {
                if (encoding)
                {   
                    bf.Serialize(file, Encoder.Write(content));
                }
                else
                {
                    bf.Serialize(file, content);
                }
            }
        }
        catch (IOException)
        {
            Debug.Log("Error: SaveDataFile: " + fileName);
        }
        catch (Exception)
        {
            Debug.Log("Error: SaveDataFile: " + fileName);
        }
    }

    public static string LoadDataFile(string fileName, bool decoding = true)
    {
        var bf = new BinaryFormatter();
        bf.Binder = new StringOnlyBinder();
        string path = DEFAULT_PATH + fileName;

        if (File.Exists(path))
        {
            try
            {
                using (FileStream file = File.Open(path, FileMode.Open))
                {
                    // Any failure returns null, as does an absent file; CheckVersions and
                    // LoadVersionData treat that null like an empty catalog.
                    string text = (string)bf.Deserialize(file);
                    if (decoding)
                        return Encoder.Read(text);
                    else
                        return text;
                }
            }
            catch (IOException)
            {
                Debug.Log("Error: LoadDataFile: " + fileName);
            }
            catch (Exception)
            {
                Debug.Log("Error: LoadDataFile: " + fileName);
            }
        }

        return null;
    }
}
