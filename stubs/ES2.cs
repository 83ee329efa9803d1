// Stand-in for Easy Save 2 (ES2): "file?tag=name" values kept as a JSON object per file under the persistent data folder.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static void Save<T>(T value, string identifier)
    {
        string path, tag;
        Parse(identifier, out path, out tag);
        JsonObject data = Read(path);
        // The file is JSON written by System.Text.Json with fields included; real ES2 writes its
        // own binary format.
        data[tag] = JsonSerializer.SerializeToNode(value, options);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, data.ToJsonString(options));
    }

    public static bool Exists(string identifier)
    {
        string path, tag;
        Parse(identifier, out path, out tag);
        return Read(path).ContainsKey(tag);
    }

    /// <summary>Throws when the value is missing or does not read as T.</summary>
    public static T Load<T>(string identifier)
    {
        string path, tag;
        Parse(identifier, out path, out tag);
        JsonNode node;
        if (!Read(path).TryGetPropertyValue(tag, out node))
        {
            throw new IOException("ES2: nothing saved as " + identifier);
        }
        if (node == null)
        {
            return default(T);
        }
        return node.Deserialize<T>(options);
    }

    public static T[] LoadArray<T>(string identifier)
    {
        return Load<T[]>(identifier);
    }

    private static void Parse(string identifier, out string path, out string tag)
    {
        int q = identifier.IndexOf('?');
        string file = q < 0 ? identifier : identifier.Substring(0, q);
        tag = "";
        if (q >= 0)
        {
            foreach (string part in identifier.Substring(q + 1).Split('&'))
            {
                if (part.StartsWith("tag="))
                {
                    tag = part.Substring(4);
                }
            }
        }
        path = Path.Combine(Application.persistentDataPath, file);
    }

    private static JsonObject Read(string path)
    {
        if (!File.Exists(path))
        {
            return new JsonObject();
        }
        try
        {
            return JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject();
        }
        catch (JsonException)
        {
            Debug.LogError("ES2: unreadable save file " + path);
            return new JsonObject();
        }
    }
}
