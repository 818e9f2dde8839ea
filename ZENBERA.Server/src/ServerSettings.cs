/*
 * Keeps the open structure path, server URL and a newest-first recent-file list. Opt-in Json.NET
 * attributes serialize only marked members.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZENBERA.Server
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ServerSettings
    {
        [JsonProperty]
        public string StructurePath { get; set; }

        private List<string> _recentList;

        /// <summary>
        /// Returns a copy, so callers cannot alter the stored list. Public and settable, so the
        /// options binding of the settings file reads back what Json.NET wrote.
        /// </summary>
        [JsonProperty]
        public string[] RecentList { get => _recentList.ToArray(); set => _recentList = new List<string>(value); }

        [JsonProperty]
        public string DaServerUrl { get; set; }

        public ServerSettings()
        {
            StructurePath      = string.Empty;
            _recentList        = new List<string>();
            DaServerUrl        = "http://localhost:5000/";
        }

        public void AddRecentFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            // Re-adding a path moves it to the front without duplicating it.
            if (_recentList.Contains(path))
                _recentList.Remove(path);

            // Drops the oldest (last) entry so at most ten remain.
            if (_recentList.Count >= 10)
                _recentList.RemoveAt(_recentList.Count - 1);

            _recentList.Insert(0, path);
        }
    }
}
