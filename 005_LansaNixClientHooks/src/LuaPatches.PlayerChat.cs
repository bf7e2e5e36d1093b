/*
 * Adds one chat config row, id 99142001, on channel 9, whose content is text 99142000001 holding
 * "${1}". It uses PassChallenges' helpers and the state saved there, does nothing unless
 * IdleGoals.Wanted is set, and returns whether the row was written.
 */
using Obf_R;
using UnityEngine;

namespace LansaNix.ClientHooks
{
    // A chat config row on channel 9, used by the idle goals.
    public static class PlayerChat
    {
        internal const long ChatId = 99142001;
        private const long TextId = 99142000001;

        /// <summary>
        /// PassChallenges.Inject already checks IdleGoals.Wanted before calling this; the check
        /// here applies the same rule to direct calls.
        /// </summary>
        internal static bool Inject()
        {
            if (!IdleGoals.Wanted)
            {
                return false;
            }
            Obf_ff global = PassChallenges.Global;
            Obf_ff configs = PassChallenges.Configs();
            Obf_ff texts = global?.Obf_RuA<Obf_ff>("LanguageKV");
            // configs is checked before Values, which reads from it directly. A missing LanguageKV
            // or chat table logs a warning and returns false before anything is written.
            Obf_ff table = configs == null ? null : PassChallenges.Values(configs, "m_kCFG_ChatConfig");
            if (texts == null || table == null)
            {
                Debug.LogWarning($"[LansaNix.Chat] chat config not found");
                return false;
            }

            PassChallenges.Text(texts, TextId, "${1}");
            PassChallenges.RawSet(table, ChatId, PassChallenges.Row(
                "_iID", ChatId,
                "_iAudio", "",
                "_iCD", 0L,
                "_iChannel", PassChallenges.List(9L),
                "_iChatConditionType", 0L,
                "_iCleanUp", 0L,
                "_iContent", PassChallenges.List(TextId),
                "_iDead", 0L,
                "_iOpenUI", PassChallenges.List(PassChallenges.List("")),
                "_iPull", 0L,
                "_iTime", 0L,
                "_iTriggerType", 0L,
                "_iType", 9L,
                "_kChatAction", PassChallenges.List(PassChallenges.List("")),
                "_kChatParam", PassChallenges.List(""),
                "_kChatParamTypes", PassChallenges.List(),
                "_kConditionJudge", 0L,
                "_kPicture", "",
                "_kScene", PassChallenges.List(),
                "_kSceneID", PassChallenges.List()));
            return true;
        }
    }
}
