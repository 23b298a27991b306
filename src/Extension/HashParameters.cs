using System.Collections.Generic;
using Game.Extension.Utils;

/// <summary>
/// Named parameters handed between the game's parts.
/// </summary>
public class HashParameters : Dictionary<string, object>
{
    /// <summary>
    /// Builds from key, value, key, value, ...
    /// </summary>
    public static HashParameters Build(params object[] args)
    {
        HashParameters parameters = new HashParameters();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            parameters[(string)args[i]] = args[i + 1];
        }
        return parameters;
    }

    public T Get<T>(string key, T defaultValue = default(T))
    {
        object value;
        return TryGetValue(key, out value) ? GeneralUtils.ConvertTo(value, defaultValue) : defaultValue;
    }
}
