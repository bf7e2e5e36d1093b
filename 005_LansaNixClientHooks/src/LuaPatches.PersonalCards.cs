/*
 * Wraps LC_DAL_Personal.ParsePersonalInfo: Install saves the original, keeps the environment used
 * to make new tables, and puts the wrapper in its place. On each call, the wrapper fills
 * decalInfos and showcaseVisibleList with a new table when they are absent. It then passes info to
 * the original and returns its first result.
 */
using System;
using Obf_R;
using UnityEngine;

namespace LansaNix.ClientHooks
{
    /// <summary>
    /// Lets LC_DAL_Personal tolerate cards with no stickers: missing decalInfos and
    /// showcaseVisibleList lists are filled with empty tables before ParsePersonalInfo runs.
    /// </summary>
    public static class PersonalCards
    {
        // LC_DAL_Personal.ParsePersonalInfo(info).
        public delegate object Parse(Obf_ff info);

        private static Obf_Ef _original;
        private static Obf_Cf _env;
        /// <summary>
        /// Limits the fill-step warning to one per process; Install does not reset it.
        /// </summary>
        private static bool _reported;

        private static readonly string[] Lists = { "decalInfos", "showcaseVisibleList" };

        private static readonly Parse ParseWrapper = ParsePersonalInfo;

        internal static void Install(Obf_Cf env, Obf_ff personal)
        {
            _env = env;
            _original = null;
            try
            {
                var original = personal?.Obf_RuA<Obf_Ef>("ParsePersonalInfo");
                if (original == null)
                {
                    Debug.LogWarning("[LansaNix.PersonalCards] LC_DAL_Personal.ParsePersonalInfo not found; cards without stickers stay unreadable");
                    return;
                }

                _original = original;
                personal.Obf_luA<string, Parse>("ParsePersonalInfo", ParseWrapper);
                Debug.Log("[LansaNix.PersonalCards] LC_DAL_Personal.ParsePersonalInfo wrapped: missing sticker and showcase lists read as empty");
            }
            catch (Exception ex)
            {
                Debug.LogWarning($"[LansaNix.PersonalCards] {ex.GetType().Name}: {ex.Message}");
            }
        }

        private static object ParsePersonalInfo(Obf_ff info)
        {
            // A failure while filling is logged at most once and swallowed, so the original still
            // runs on whatever info holds.
            try
            {
                if (info != null)
                {
                    foreach (var key in Lists)
                    {
                        // Only absent keys get a table; lists that already exist, even empty ones,
                        // are kept.
                        if (info.Obf_RuA<object>(key) == null)
                        {
                            info.Obf_luA<string, Obf_ff>(key, _env.Obf_wTA());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (!_reported)
                {
                    Debug.LogWarning($"[LansaNix.PersonalCards] {ex.GetType().Name}: {ex.Message}");
                    _reported = true;
                }
            }

            // With no saved original, the wrapper returns null.
            var original = _original?.Obf_HuA(new object[] { info });
            return original is { Length: > 0 } ? original[0] : null;
        }
    }
}
