// Stand-in for CryptoPrefs: string prefs kept in prefs.json (a JSON object of key to string) in
// Application.persistentDataPath, read at the first call and written by Save.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class CryptoPrefs
{
    private static Dictionary<string, string> values;

    private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

    private static Dictionary<string, string> Values
    {
        get
        {
            return values ?? (values = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>());
        }
    }

    public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
    public static void SetString(string key, string value) { Values[key] = value; }

    public static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
    }

    internal static void Clear() { values = null; }
}
