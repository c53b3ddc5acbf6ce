// Stand-in for Easy Save 3 (ES3), which cannot be had here: a small replacement that keeps its keys
// in one JSON file in the working folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class ES3
{
    const string file = "SaveFile.es3";

    static Dictionary<string, JsonElement> Read() => File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();

    public static void Save<T>(string key, T value)
    {
        Dictionary<string, JsonElement> keys = Read();
        keys[key] = JsonSerializer.SerializeToElement(value);
        File.WriteAllText(file, JsonSerializer.Serialize(keys));
    }

    public static T Load<T>(string key) => Read()[key].Deserialize<T>();

    public static bool KeyExists(string key) => Read().ContainsKey(key);
}
