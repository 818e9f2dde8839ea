/*
 * Application settings stored as JSON: the last structure path, the recent files and the files
 * open at the end of the session. The recent list is stored under RecentList, so the
 * configuration binding reads it back; the program changes it only through AddRecentFile.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZENBERA.Agents.App.AppSettings;

[JsonObject(MemberSerialization.OptIn)]
public sealed class AgentSettings
{
    /// <summary>
    /// Путь до файла, который будет отображаться при сохранении в последний раз.
    /// </summary>
    [JsonProperty]
    public string StructurePath { get; set; }
    /// <summary>
    /// Список файлов последних открытых подключений.
    /// </summary>
    List<string> _recentList;

    /// <summary>
    /// Список файлов последних подключений.
    /// </summary>
    [JsonProperty]
    public List<string> PrevSessionFiles { get; set; }


    /// <summary>
    /// Список файлов последних открытых подключений. 
    /// </summary>
    [JsonProperty]
    public string[] RecentList { get => _recentList.ToArray(); set => _recentList = new List<string>(value); }

    public AgentSettings()
    {
        StructurePath = string.Empty;
        _recentList = new List<string>();
        PrevSessionFiles = new List<string>();
    }

    public void AddRecentFile(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            if (_recentList.Contains(path))
            {
                _recentList.Remove(path);
            }
            // Example: with ten entries, a new path drops the last entry and goes to index 0; a
            // path already present is removed first, so it just moves to the front.
            if (_recentList.Count >= 10)
            {
                _recentList.RemoveAt(_recentList.Count - 1);
            }
            _recentList.Insert(0, path);
        }
    }
}
