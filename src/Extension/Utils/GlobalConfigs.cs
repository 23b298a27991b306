/*
 * The static constructor reads the JSON settings once, on first access to either field. A missing
 * asset or key throws there, leaving GlobalConfigs unusable for the rest of the run.
 */
using System.Text.Json;
using UnityEngine;

namespace Game.Extension.Utils
{
    /// <summary>
    /// The settings read from Resources/Config/Settings.
    /// </summary>
    public static class GlobalConfigs
    {
        public static string _ServerAddress;
        public static int _LastServerID;

        static GlobalConfigs()
        {
            var settings = JsonDocument.Parse(Resources.Load<TextAsset>("Config/Settings").text).RootElement;
            _ServerAddress = settings.GetProperty("ServerAddress").GetString();
            _LastServerID = settings.GetProperty("LastServerID").GetInt32();
        }
    }
}
