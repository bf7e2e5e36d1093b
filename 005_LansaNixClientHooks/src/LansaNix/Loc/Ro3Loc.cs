using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LansaNix.Loc
{
    /// <summary>
    /// The client's text through the map the data export writes (loc_en.tsv, copied into lansanix
    /// beside the data folder): one "client text&lt;TAB&gt;English text" per line, with backslashes,
    /// tabs and line breaks written as \\, \t, \n and \r. Text without an entry is shown as it
    /// is. The patched TMPro setters call Map, TMPro Awake MapAwake, the HUD word cells MapHud and
    /// LanguageMain's text by id Sid.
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
                            if (tab <= 0) continue;
                            _map[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                        }
                    Debug.Log("[LansaNix.Loc] " + _map.Count + " texts from " + path);
                }
                catch (Exception ex) { Debug.LogWarning("[LansaNix.Loc] " + ex.Message); }
                return _map;
            }
        }

        private static string Unescape(string text)
        {
            var plain = new System.Text.StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != '\\' || i + 1 == text.Length) { plain.Append(text[i]); continue; }
                char next = text[++i];
                plain.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
            }
            return plain.ToString();
        }

        public static string Map(string text) =>
            string.IsNullOrEmpty(text) ? text : Table.TryGetValue(text, out var shown) ? shown : text;

        public static string MapAwake(string text) => Map(text);

        public static string MapHud(string text) => Map(text);

        /// <summary>The text the game found for a text id.</summary>
        public static string Sid(string text, long id) => Map(text);
    }
}
