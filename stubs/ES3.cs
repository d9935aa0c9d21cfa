// Replacement for the Easy Save 3 package (ES3): keys and values kept in one file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };
    static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    public static void Save<T>(string key, T value)
    {
        Dictionary<string, JsonElement> values = Read();
        values[key] = JsonSerializer.SerializeToElement(value, options);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
    }

    /// <summary>A missing key throws.</summary>
    public static T Load<T>(string key) =>
        Read().TryGetValue(key, out JsonElement value) ? value.Deserialize<T>(options) : throw new KeyNotFoundException("Key \"" + key + "\" was not found in " + FilePath);

    public static T Load<T>(string key, T defaultValue) =>
        Read().TryGetValue(key, out JsonElement value) ? value.Deserialize<T>(options) : defaultValue;

    static Dictionary<string, JsonElement> Read() =>
        File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
}
