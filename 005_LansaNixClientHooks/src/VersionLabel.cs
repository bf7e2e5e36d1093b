using System;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    /// <summary>
    /// The login screen shows the client's build as a line such as
    /// "1.6.21_225.1410.269.334.417.554". Any active label of that shape is replaced
    /// with the launcher's own version, as long as the main HUD isn't open.
    /// </summary>
    internal static class VersionLabel
    {
        /// <summary>
        /// Matches three dotted numbers, an underscore and at least one more number, like the
        /// example above.
        /// </summary>
        private static readonly Regex ClientVersion = new Regex(@"^\d+\.\d+\.\d+_\d+(\.\d+)*$");
        /// <summary>
        /// Computed once at type load; null disables Tick for the whole session.
        /// </summary>
        private static readonly string Launcher = Stamp();
        private const string MainHud = "UI_Sys_Main_MainMenuWidget_PC(Clone)";
        private static int _tick;
        private static bool _logged;

        /// <summary>The assembly's informational version without any "+" suffix, if it is
        /// four dot-separated numbers; otherwise null, which turns the label off.</summary>
        private static string Stamp()
        {
            try
            {
                var raw = typeof(VersionLabel).Assembly
                    .GetCustomAttribute<System.Reflection.AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                if (string.IsNullOrEmpty(raw)) return null;
                var at = raw.IndexOf('+');
                if (at >= 0) raw = raw.Substring(0, at);
                return Regex.IsMatch(raw, @"^\d+\.\d+\.\d+\.\d+$") ? raw : null;
            }
            catch (System.Exception) { return null; }
        }

        /// <summary>Replaces every active TMP and UI text that shows the client build.</summary>
        internal static void Tick()
        {
            // Every sixth call, which the trailing note takes to be once a second.
            if (Launcher == null || _tick++ % 6 != 0) return;       // once a second
            // Skipped while the main HUD exists, so labels in game are never rewritten.
            if (GameObject.Find(MainHud) != null) return;           // in game; not ours to touch
            try
            {
                foreach (var label in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
                {
                    if (!label.gameObject.activeInHierarchy) continue;
                    var text = (label.text ?? "").Trim();
                    if (!ClientVersion.IsMatch(text)) continue;
                    label.text = Launcher;
                    // Logged once per session only, since the label is rewritten on every poll it
                    // reappears.
                    if (!_logged) { _logged = true; Debug.Log($"[LansaNix.Version] {text} -> {Launcher}"); }
                }
                foreach (var label in UnityEngine.Object.FindObjectsOfType<Text>())
                {
                    if (!label.gameObject.activeInHierarchy) continue;
                    var text = (label.text ?? "").Trim();
                    if (!ClientVersion.IsMatch(text)) continue;
                    label.text = Launcher;
                    if (!_logged) { _logged = true; Debug.Log($"[LansaNix.Version] {text} -> {Launcher}"); }
                }
            }
            catch (Exception ex) { Debug.LogWarning($"[LansaNix.Version] {ex.GetType().Name}: {ex.Message}"); }
        }
    }
}
