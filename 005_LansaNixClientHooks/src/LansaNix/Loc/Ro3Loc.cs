using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LansaNix.Loc
{
    /// <summary>
    /// The client's text through the map LansaNix writes (loc_en.tsv, in lansanix beside the data
    /// folder): one "text&lt;TAB&gt;shown text" per line, where the first column is the client's own
    /// text or the number of a text id. Text without an entry is shown as it is. The patched TMPro
    /// setters call Map, TMPro Awake MapAwake, the HUD word cells MapHud and LanguageMain's text by
    /// id Sid.
    /// </summary>
    public static class Ro3Loc
    {
        private static Dictionary<string, string> _map;

        private static Dictionary<string, string> Table
        {
            get
            {
                if (_map != null) return _map;
                _map = new Dictionary<string, string>(StringComparer.Ordinal);
                try
                {
                    var path = Path.Combine(Path.GetDirectoryName(Application.dataPath) ?? ".", "lansanix", "loc_en.tsv");
                    if (File.Exists(path))
                        foreach (var line in File.ReadAllLines(path))
                        {
                            var tab = line.IndexOf('\t');
                            if (tab <= 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                            _map[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                        }
                    Debug.Log("[LansaNix.Loc] " + _map.Count + " texts from " + path);
                }
                catch (Exception ex) { Debug.LogWarning("[LansaNix.Loc] " + ex.Message); }
                return _map;
            }
        }

        // Line breaks and tabs inside a text are written as \n and \t.
        private static string Unescape(string text) => text.Replace("\\n", "\n").Replace("\\t", "\t");

        public static string Map(string text) =>
            string.IsNullOrEmpty(text) ? text : Table.TryGetValue(text, out var shown) ? shown : text;

        public static string MapAwake(string text) => Map(text);

        public static string MapHud(string text) => Map(text);

        /// <summary>The text of an id: by its id first, else by the text itself.</summary>
        public static string Sid(string text, long id) =>
            Table.TryGetValue(id.ToString(System.Globalization.CultureInfo.InvariantCulture), out var shown) ? shown : Map(text);
    }
}
