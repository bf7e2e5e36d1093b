/*
 * Adds pass-challenge task rows to the game's Lua config tables and opens them from chat with
 * /pass. Install wraps LC_ChatHelper.SendMsg to catch /pass and wraps Lua_DBManager.ReLoadAllCfg
 * so the rows are written again after a reload, then injects once. Inject writes the texts, award
 * rows, task rows, son-type rows and the activity row through rawset, then lets the other page
 * classes inject their own rows. Tick checks on a heartbeat that the rows survive and counts down
 * the delay between a /pass request and opening the task panel. All state is static, so Install
 * must run before Tick, Request or Configs rely on _global.
 */
using System;
using System.Text;
using HappyEngine.Base;
using Obf_R;
using UnityEngine;

namespace LansaNix.ClientHooks
{
    // A pass challenge page: daily and weekly task rows injected into Lua_DBManager's raw
    // config tables, opened from chat with /pass.
    public static class PassChallenges
    {
        // Request sent to the server before the panel opens.
        public const uint MsgId = 77014;

        // An activity of our own, type 0 (normal).
        private const long ActivityId = 99139;

        // The task type and the two son types the challenges are listed under.
        private const long DailySonType = 139;
        private const long WeeklySonType = 138;
        private const long TaskType = 13;

        // Base for the description and award texts.
        private const long TextBase = 99130000000;

        // Condition the challenges report their progress on.
        private const long ProgressCondition = 103022;

        // Item previewed as the challenge reward.
        private const int PassExpItem = 132;

        /// <summary>
        /// _global is the table handed to Install; every lookup, rawset and table.pack call in this
        /// class and its helpers goes through it.
        /// </summary>
        private static Obf_ff _global;
        /// <summary>
        /// The replaced functions are kept so the wrappers can forward to them; each stays null
        /// when its target was not found.
        /// </summary>
        private static Obf_Ef _originalSend;
        private static Obf_Ef _originalReload;

        // Ticks left until the panel opens after a /pass request.
        private static int _openInTicks;

        // Heartbeat counter; the row check fires on its cadence, not at frame rate.
        private static int _checkIn;

        /// <summary>
        /// Resets the countdowns, then installs each wrapper only when the function it replaces
        /// exists. Inject runs either way, so the rows can exist even when /pass is not hooked.
        /// </summary>
        internal static void Install(Obf_ff global)
        {
            _global = global;
            _openInTicks = 0;
            _checkIn = 0;
            try
            {
                var chatHelper = global.Obf_RuA<Obf_ff>("LC_ChatHelper");
                _originalSend = chatHelper?.Obf_RuA<Obf_Ef>("SendMsg");
                if (_originalSend != null)
                {
                    // SendWrapper is a static field, so the delegate handed over here stays
                    // referenced by the class.
                    chatHelper.Obf_luA<string, SendMsg>("SendMsg", SendWrapper);
                }
                var dbm = global.Obf_RuA<Obf_ff>("Lua_DBManager");
                _originalReload = dbm?.Obf_RuA<Obf_Ef>("ReLoadAllCfg");
                if (_originalReload != null)
                {
                    dbm.Obf_luA<string, LuaPatches.SelfMethod>("ReLoadAllCfg", ReloadWrapper);
                }
                // The result is only logged; a failed injection is retried later by Tick's row
                // check.
                var ok = Inject();
                Debug.Log($"[LansaNix.Pass] challenge rows {(ok ? "added" : "NOT added")}; /pass " + (_originalSend != null ? "opens the panel" : "not hooked (LC_ChatHelper.SendMsg missing)"));
            }
            catch (Exception ex)
            {
                Debug.LogWarning($"[LansaNix.Pass] install failed: {ex}");
            }
        }

        /// <summary>
        /// Every 30th call runs the row check: with _checkIn at 29, the next call raises it to 30,
        /// resets it to 0 and checks.
        /// </summary>
        internal static void Tick()
        {
            if (_global == null)
            {
                return;
            }
            const int HeartbeatTicks = 30;
            if (++_checkIn >= HeartbeatTicks)
            {
                _checkIn = 0;
                try
                {
                    // && binds tighter than ||, so rows are rewritten when the first daily task is
                    // gone, or when the idle goals are wanted but missing.
                    if (!Present() || IdleGoals.Wanted && !IdleGoals.Present(Configs()))
                    {
                        Debug.Log("[LansaNix.Pass] config reloaded; challenge rows " + (Inject() ? "added again" : "NOT added"));
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogWarning($"[LansaNix.Pass] row check failed: {ex.Message}");
                }
            }
            // Zero means no open is pending; otherwise the count is decremented and Open runs on
            // the call that brings it to 0. Request sets 6, so the sixth Tick after it opens the
            // panel.
            if (_openInTicks <= 0 || --_openInTicks > 0)
            {
                return;
            }
            Open();
        }

        /// <summary>
        /// The original reload runs first, so Inject writes into the tables present after the
        /// reload.
        /// </summary>
        private static void Reload(Obf_ff self)
        {
            _originalReload?.Obf_HuA(new object[] { self });
            try
            {
                Debug.Log($"[LansaNix.Pass] configs reloaded; challenge rows " + (Inject() ? "added again" : "NOT added"));
            }
            catch (Exception ex)
            {
                Debug.LogWarning($"[LansaNix.Pass] rows after reload failed: {ex.Message}");
            }
        }

        internal static Obf_ff Global => _global;

        // The live Lua_DBManager instance that holds the config managers.
        internal static Obf_ff Configs()
        {
            var dbm = _global.Obf_RuA<Obf_ff>("Lua_DBManager");
            // GetInstance is called with dbm as its self argument; null comes back when
            // Lua_DBManager, GetInstance or a table result is missing.
            var results = dbm?.Obf_RuA<Obf_Ef>("GetInstance")?.Obf_HuA(new object[] { dbm });
            return results is { Length: > 0 } ? results[0] as Obf_ff : null;
        }

        // True while the task config still knows the first daily challenge.
        private static bool Present()
        {
            var taskConfig = Configs()?.Obf_RuA<Obf_ff>("m_kCFG_TaskConfig");
            // Only Daily[0] is probed, so the rows count as present whenever that one task is
            // still found.
            var results = taskConfig?.Obf_RuA<Obf_Ef>("GetTaskConfig")?.Obf_HuA(new object[] { taskConfig, Daily[0].TaskId });
            return results is { Length: > 0 } && results[0] != null;
        }

        private static bool Inject()
        {
            var configs = Configs();
            if (configs == null)
            {
                Debug.LogWarning("[LansaNix.Pass] Lua_DBManager not found; the pass challenges stay hidden");
                return false;
            }

            // Each table is the m_kValues of a config manager; if any one is missing, nothing is
            // written.
            var tasks = Values(configs, "m_kCFG_TaskConfig");
            var activities = Values(configs, "m_kCFG_NewActivityConfig");
            var types = Values(configs, "m_kCFG_TypeConfig");
            var groups = Values(configs, "m_kCFG_MultiverseGroupConfig");
            var awards = Values(configs, "m_kCFG_AwardConfig");
            var texts = _global.Obf_RuA<Obf_ff>("LanguageKV");
            if (tasks == null || activities == null || types == null || groups == null || awards == null || texts == null)
            {
                Debug.LogWarning($"[LansaNix.Pass] a config table is missing (tasks {tasks != null}, activities {activities != null}, types {types != null}, groups {groups != null}, awards {awards != null}, texts {texts != null})");
                return false;
            }

            // Text ids count up from TextBase: +1 title, +2 daily label, +3 weekly label, then +4
            // to +8 for the five daily texts and +9 to +15 for the seven weekly texts.
            var textId = TextBase;
            Text(texts, ++textId, "Desafios do Passe");
            var titleText = textId;
            Text(texts, ++textId, "Diários");
            var dailyText = textId;
            Text(texts, ++textId, "Semanais");
            var weeklyText = textId;

            // Every Reward in Daily and Weekly must be one of these amounts, because Task links
            // each row to AwardId(Reward).
            foreach (var reward in new long[] { 300, 1000 })
            {
                Award(groups, awards, reward);
            }
            foreach (var challenge in Daily)
            {
                Text(texts, ++textId, challenge.Text);
                Task(tasks, challenge, DailySonType, textId);
            }
            foreach (var challenge in Weekly)
            {
                Text(texts, ++textId, challenge.Text);
                Task(tasks, challenge, WeeklySonType, textId);
            }

            // The son-type rows go into the entry of types under TaskType; if that entry is absent
            // they are skipped and Inject carries on.
            var sonTypes = types.Obf_ruA<long, Obf_ff>(TaskType);
            if (sonTypes != null)
            {
                RawSet(sonTypes, DailySonType, Row("_iGroup", TaskType, "_iType", DailySonType, "_iName", List(dailyText)));
                RawSet(sonTypes, WeeklySonType, Row("_iGroup", TaskType, "_iType", WeeklySonType, "_iName", List(weeklyText)));
            }

            // _kTaskRenew lists TaskType with each of the two son types, tying the activity to
            // both challenge lists.
            RawSet(activities, ActivityId, Row(
                "_iID", ActivityId,
                "_iName", List(titleText),
                "_iActivityType", 0L,
                "_kTaskRenew", List(
                    List(0L, TaskType, DailySonType, 0L),
                    List(0L, TaskType, WeeklySonType, 0L))));

            // The other pages are injected on every call, so a reload restores them together with
            // these rows: NovicePass always, the rest only when their Wanted flag is set.
            NovicePass.Inject(configs, texts);
            if (IdleGoals.Wanted)
            {
                IdleGoals.Inject(configs, texts);
            }
            if (MonthCalendar.Wanted)
            {
                MonthCalendar.Inject();
            }
            if (WeeklyPage.Wanted)
            {
                WeeklyPage.Inject();
            }
            if (EventLottery.Wanted)
            {
                EventLottery.Inject();
            }
            if (IdleGoals.Wanted)
            {
                PlayerChat.Inject();
            }
            if (IdleGuide.Wanted)
            {
                IdleGuide.Inject();
            }
            // The result is Present's check of Daily[0], not a check of every write.
            return Present();
        }

        /// <summary>
        /// After trimming, "/pass" or "/pass " plus anything is caught case-insensitively and
        /// returns null without reaching the original. For example, "  /PASS x" is caught, but
        /// "/passes" is forwarded. Text that is not a string is compared as empty.
        /// </summary>
        private static object Send(object channelIndex, object channelId, object windowType, object sendType, object text, object extra, object checkCd)
        {
            var command = (text as string ?? "").Trim();
            if (command.Equals("/pass", StringComparison.OrdinalIgnoreCase) || command.StartsWith("/pass ", StringComparison.OrdinalIgnoreCase))
            {
                Request();
                return null;
            }
            var results = _originalSend?.Obf_HuA(new object[] { channelIndex, channelId, windowType, sendType, text, extra, checkCd });
            return results is { Length: > 0 } ? results[0] : null;
        }

        /// <summary>
        /// Injects first if the rows are gone, then sends MsgId with the payload "open". The 6-tick
        /// countdown is armed only after the send, so a throwing send never opens the panel.
        /// </summary>
        internal static void Request()
        {
            try
            {
                if (!Present())
                {
                    Inject();
                }
                SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.Obf_jBd(MsgId, Encoding.UTF8.GetBytes("open"), 0, null);
                _openInTicks = 6;
            }
            catch (Exception ex)
            {
                Debug.LogError($"[LansaNix.Pass] request failed: {ex}");
            }
        }

        /// <summary>
        /// The UI manager is passed as self, and ActivityId as the sixth argument, so the panel
        /// gets the injected activity's id.
        /// </summary>
        private static void Open()
        {
            try
            {
                var global = _global;
                var uiManager = global?.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
                var openPanel = uiManager?.Obf_RuA<Obf_Ef>("OpenPanelDefault");
                var panel = global?.Obf_LuA<object>("UINames.UI_Sys_Season_TaskPanel");
                if (openPanel == null || panel == null)
                {
                    Debug.LogWarning($"[LansaNix.Pass] UI manager or task panel not found (open {openPanel != null}, panel {panel})");
                    return;
                }
                openPanel.Obf_HuA(new object[] { uiManager, panel, null, null, null, ActivityId });
            }
            catch (Exception ex)
            {
                Debug.LogError($"[LansaNix.Pass] open failed: {ex}");
            }
        }

        /// <summary>
        /// One task row is written per challenge, keyed by its TaskId, and description and name
        /// share one text id. For Daily[0], that gives key 99130001, progress target (103022, 100)
        /// and award 99130300. Every other field gets a zero, an empty string or an empty list.
        /// </summary>
        private static void Task(Obf_ff tasks, Challenge c, long sonType, long text)
        {
            RawSet(tasks, c.TaskId, Row(
                "_iTaskID", c.TaskId,
                "_iTaskType", TaskType,
                "_iTaskSonType", sonType,
                "_iTaskDescribe", List(text),
                "_iName", List(text),
                "_kProgressTarget", List(List(ProgressCondition, c.Target)),
                "_kTrack", List(List("")),
                "_kPCTrack", List(List("")),
                "_iAward", AwardId(c.Reward),
                "_iShowTaskProgress", 0L,
                "_iAcquire", List(),
                "_iBeforeDescribe", List(0L),
                "_iCondition", 0L,
                "_iDefeat", 0L,
                "_iDungeonDifficulty", 0L,
                "_iDungeonID", 0L,
                "_iIfGiveUp", 0L,
                "_iIfRepeat", 0L,
                "_iIfReset", 0L,
                "_iIsGlobalTask", 0L,
                "_iShowAccept", 0L,
                "_iShowItem", 0L,
                "_iShowItemDisc", List(0L),
                "_iShowOnMap", 0L,
                "_iShowTag", List(0L),
                "_iStageName", List(0L),
                "_iStrongerRank", 0L,
                "_iStrongerSource", List(),
                "_iTargetDescribe", List(0L),
                "_iTaskRank", 0L,
                "_kAcceptAction", List(List("")),
                "_kAcceptTask", List(0L),
                "_kDeliverTask", List(),
                "_kEXECAction", List(List("")),
                "_kEXP", List(),
                "_kIcon", "",
                "_kMultiverseArray", List(),
                "_kNPCAcceptMark", "",
                "_kNPCDeliverMark", "",
                "_kNPCProgressMark", "",
                "_kObjective", 0L,
                "_kPic", "",
                "_kPreTask", List(),
                "_kStartTime", List(),
                "_kTimeLimit", 0L));
        }

        /// <summary>
        /// Writes a group row and an award entry under the same id; the award is a list with one
        /// row previewing PassExpItem with the reward amount.
        /// </summary>
        private static void Award(Obf_ff groups, Obf_ff awards, long reward)
        {
            var id = AwardId(reward);
            RawSet(groups, id, Row("_iID", id, "_itype", 0L, "_iValue_default", id));
            RawSet(awards, id, List(Row("_iID", id, "_kPreview", List(List((long)PassExpItem, reward)))));
        }

        /// <summary>
        /// 300 gives 99130300 and 1000 gives 99131000.
        /// </summary>
        private static long AwardId(long reward)
        {
            return 99130000 + reward;
        }

        internal static void Text(Obf_ff texts, long id, string value)
        {
            RawSet(texts, id, Row("_iID", id, "_kDes", value));
        }

        // The Lua tables are written raw, past any metatable.
        internal static void RawSet(Obf_ff table, object key, object value)
        {
            // rawset is looked up from _global on every call.
            _global.Obf_LuA<Obf_Ef>("rawset").Obf_HuA(new object[] { table, key, value });
        }

        // The value table of a config manager.
        internal static Obf_ff Values(Obf_ff manager, string config)
        {
            return manager.Obf_RuA<Obf_ff>(config)?.Obf_RuA<Obf_ff>("m_kConfigData")?.Obf_RuA<Obf_ff>("m_kValues");
        }

        // An empty Lua table, with table.pack's bookkeeping fields cleared.
        private static Obf_ff NewTable()
        {
            // Indexing [0] relies on table.pack returning at least one result; the two cleared
            // fields leave the table with no keys.
            var table = (Obf_ff)_global.Obf_LuA<Obf_Ef>("table.pack").Obf_HuA(Array.Empty<object>())[0];
            var rawset = _global.Obf_LuA<Obf_Ef>("rawset");
            rawset.Obf_HuA(new object[] { table, "n", null });
            rawset.Obf_HuA(new object[] { table, "__paramslen", null });
            return table;
        }

        // A 1-based Lua array.
        internal static Obf_ff List(params object[] items)
        {
            var table = NewTable();
            for (var i = 0; i < items.Length; i++)
            {
                // i + 1 shifts to Lua's indices: List(a, b) sets keys 1 and 2.
                table.Obf_luA<long, object>(i + 1, items[i]);
            }
            return table;
        }

        // A record keyed by its own field names, for the configs read by name.
        internal static Obf_ff Row(params object[] fields)
        {
            var table = NewTable();
            // Arguments are read as name/value pairs. With an odd count the last name is dropped,
            // so Row("a", 1, "b") sets only a. A name that is not a string makes the cast throw.
            for (var i = 0; i + 1 < fields.Length; i += 2)
            {
                table.Obf_luA<string, object>((string)fields[i], fields[i + 1]);
            }
            return table;
        }

        // The daily and weekly challenges: task id, text, target count and reward amount.
        private static readonly Challenge[] Daily = new[]
        {
            new Challenge(99130001, "Derrote 100 monstros", 100, 300),
            new Challenge(99130002, "Derrote 50 monstros em grupo", 50, 300),
            new Challenge(99130003, "Alcance 60 de atividade diária", 60, 300),
            new Challenge(99130004, "Conclua uma masmorra", 1, 300),
            new Challenge(99130005, "Conclua 3 tarefas", 3, 300),
        };

        /// <summary>
        /// Weekly ids run from 99130101 to 99130107, and each reward is 1000, matching the second
        /// award amount in Inject.
        /// </summary>
        private static readonly Challenge[] Weekly = new[]
        {
            new Challenge(99130101, "Derrote 1000 monstros", 1000, 1000),
            new Challenge(99130102, "Derrote 300 monstros em grupo", 300, 1000),
            new Challenge(99130103, "Ganhe 300 de atividade diária", 300, 1000),
            new Challenge(99130104, "Conclua 5 masmorras", 5, 1000),
            new Challenge(99130105, "Participe de 3 lutas contra MVP", 3, 1000),
            new Challenge(99130106, "Conclua 20 tarefas", 20, 1000),
            new Challenge(99130107, "Jogue em 5 dias", 5, 1000),
        };

        /// <summary>
        /// The constructor takes the text second, before target and reward, unlike the field order.
        /// </summary>
        private sealed class Challenge
        {
            public readonly long TaskId;
            public readonly long Target;
            public readonly long Reward;
            public readonly string Text;

            public Challenge(long taskId, string text, long target, long reward)
            {
                TaskId = taskId;
                Text = text;
                Target = target;
                Reward = reward;
            }
        }

        /// <summary>
        /// Both wrappers are held in static fields, so the delegates handed to Lua stay referenced
        /// by the class.
        /// </summary>
        private static readonly SendMsg SendWrapper = Send;
        private static readonly LuaPatches.SelfMethod ReloadWrapper = Reload;

        // LC_ChatHelper.SendMsg(channelIndex, channelId, windowType, sendType, text, extra,
        // checkCd).
        public delegate object SendMsg(object channelIndex, object channelId, object windowType, object sendType, object text, object extra, object checkCd);
    }
}
