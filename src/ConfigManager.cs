using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by id, read once from the text table Resources "Config/Text", a line each:
/// id,text.
/// </summary>
public class ConfigManager
{
    private static ConfigManager instance;
    public static ConfigManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ConfigManager();
            }
            return instance;
        }
    }

    readonly Dictionary<int, string> texts = new Dictionary<int, string>();

    ConfigManager()
    {
        foreach (var line in Resources.Load<TextAsset>("Config/Text").text.Split('\n'))
        {
            var parts = line.Split(',', 2);
            if (parts.Length == 2) texts[int.Parse(parts[0])] = parts[1].Trim();
        }
    }

    public string GetText(int id)
    {
        return texts[id];
    }
}
