// Stand-in for NGUI's Localization: a key-to-text table read from Resources/Localization.txt, one `key=text` a line.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string> table;

    /// <summary>The text of the key, or the key itself when it has none.</summary>
    public static string Localize(string key)
    {
        if (table == null)
        {
            table = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("Localization");
            foreach (string line in asset == null ? new string[0] : asset.text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
            }
        }
        string text;
        return table.TryGetValue(key, out text) ? text : key;
    }
}
