/*
 * Drives client-side additions to the game through its Lua runtime and Unity UI, each from a Tick
 * method meant to be called repeatedly. PlazaFx keeps a list of configured effects and replays
 * each one on its own timer at a position snapped to the ground, using the Lua helper's
 * GetGfxParamTable and ActionGfxShowNew pair. Every five seconds it also adds tree stage rows to
 * the NPC config table if they are missing. PreviewZoom replaces the model render manager's camera
 * offset delegates with wrappers that return a sentinel while the pointer is over a scrollable
 * element. QuitButton clones the settings button in the main menu into a quit button that runs the
 * window close handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HappyEngine.Base;
using LuaTable = Obf_R.Obf_ff;
using LuaFunction = Obf_R.Obf_Ef;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    // reproduz o tocado de efeito que o GetGfxParamTable+ActionGfxShowNew faz:
    // posição, escala, bind, grupo amigo e efeito do mundo -- mais nada
    internal static class PlazaFx
    {
        [Serializable]
        public sealed class Effect
        {
            public float x;
            public float y;
            public float z;
            public string gfx = "";
            /// <summary>
            /// Seconds between replays of this effect. Tick raises it to at least 2, so a value of
            /// 0.5 still replays every 2 seconds.
            /// </summary>
            public float every = 10f;
            public float seconds = 6f;
            public float scale = 1f;
        }

        [Serializable]
        public sealed class View
        {
            public long map;
            public Effect[] effects = Array.Empty<Effect>();
        }

        internal static void Apply(View view)
        {
            // A null view and a view with a null effects array both produce an empty schedule.
            Effect[] all = view?.effects ?? Array.Empty<Effect>();
            _effects = all;
            // Staggers the first plays so they do not all fire in one frame: effect i first plays
            // 1 + 0.7·i seconds after Apply, so the third effect (i = 2) plays at +2.4 s. _next
            // stays index-aligned with _effects.
            _next = all.Select((_, i) => Time.realtimeSinceStartup + 1f + i * 0.7f).ToArray();
            Debug.Log("[LansaNix.PlazaFx] " + _effects.Length + " efeitos na praça");
        }

        internal static void Tick()
        {
            TreeRows();
            float now = Time.realtimeSinceStartup;
            for (int i = 0; i < _effects.Length; i++)
            {
                if (now < _next[i]) continue;
                Effect e = _effects[i];
                // The next time is counted from now, not from the old due time, so after a long
                // stall each effect plays once instead of catching up in a burst.
                _next[i] = now + Math.Max(2f, e.every);
                // The configured y is passed to Ground and comes back unchanged when no mesh
                // height is found.
                Play(e.gfx, e.x, Ground(e.x, e.y, e.z), e.z, e.seconds, e.scale);
            }
        }

        private const long TreeRow = 200032;
        /// <summary>
        /// Tree rows use TreeStageBase + slot for ids 99200102..99200104 and TreeUnitBase + slot
        /// for units 100206..100208.
        /// </summary>
        private const long TreeStageBase = 99200100; // 102..104 = estágios 2..4
        private const long TreeUnitBase = 100204;
        private static float _treeCheckAt;

        // a cada 5s confere o NPCConfig: só mexe se o 99200104 não existir
        private static void TreeRows()
        {
            // The timer is set before the try block, so a failed attempt also waits five seconds
            // before the next one.
            if (Time.realtimeSinceStartup < _treeCheckAt) return;
            _treeCheckAt = Time.realtimeSinceStartup + 5f;
            try
            {
                LuaTable global = PassChallenges.Global;
                LuaTable dbManager = global?.Obf_RuA<LuaTable>("Lua_DBManager");
                LuaTable manager = dbManager?.Obf_RuA<LuaFunction>("GetInstance")?.Obf_HuA(dbManager)?.FirstOrDefault() as LuaTable;
                LuaTable config = manager == null ? null : PassChallenges.Values(manager, "m_kCFG_NPCConfig");
                if (config == null) return;
                // If the stage 4 row exists, all rows are treated as present. Lua's rawget reads
                // the key without invoking metamethods.
                if (global.Obf_LuA<LuaFunction>("rawget").Obf_HuA(config, TreeStageBase + 4).FirstOrDefault() != null) return;
                LuaTable existing = config.Obf_ruA<long, LuaTable>(TreeRow);
                // Without template row 200032 nothing is added, and the check repeats five seconds
                // later.
                if (existing == null) return;
                for (long slot = 2; slot <= 4; slot++)
                {
                    LuaTable copy = PassChallenges.Row();
                    global.Obf_LuA<LuaFunction>("table.shallowCopy").Obf_HuA(existing, copy);
                    PassChallenges.RawSet(copy, "_iID", TreeStageBase + slot);
                    PassChallenges.RawSet(copy, "_iUnitID", TreeUnitBase + slot);
                    // Stage 4 is written last. If an exception stops the loop early, the check
                    // above still fails, and the next pass rewrites all three rows.
                    PassChallenges.RawSet(config, TreeStageBase + slot, copy);
                }
                Debug.Log("[LansaNix.PlazaFx] árvore: estágios 2 a 4 no NPCConfig");
            }
            catch (Exception e) { Debug.LogWarning("[LansaNix.PlazaFx] árvore: " + e.Message); }
        }

        internal static void Reset()
        {
            _effects = Array.Empty<Effect>();
            _next = Array.Empty<float>();
        }

        private static LuaTable Helper()
        {
            LuaTable global = PassChallenges.Global;
            // Looks first for the module in package.loaded, then for the global table.
            return global?.Obf_LuA<LuaTable>("package.loaded.lua_ut_helper") ?? global?.Obf_LuA<LuaTable>("Lua_UT_Helper");
        }

        /// <summary>
        /// A bind passed in by the caller wins. Otherwise the value under the NotFollow key of
        /// enum_GfxBindType is used. The result is 0 when the enum table is missing and 2 when it
        /// has no such key.
        /// </summary>
        private static object WorldBind(object given)
        {
            if (given != null) return given;
            LuaTable bindType = PassChallenges.Global?.Obf_LuA<LuaTable>("enum_GfxBindType");
            if (bindType == null) return 0L;
            foreach (object key in bindType.Obf_PuA().Cast<object>())
            {
                if ((key?.ToString() ?? "") == "NotFollow") return bindType.Obf_NuA(key);
            }
            return 2L;
        }

        /// <summary>
        /// Returns the local player's transform position, or null when there is no player, no
        /// Transform, or an exception.
        /// </summary>
        internal static Vector3? Hero()
        {
            try
            {
                object player = PassChallenges.Global?.Obf_LuA<LuaFunction>("LC_UnitManager.GetLocalPlayer")?.Obf_HuA()?.FirstOrDefault();
                Transform o = (player as LuaTable)?.Obf_RuA<object>("transform") as Transform;
                return o == null ? (Vector3?)null : o.position;
            }
            catch (Exception e) { Debug.LogWarning("[LansaNix.PlazaFx] herói: " + e.Message); return null; }
        }

        internal static float Ground(float x, float y, float z)
        {
            try
            {
                // The coordinates are passed as doubles and the result is converted with the
                // invariant culture. A numeric reply or a numeric string both work, and a null
                // reply or an exception falls back to y.
                object h = Helper()?.Obf_RuA<LuaFunction>("GetMeshY")?.Obf_HuA((double)x, (double)y, (double)z)?.FirstOrDefault();
                return h == null ? y : Convert.ToSingle(h, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception e) { Debug.LogWarning("[LansaNix.PlazaFx] chão: " + e.Message); return y; }
        }

        /// <summary>
        /// Reports its outcome as a status string instead of throwing. Tick ignores the string.
        /// </summary>
        internal static string Play(string gfx, float x, float y, float z, float seconds, float scale = 1f, object bind = null)
        {
            try
            {
                LuaTable global = PassChallenges.Global;
                LuaTable helper = Helper();
                LuaFunction table = helper?.Obf_RuA<LuaFunction>("GetGfxParamTable");
                LuaFunction show = helper?.Obf_RuA<LuaFunction>("ActionGfxShowNew");
                LuaFunction vector = global?.Obf_LuA<LuaFunction>("Vector3.New");
                // If any of the three Lua functions is missing, nothing is shown.
                if (table == null || show == null || vector == null) return "sem Lua_UT_Helper ou Vector3";
                LuaTable param = table.Obf_HuA()?.FirstOrDefault() as LuaTable;
                if (param == null) return "sem tabela de parâmetros";
                // sem bind dado, fixa no mundo (NotFollow)
                object fixation = WorldBind(bind);
                LuaTable effect = PassChallenges.Row("m_kGfxName", gfx, "m_fGfxTime", (double)seconds, "m_fGfxSpeed", 1.0, "m_kBindName", "", "m_kBindType", fixation);
                param.Obf_luA("effectTable", effect);
                param.Obf_luA("iLevel", 1L);
                param.Obf_luA("fScale", (double)scale);
                param.Obf_luA("bindName", "");
                // iGroup is set only when the Friend enum value resolves.
                object friend = global.Obf_LuA<object>("enum_CampGourpType.Friend");
                if (friend != null) param.Obf_luA("iGroup", friend);
                object pos = vector.Obf_HuA((double)x, (double)y, (double)z)?.FirstOrDefault();
                // Every effect faces a fixed forward direction of (0, 0, 1).
                object dir = vector.Obf_HuA(0.0, 0.0, 1.0)?.FirstOrDefault();
                show.Obf_HuA(param, pos, dir, null);
                return "tocado (fixação " + fixation + ")";
            }
            catch (Exception e) { Debug.LogWarning("[LansaNix.PlazaFx] " + e.Message); return "erro: " + e.Message; }
        }

        private static Effect[] _effects = Array.Empty<Effect>();
        private static float[] _next = Array.Empty<float>();
    }

    // zoom das prévias de modelo: com o ponteiro sobre uma lista rolável,
    // a roda fica para a lista rolar
    internal static class PreviewZoom
    {
        /// <summary>
        /// Returned in place of the original offset while the pointer is over a scrollable element.
        /// </summary>
        private const int NoStep = -100000;

        private static UIModelRenderManager _manager;
        private static UIModelRenderManager.GetCameraMaxOffset _near;
        private static UIModelRenderManager.GetCameraMaxOffset _far;

        internal static void Tick()
        {
            // The manager is found once and cached. Unity's null check makes a destroyed manager
            // be searched for again.
            if (_manager == null) _manager = UnityEngine.Object.FindObjectOfType<UIModelRenderManager>();
            if (_manager == null) return;
            // Comparing against the wrapper stops it from wrapping itself. If the game assigns a
            // new delegate, the next Tick stores it as the original and wraps it again.
            if (_manager.GetCameraMaxNearOffset != null && _manager.GetCameraMaxNearOffset != NearWrapper)
            { _near = _manager.GetCameraMaxNearOffset; _manager.GetCameraMaxNearOffset = NearWrapper; }
            if (_manager.GetCameraMaxFarOffset != null && _manager.GetCameraMaxFarOffset != FarWrapper)
            { _far = _manager.GetCameraMaxFarOffset; _manager.GetCameraMaxFarOffset = FarWrapper; }
        }

        /// <summary>
        /// When no original delegate was captured, the offset is 0.
        /// </summary>
        private static int Near() => OverScrollable() ? NoStep : (_near?.Invoke() ?? 0);
        private static int Far() => OverScrollable() ? NoStep : (_far?.Invoke() ?? 0);

        private static readonly List<RaycastResult> Hits = new List<RaycastResult>();
        private static int _checkedFrame = -1;
        private static bool _overScrollable;

        /// <summary>
        /// The result is cached per frame, so the near and far wrappers share one raycast.
        /// </summary>
        private static bool OverScrollable()
        {
            if (_checkedFrame == Time.frameCount) return _overScrollable;
            _checkedFrame = Time.frameCount;
            // The flag is cleared before the try block, so a failed raycast reports not
            // scrollable.
            _overScrollable = false;
            try
            {
                EventSystem es = EventSystem.current;
                if (es == null) return false;
                Hits.Clear();
                es.RaycastAll(new PointerEventData(es) { position = Input.mousePosition }, Hits);
                // Only the topmost hit is tested. GetEventHandler also searches up that object's
                // parents for a scroll handler.
                _overScrollable = Hits.Count > 0 && ExecuteEvents.GetEventHandler<IScrollHandler>(Hits[0].gameObject) != null;
            }
            catch (Exception e) { Debug.LogWarning("[LansaNix.PreviewZoom] " + e.GetType().Name + ": " + e.Message); }
            return _overScrollable;
        }

        /// <summary>
        /// These are single stored delegate instances, so the != checks in Tick recognise them as
        /// already installed.
        /// </summary>
        private static readonly UIModelRenderManager.GetCameraMaxOffset NearWrapper = Near;
        private static readonly UIModelRenderManager.GetCameraMaxOffset FarWrapper = Far;
    }

    // botão Sair no menu principal: chama o mesmo handler do fechar da janela,
    // que pede confirmação ao usuário
    public static class QuitButton
    {
        private const string Menu = "UI_Sys_MainFunctionMenuWidget_PC(Clone)";
        private const string CloneName = "LansaNix_Quit_Btn";

        private static TMP_Text _label;
        private static TMP_Text _settingsLabel;
        public static void Tick()
        {
            // Copies the settings label's colour and alpha every call, so state changes on the
            // settings button also show on the quit label.
            if (_label != null && _settingsLabel != null)
            {
                if (_label.color != _settingsLabel.color) _label.color = _settingsLabel.color;
                if (_label.alpha != _settingsLabel.alpha) _label.alpha = _settingsLabel.alpha;
            }

            GameObject panel = GameObject.Find(Menu);
            if (panel == null) return;
            Transform[] all = panel.GetComponentsInChildren<Transform>(true);

            // Once the clone exists, Tick only syncs colours. If the menu is rebuilt without the
            // clone, the clone is created again.
            if (all.Any(t => t.name == CloneName)) return;

            Transform setPos = Button(all, "Set");
            Transform supportPos = Button(all, "Questionnaire");
            if (setPos == null || supportPos == null) return;

            GameObject b = UnityEngine.Object.Instantiate(setPos.gameObject, setPos.parent, false);
            b.name = CloneName;
            // mesmo espaçamento dos botões existentes
            b.transform.position = supportPos.position + (supportPos.position - setPos.position);
            b.SetActive(true);

            foreach (Button alt in b.GetComponentsInChildren<Button>(true))
                alt.onClick.RemoveAllListeners();
            foreach (MonoBehaviour mb in b.GetComponentsInChildren<MonoBehaviour>(true))
            {
                // Because && binds tighter than ||, this disables click handlers that are neither
                // Button nor Graphic, and also any component whose type name is
                // LangTransUtils_TMP.
                if (mb is IPointerClickHandler && !(mb is UnityEngine.UI.Button) && !(mb is Graphic) || mb.GetType().Name == "LangTransUtils_TMP") mb.enabled = false;
            }
            b.AddComponent<QuitClick>();

            _label = b.GetComponentsInChildren<TMP_Text>(true).FirstOrDefault(t => t.name == "SetName_TTxt");
            _settingsLabel = setPos.GetComponentsInChildren<TMP_Text>(true)
                .FirstOrDefault(t => t.name == "SetName_TTxt");
            if (_label != null) _label.text = "Sair";

            foreach (Image img in b.GetComponentsInChildren<Image>(true))
            {
                if (img.name != "SetListIcon_Img") continue;
                // If Custom returns no sprite, the copied icon is kept unscaled.
                UnityEngine.Sprite icon = TextureSwap.Custom(Icon, img.sprite);
                if (icon == null) continue;
                img.sprite = icon;
                img.rectTransform.localScale *= IconScale;
            }

            Transform feedbackPos = Button(all, "Feedback");
            Debug.Log("[LansaNix.QuitButton] added: support=" + supportPos.position
                + " settings=" + setPos.position + " quit=" + b.transform.position + " feedback=" + (feedbackPos != null ? feedbackPos.position.ToString() : "none") + " label="
                + (_label != null ? _label.color + "/" + _label.alpha + " enabled=" + _label.enabled : "none")
                + " settingsLabel=" + (_settingsLabel != null ? _settingsLabel.color.ToString() : "none"));
        }

        private const string Icon = "lansanix_quit_icon";
        private const float IconScale = 0.72f;
        private static Transform Button(Transform[] all, string key)
        {
            return all.FirstOrDefault(t => t.name == key + "_Btn" && t.gameObject.activeInHierarchy && t.GetComponent<RectTransform>() != null);
        }

        private sealed class QuitClick : MonoBehaviour, IPointerClickHandler
        {
            /// <summary>
            /// If the Lua call throws, the error is logged and the application quits without asking
            /// for confirmation.
            /// </summary>
            public void OnPointerClick(PointerEventData eventData)
            {
                try
                {
                    LA_LuaManager lua = SingletonMonoBehaviour<LA_LuaManager>.Instance;
                    lua.Obf_OD(lua.Obf_jD().Obf_PTA().Obf_RuA<LuaTable>("GameLogic"), "OnWindowCloseButtonClick", new object[0]);
                }
                catch (Exception e) { Debug.LogError("[LansaNix.QuitButton] confirm popup failed, quitting: " + e); Application.Quit(); }
            }
        }
    }
}
