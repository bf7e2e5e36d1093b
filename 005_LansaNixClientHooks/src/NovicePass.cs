using System.Linq;
using Obf_R;
using UnityEngine;

namespace LansaNix.ClientHooks
{
    // Injects the novice pass into the game's config tables: its reward rows and
    // the texts of its name and subtitle.
    internal static class NovicePass
    {
        /// <summary>
        /// Reward row ids run 920100 to 920159 inclusive, 60 rows.
        /// </summary>
        const long ActivityId = 9201;
        const long FirstReward = 920100;
        const long LastReward = 920159;
        /// <summary>
        /// Name text id is TextBase + 1 and subtitle text id is TextBase + 2.
        /// </summary>
        const long TextBase = 99130000900;
        const string Subtitle = "Primeiros Passos";

        internal static void Inject(Obf_ff dbm, Obf_ff texts)
        {
            var pass = PassChallenges.Values(dbm, "m_kCFG_MultiverseGroupConfig");
            var activities = PassChallenges.Values(dbm, "m_kCFG_NewActivityConfig");
            var seasons = PassChallenges.Values(dbm, "m_kCFG_BattlePassConfig");
            // All three tables are required; with any one missing nothing is injected, not even
            // the texts.
            if (pass == null || activities == null || seasons == null)
            {
                Debug.LogWarning("[LansaNix.Pass] novice pass configs missing");
                return;
            }

            // One row per reward, 60 in all.
            for (var id = FirstReward; id <= LastReward; id++)
                PassChallenges.RawSet(pass, id, PassChallenges.Row("_iID", id, "_itype", 0L, "_iValue_default", id));
            PassChallenges.Text(texts, TextBase + 1, "Passe de Iniciante");
            PassChallenges.Text(texts, TextBase + 2, Subtitle);
            var activity = activities.Obf_ruA<long, Obf_ff>(ActivityId);
            // A missing activity or season row is skipped quietly; the texts are still added.
            if (activity != null) PassChallenges.RawSet(activity, "_iName", PassChallenges.List(TextBase + 1));
            var season = seasons.Obf_ruA<long, Obf_ff>(ActivityId);
            if (season != null) PassChallenges.RawSet(season, "_iActivityName", PassChallenges.List(TextBase + 2));
        }

        // The novice pass is on display when any visible text shows its subtitle.
        internal static bool Shown(GameObject widget)
            => widget.GetComponentsInChildren<TMPro.TMP_Text>(false).Any(t => t.text == Subtitle);

        // The settlement art is a fixed special reward: it is shown only while the
        // ordinary pass is displayed, not the novice one.
        internal static void ShowSpecialReward(Transform[] all, bool show)
        {
            var special = all.FirstOrDefault(t => t.name == "Pic_WardrobeDetail");
            // Only toggles when the state differs, so calling this every tick does not dirty the
            // hierarchy.
            if (special != null && special.gameObject.activeSelf != show)
                special.gameObject.SetActive(show);
        }
    }
}
