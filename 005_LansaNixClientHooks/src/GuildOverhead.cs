/*
 * Forces the guild name and icon flags on in the HUD map-limit parameters, then wraps the guild
 * HUD element's RefreshAll and the nameplate mesh's UpdateGuildState and SetImage so that a unit's
 * guild emblem sprites are looked up in the guild icon config and pushed onto its overhead meshes.
 * Install saves the original Lua functions, installs the wrappers and clears all shared static
 * state; Tick must then be called repeatedly to drain the queues the hooks fill. ApplyEmblem
 * records each unit's emblem by UUID and queues its overhead for a mesh rebuild when the emblem
 * changes. OnSetImage hides the guild area after a guild image loads and queues it to be shown
 * again, or queues a retry when the load throws. Once logs only the first caught exception.
 */
using System;
using System.Collections.Generic;
using LuaTable = Obf_R.Obf_ff;
using LuaClosure = Obf_R.Obf_Ef;
using LuaEnv = Obf_R.Obf_Cf;
using UnityEngine;

namespace LansaNix.ClientHooks
{
    // Player's guild emblem over overhead / target / HUD unit plates: render the iconType
    // and backgroundType of the GuildIcon head-info value, inside the existing
    // GuildArea overlay.
    public static class GuildOverhead
    {
        /// <summary>
        /// Delegate shapes matching the Lua functions being replaced. Each wrapper is kept in a
        /// static readonly field below, so the same delegate instance is handed to Lua on every
        /// install and stays referenced by this class.
        /// </summary>
        public delegate object MapLimitMethod(object a1, object a2);
        public delegate void SelfMethod(LuaTable self);
        public delegate void SetImageMethod(LuaTable self, object node, object id);
        public delegate void LoadCallback(object id);

        /// <summary>
        /// Both casings are requested. PreloadAtlas loads each name separately, so a throw on one
        /// name does not stop the other.
        /// </summary>
        private static readonly string[] AtlasNames = { "Guild_Icon.spriteatlasv2", "guild_icon.spriteatlasv2" };
        private static readonly MapLimitMethod MapLimitWrapper = OnGetMapLimitParam;
        private static readonly SelfMethod RefreshAllWrapper = OnRefreshAll;
        private static readonly SelfMethod UpdateGuildWrapper = OnUpdateGuildState;
        private static readonly SetImageMethod SetImageWrapper = OnSetImage;
        /// <summary>
        /// The callback body is empty; it exists only to be passed to the atlas load call.
        /// </summary>
        private static readonly LoadCallback AtlasLoaded = OnAtlasLoaded;

        private static LA_LuaManager _manager;
        private static LuaEnv _env;
        private static LuaTable _global;
        /// <summary>
        /// Built lazily by WhiteTable and reset by Install, so a new Lua environment gets its own
        /// table.
        /// </summary>
        private static LuaTable _whiteColor;

        // Host-side next() and rawequal bound from _G. rawequal decides mesh table identity.
        private static LuaClosure _next;
        private static LuaClosure _rawEqual;

        // Original Lua functions replaced by the hooks.
        private static LuaClosure _origMapLimit;
        private static LuaClosure _origRefreshAll;
        private static LuaClosure _origUpdateGuild;
        private static LuaClosure _origSetImage;

        /// <summary>
        /// Each flag is set only once its target function has been found and replaced. While either
        /// flag is false, Tick calls HookModules again, so a module that could not be found at
        /// Install can still be hooked later.
        /// </summary>
        private static bool _hookedGuild;
        private static bool _hookedPlate;
        /// <summary>
        /// _reported gates Once. _tickCount drives Tick's every-12th-call slow path.
        /// </summary>
        private static bool _reported;
        private static int _tickCount;

        // Last applied emblem per owner UUID. A change queues the overhead for a mesh rebuild.
        private static readonly Dictionary<string, string> LastEmblem =
            new Dictionary<string, string>(StringComparer.Ordinal);

        // Overheads whose guild mesh is rebuilt on the next Tick, and meshes whose
        // GuildArea is shown again on the next Tick.
        private static readonly List<LuaTable> PendingRebuild = new List<LuaTable>();
        private static readonly List<LuaTable> PendingRedraw = new List<LuaTable>();

        // SetImage calls on guild nodes that failed; retried while the node's sprite name
        // stays the same, up to 30 attempts.
        private static readonly List<RetryEntry> PendingRetry = new List<RetryEntry>();

        /// <summary>
        /// Everything is reset first, so a second Install into a new environment keeps no tables,
        /// originals or queue entries from the previous one. If GetMapLimitParam is missing, the
        /// method returns with _origMapLimit still null, and Tick then does nothing until the next
        /// Install.
        /// </summary>
        internal static void Install(LA_LuaManager manager, LuaEnv env, LuaTable global)
        {
            _manager = manager;
            _env = env;
            _global = global;
            _whiteColor = null;
            _next = global?.Obf_RuA<LuaClosure>("next");
            _rawEqual = global?.Obf_RuA<LuaClosure>("rawequal");
            // The originals are cleared before any hook is installed, so a wrapper never forwards
            // to a function kept from an earlier environment.
            _origSetImage = _origUpdateGuild = _origRefreshAll = null;
            _origMapLimit = null;
            _reported = _hookedPlate = _hookedGuild = false;
            _tickCount = 0;
            LastEmblem.Clear();
            PendingRebuild.Clear();
            PendingRedraw.Clear();
            PendingRetry.Clear();

            try
            {
                LuaTable hudHelper = LuaPatches.Module(manager, global, "lc_hudhelper");
                LuaClosure mapLimit = hudHelper?.Obf_RuA<LuaClosure>("GetMapLimitParam");
                if (mapLimit == null)
                {
                    UnityEngine.Debug.LogWarning("[LansaNix.GuildOverhead] lc_hudhelper.GetMapLimitParam not found");
                    return;
                }
                _origMapLimit = mapLimit;
                // The map-limit hook goes in before the module hooks. HookModules may find neither
                // module yet; Tick retries it later.
                hudHelper.Obf_luA<string, MapLimitMethod>("GetMapLimitParam", MapLimitWrapper);
                PreloadAtlas();
                HookModules();
                UnityEngine.Debug.Log("[LansaNix.GuildOverhead] installed (guild=" + _hookedGuild + ", plate=" + _hookedPlate + ")");
            }
            catch (Exception ex)
            {
                // An install failure is logged directly with the same prefix, without going
                // through Once.
                UnityEngine.Debug.LogWarning("[LansaNix.GuildOverhead] " + ex.GetType().Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Each call first drains the rebuild and redraw queues, so a guild area hidden by
        /// OnSetImage comes back on the next call. Only every 12th call goes on to the slow path.
        /// For example, calls 1 to 11 return after ProcessRedraws, while call 12 also retries
        /// module hooks and processes pending image retries.
        /// </summary>
        internal static void Tick()
        {
            // A null _origMapLimit means Install stopped before the first hook was in place, so
            // there is nothing to drive.
            if (_global == null || _origMapLimit == null)
            {
                return;
            }
            try
            {
                ProcessRebuilds();
                ProcessRedraws();
                if (++_tickCount % 12 != 0)
                {
                    return;
                }
                if (!_hookedGuild || !_hookedPlate)
                {
                    HookModules();
                }
                ProcessRetries();
            }
            catch (Exception ex)
            {
                Once(ex);
            }
        }

        /// <summary>
        /// Starts one load per atlas name through Lua_UT_ResourceUtils.LoadUObjectToIDWithTag, with
        /// AtlasLoaded as the completion callback. The returned values are ignored. If the utility
        /// table or the function is missing, nothing is loaded and nothing is logged.
        /// </summary>
        private static void PreloadAtlas()
        {
            LuaTable resourceUtils = _global?.Obf_RuA<LuaTable>("Lua_UT_ResourceUtils");
            LuaClosure load = resourceUtils?.Obf_RuA<LuaClosure>("LoadUObjectToIDWithTag");
            if (load == null)
            {
                return;
            }
            foreach (string atlasName in AtlasNames)
            {
                try
                {
                    load.Obf_HuA(new object[] { atlasName, AtlasLoaded });
                }
                catch (Exception ex)
                {
                    Once(ex);
                }
            }
        }

        private static void OnAtlasLoaded(object id)
        {
        }

        /// <summary>
        /// The two halves are tried independently, and each sets its own flag only when its target
        /// function was found.
        /// </summary>
        private static void HookModules()
        {
            if (!_hookedGuild)
            {
                LuaTable guildModule = LuaPatches.Module(_manager, _global, "lc_hudelement_guild");
                LuaClosure refreshAll = guildModule?.Obf_RuA<LuaClosure>("RefreshAll");
                if (refreshAll != null)
                {
                    _origRefreshAll = refreshAll;
                    guildModule.Obf_luA<string, SelfMethod>("RefreshAll", RefreshAllWrapper);
                    _hookedGuild = true;
                }
            }
            if (!_hookedPlate)
            {
                LuaTable plateModule = LuaPatches.Module(_manager, _global, "lc_meshui_nameplate");
                LuaClosure updateGuild = plateModule?.Obf_RuA<LuaClosure>("UpdateGuildState");
                if (updateGuild != null)
                {
                    _origUpdateGuild = updateGuild;
                    plateModule.Obf_luA<string, SelfMethod>("UpdateGuildState", UpdateGuildWrapper);
                    // The plate counts as hooked even when SetImage is absent. In that case
                    // SetImage stays unwrapped and is not looked up again, because _hookedPlate is
                    // already true.
                    LuaClosure setImage = plateModule.Obf_RuA<LuaClosure>("SetImage");
                    if (setImage != null)
                    {
                        _origSetImage = setImage;
                        plateModule.Obf_luA<string, SetImageMethod>("SetImage", SetImageWrapper);
                    }
                    // The GuildDisplay property handler is pointed at the same wrapper, so updates
                    // that go through the handler table also reach OnUpdateGuildState.
                    PatchPropertyHandler(plateModule);
                    _hookedPlate = true;
                }
            }
        }

        /// <summary>
        /// Writes UpdateGuildWrapper into slot 1 of the PropertyHandlers entry keyed by the
        /// GuildDisplay enum value. It is called for the module table and also for each guild mesh
        /// in ApplyEmblem; calling it again writes the same wrapper again. It returns quietly when
        /// the enum value or the handler entry is missing.
        /// </summary>
        private static void PatchPropertyHandler(LuaTable plate)
        {
            long guildDisplay = HudProp("GuildDisplay");
            if (guildDisplay == long.MinValue)
            {
                return;
            }
            LuaTable handler = plate.Obf_RuA<LuaTable>("PropertyHandlers")?.Obf_ruA<long, LuaTable>(guildDisplay);
            if (handler == null)
            {
                return;
            }
            handler.Obf_luA<long, SelfMethod>(1L, UpdateGuildWrapper);
        }

        /// <summary>
        /// Calls the original with both arguments and keeps only its first result. When that result
        /// is a table, the ShowGuildName and ShowGuildIcon entries are set to true, whatever the
        /// original put there. A non-table result is returned untouched, and any extra return
        /// values are dropped.
        /// </summary>
        private static object OnGetMapLimitParam(object a1, object a2)
        {
            object[] results = _origMapLimit?.Obf_HuA(new object[] { a1, a2 });
            object result = results != null && results.Length != 0 ? results[0] : null;
            LuaTable param = result as LuaTable;
            if (param != null)
            {
                try
                {
                    long showName = HudProp("ShowGuildName");
                    long showIcon = HudProp("ShowGuildIcon");
                    if (showName != long.MinValue)
                    {
                        param.Obf_luA<long, bool>(showName, true);
                    }
                    if (showIcon != long.MinValue)
                    {
                        param.Obf_luA<long, bool>(showIcon, true);
                    }
                }
                catch (Exception ex)
                {
                    Once(ex);
                }
            }
            return result;
        }

        /// <summary>
        /// The original RefreshAll runs first, so the emblem is applied on top of its output. An
        /// exception from the original is outside the try, so it reaches the Lua caller rather than
        /// Once.
        /// </summary>
        private static void OnRefreshAll(LuaTable self)
        {
            _origRefreshAll?.Obf_HuA(new object[] { self });
            if (self == null)
            {
                return;
            }
            try
            {
                ApplyEmblem(self);
            }
            catch (Exception ex)
            {
                Once(ex);
            }
        }

        /// <summary>
        /// Gives up early when any of these hold: there is no unit, the unit has a masked face, its
        /// guild value is not positive, name info is hidden and the unit is neither selected nor
        /// hovered, or the icon data, the icon config or either sprite name is missing.
        /// </summary>
        private static void ApplyEmblem(LuaTable self)
        {
            LuaTable unit = CallTable(self, "GetUnit");
            if (unit == null)
            {
                return;
            }
            long maskFaceKey = AttrKey("IsMaskFace");
            if (maskFaceKey != long.MinValue && IsTruthy(CallOne(unit, "GetHeadInfoDataRaw", maskFaceKey)))
            {
                return;
            }
            long guildKey = AttrKey("Guild");
            if (guildKey == long.MinValue || LuaPatches.ToLong(CallOne(unit, "GetHeadInfoData", guildKey)) <= 0L)
            {
                return;
            }
            LuaTable setting = CallTable(self, "GetCachedSetting");
            LuaTable context = self.Obf_RuA<LuaTable>("m_kContext");
            // showNameInfo stays true when the cached setting is missing or not a bool. For
            // example, bIsShowNameInfo = false together with bIsOnHover = true still gets past the
            // check at the return below.
            bool showNameInfo = true;
            if (setting != null)
            {
                object value = setting.Obf_RuA<object>("bIsShowNameInfo");
                if (value is bool)
                {
                    showNameInfo = (bool)value;
                }
            }
            bool focused = context != null
                && (IsTruthy(context.Obf_RuA<object>("bSelected")) || IsTruthy(context.Obf_RuA<object>("bIsOnHover")));
            if (!showNameInfo && !focused)
            {
                return;
            }
            long iconKey = AttrKey("GuildIcon");
            if (iconKey == long.MinValue)
            {
                return;
            }
            LuaTable icon = CallOne(unit, "GetHeadInfoData", iconKey) as LuaTable;
            if (icon == null)
            {
                return;
            }
            // GetInstance is reached through a dotted path and called with the Lua_DBManager table
            // as its first argument, the same way a Lua colon call passes self.
            object[] dbResults = _global.Obf_LuA<LuaClosure>("Lua_DBManager.GetInstance")
                ?.Obf_HuA(new object[] { _global.Obf_RuA<object>("Lua_DBManager") });
            LuaTable db = dbResults != null && dbResults.Length != 0 ? dbResults[0] as LuaTable : null;
            LuaTable iconConfig = db?.Obf_RuA<LuaTable>("m_kCFG_GuildIconConfig");
            if (iconConfig == null)
            {
                return;
            }
            // Both iconType and backgroundType are resolved through GetSmallIcon on the same
            // config table.
            string iconSprite = CallOne(iconConfig, "GetSmallIcon", icon.Obf_RuA<object>("iconType")) as string;
            string frameSprite = CallOne(iconConfig, "GetSmallIcon", icon.Obf_RuA<object>("backgroundType")) as string;
            if (string.IsNullOrEmpty(iconSprite) || string.IsNullOrEmpty(frameSprite))
            {
                return;
            }
            // The emblem key joins the two sprite names, for example "a" and "b" give "a|b". The
            // first time a UUID is seen, its key is only recorded. A later, different key queues
            // this overhead for ProcessRebuilds. A unit without a UUID is not tracked.
            string uuid = unit.Obf_RuA<object>("m_kUUID")?.ToString();
            if (!string.IsNullOrEmpty(uuid))
            {
                string emblem = iconSprite + "|" + frameSprite;
                string previous;
                if (LastEmblem.TryGetValue(uuid, out previous) && !string.Equals(previous, emblem, StringComparison.Ordinal))
                {
                    AddUnique(PendingRebuild, self);
                }
                LastEmblem[uuid] = emblem;
            }
            LuaClosure setProperty = self.Obf_RuA<LuaClosure>("SetProperty");
            if (setProperty == null)
            {
                return;
            }
            long iconProp = HudProp("GuildIconSprite");
            long frameProp = HudProp("GuildFrameSprite");
            long showIconProp = HudProp("ShowGuildIcon");
            // All three property IDs must resolve before any of them is written, so the sprites
            // are never set without the show flag.
            if (iconProp == long.MinValue || frameProp == long.MinValue || showIconProp == long.MinValue)
            {
                return;
            }
            setProperty.Obf_HuA(new object[] { self, iconProp, iconSprite });
            setProperty.Obf_HuA(new object[] { self, frameProp, frameSprite });
            setProperty.Obf_HuA(new object[] { self, showIconProp, true });
            // Walks m_kMeshUI with Lua next, starting from a nil key and visiting at most 32
            // entries. The walk stops at the first nil key. Each mesh that has a Layout_GuildArea
            // node gets its handler patched and its own UpdateGuildState called, which pushes the
            // new properties into that mesh.
            LuaTable meshes = self.Obf_RuA<LuaTable>("m_kMeshUI");
            if (meshes == null || _next == null)
            {
                return;
            }
            object key = null;
            for (int i = 0; i < 32; i++)
            {
                object[] entry = _next.Obf_HuA(new object[] { meshes, key });
                if (entry == null || entry.Length < 2 || entry[0] == null)
                {
                    break;
                }
                key = entry[0];
                LuaTable mesh = entry[1] as LuaTable;
                if (mesh != null && HasGuildArea(mesh))
                {
                    PatchPropertyHandler(mesh);
                    mesh.Obf_RuA<LuaClosure>("UpdateGuildState")?.Obf_HuA(new object[] { mesh });
                }
            }
        }

        /// <summary>
        /// After the original runs, the visibility of Layout_GuildArea is matched to the HUD's
        /// ShowGuildIcon property. A property value that is not a bool counts as hidden.
        /// </summary>
        private static void OnUpdateGuildState(LuaTable self)
        {
            _origUpdateGuild?.Obf_HuA(new object[] { self });
            if (self == null)
            {
                return;
            }
            try
            {
                LuaTable hud = self.Obf_RuA<LuaTable>("m_kHud");
                LuaTable nodes = self.Obf_RuA<LuaTable>("Node");
                if (hud == null || nodes == null)
                {
                    return;
                }
                long areaNode = LuaPatches.ToLong(nodes.Obf_RuA<object>("Layout_GuildArea"));
                long showIconProp = HudProp("ShowGuildIcon");
                if (areaNode == long.MinValue || showIconProp == long.MinValue)
                {
                    return;
                }
                object shown = CallOne(hud, "GetProperty", showIconProp);
                bool visible = shown is bool && (bool)shown;
                LuaClosure setActive = self.Obf_RuA<LuaClosure>("SetActive");
                if (setActive == null)
                {
                    return;
                }
                // A mesh queued in PendingRedraw that should be visible is left as it is (hidden
                // by OnSetImage), so it is not shown before the next Tick's ProcessRedraws.
                // Requests to hide the area still go through right away.
                if (!visible || !ContainsTable(PendingRedraw, self))
                {
                    setActive.Obf_HuA(new object[] { self, areaNode, visible });
                }
                // The frame node is switched on whenever it resolves, whatever the visibility.
                long frameNode = LuaPatches.ToLong(nodes.Obf_RuA<object>("Image_GuildBg"));
                if (frameNode != long.MinValue)
                {
                    setActive.Obf_HuA(new object[] { self, frameNode, true });
                }
            }
            catch (Exception ex)
            {
                Once(ex);
            }
        }

        /// <summary>
        /// The guild node IDs are resolved before the original is called, so a failure can be
        /// sorted into guild and non-guild cases. Exceptions on non-guild nodes are rethrown
        /// unchanged. Failures on guild nodes are queued for retry and swallowed.
        /// </summary>
        private static void OnSetImage(LuaTable self, object nodeObj, object idObj)
        {
            long node = LuaPatches.ToLong(nodeObj);
            long iconNode = long.MinValue;
            long frameNode = long.MinValue;
            long areaNode = long.MinValue;
            LuaTable nodes = self?.Obf_RuA<LuaTable>("Node");
            if (nodes != null)
            {
                iconNode = LuaPatches.ToLong(nodes.Obf_RuA<object>("Image_Guild"));
                frameNode = LuaPatches.ToLong(nodes.Obf_RuA<object>("Image_GuildBg"));
                areaNode = LuaPatches.ToLong(nodes.Obf_RuA<object>("Layout_GuildArea"));
            }
            // Excluding long.MinValue matters because iconNode and frameNode default to that
            // value; without the check, an unresolvable node would match missing node IDs.
            bool guildNode = node != long.MinValue && (node == iconNode || node == frameNode);
            try
            {
                _origSetImage?.Obf_HuA(new object[] { self, nodeObj, idObj });
            }
            catch (Exception)
            {
                if (!guildNode)
                {
                    throw;
                }
                QueueRetry(self, node, idObj);
                return;
            }
            if (!guildNode)
            {
                return;
            }
            // A successful load clears any pending retry for this mesh and node.
            RemoveRetry(self, node);
            try
            {
                LuaTable hud = self.Obf_RuA<LuaTable>("m_kHud");
                long showIconProp = HudProp("ShowGuildIcon");
                if (areaNode == long.MinValue || hud == null || showIconProp == long.MinValue)
                {
                    return;
                }
                object shown = CallOne(hud, "GetProperty", showIconProp);
                if (!(shown is bool && (bool)shown))
                {
                    return;
                }
                // This runs only when ShowGuildIcon is true. The node is tinted white and the
                // matching HUD colour property is set to the same table. The area is then hidden
                // and the mesh is queued, so the next Tick shows the area again if it is still
                // meant to be visible.
                LuaTable white = WhiteTable();
                if (white != null)
                {
                    self.Obf_RuA<LuaClosure>("SetColor")?.Obf_HuA(new object[] { self, node, white });
                    // The frame node uses GuildFrameColor; the icon node uses GuildIconColor.
                    long colorProp = HudProp(node == frameNode ? "GuildFrameColor" : "GuildIconColor");
                    if (colorProp != long.MinValue)
                    {
                        hud.Obf_RuA<LuaClosure>("SetProperty")?.Obf_HuA(new object[] { hud, colorProp, white });
                    }
                }
                self.Obf_RuA<LuaClosure>("SetActive")?.Obf_HuA(new object[] { self, areaNode, false });
                AddUnique(PendingRedraw, self);
            }
            catch (Exception ex)
            {
                Once(ex);
            }
        }

        /// <summary>
        /// The queue is copied and cleared before processing, so an overhead queued while a rebuild
        /// runs waits for the next Tick. Any failure inside one overhead is caught, and the loop
        /// moves on to the next overhead.
        /// </summary>
        private static void ProcessRebuilds()
        {
            if (PendingRebuild.Count == 0 || _next == null)
            {
                return;
            }
            LuaTable[] pending = PendingRebuild.ToArray();
            PendingRebuild.Clear();
            foreach (LuaTable overhead in pending)
            {
                try
                {
                    LuaTable meshes = overhead?.Obf_RuA<LuaTable>("m_kMeshUI");
                    if (meshes == null)
                    {
                        continue;
                    }
                    object key = null;
                    for (int i = 0; i < 32; i++)
                    {
                        object[] entry = _next.Obf_HuA(new object[] { meshes, key });
                        if (entry == null || entry.Length < 2 || entry[0] == null)
                        {
                            break;
                        }
                        key = entry[0];
                        LuaTable mesh = entry[1] as LuaTable;
                        if (mesh != null && HasGuildArea(mesh))
                        {
                            // The mesh is removed and reattached under the same key. If
                            // TryAttachMeshUI returns no table, the key is read again from
                            // m_kMeshUI. Every path through this branch breaks, so only the first
                            // guild mesh of each overhead is rebuilt.
                            overhead.Obf_RuA<LuaClosure>("TryRemoveMeshUI")?.Obf_HuA(new object[] { overhead, key });
                            object[] attached = overhead.Obf_RuA<LuaClosure>("TryAttachMeshUI")?.Obf_HuA(new object[] { overhead, key });
                            LuaTable rebuilt = attached != null && attached.Length != 0 ? attached[0] as LuaTable : null;
                            if (rebuilt == null)
                            {
                                rebuilt = overhead.Obf_RuA<LuaTable>("m_kMeshUI")?.Obf_ruA<object, LuaTable>(key);
                            }
                            if (rebuilt == null)
                            {
                                break;
                            }
                            LuaClosure updateGuild = rebuilt.Obf_RuA<LuaClosure>("UpdateGuildState");
                            if (updateGuild == null)
                            {
                                break;
                            }
                            updateGuild.Obf_HuA(new object[] { rebuilt });
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Once(ex);
                }
            }
        }

        /// <summary>
        /// The queue is cleared even when ShowGuildIcon cannot be resolved, in which case the
        /// queued meshes are dropped. This method only shows areas again; a mesh whose property is
        /// false stays hidden.
        /// </summary>
        private static void ProcessRedraws()
        {
            if (PendingRedraw.Count == 0)
            {
                return;
            }
            LuaTable[] pending = PendingRedraw.ToArray();
            PendingRedraw.Clear();
            long showIconProp = HudProp("ShowGuildIcon");
            if (showIconProp == long.MinValue)
            {
                return;
            }
            foreach (LuaTable mesh in pending)
            {
                try
                {
                    LuaTable hud = mesh?.Obf_RuA<LuaTable>("m_kHud");
                    LuaTable nodes = mesh?.Obf_RuA<LuaTable>("Node");
                    long areaNode = nodes != null ? LuaPatches.ToLong(nodes.Obf_RuA<object>("Layout_GuildArea")) : long.MinValue;
                    bool visible = false;
                    if (hud != null && areaNode != long.MinValue)
                    {
                        object shown = CallOne(hud, "GetProperty", showIconProp);
                        visible = shown is bool && (bool)shown;
                    }
                    if (visible)
                    {
                        mesh.Obf_RuA<LuaClosure>("SetActive")?.Obf_HuA(new object[] { mesh, areaNode, true });
                    }
                }
                catch (Exception ex)
                {
                    Once(ex);
                }
            }
        }

        /// <summary>
        /// Iterates over a copy because entries are removed during the loop, and OnSetImage can
        /// also update or remove entries. An entry is dropped once its attempt count passes 30 or
        /// when the node's sprite name no longer matches, which means a newer image has replaced
        /// it. Trace: the first failure stores 1, and each failed retry with the same id adds 1.
        /// The retry made at 30 sets 31, and the next pass removes the entry. That gives 30
        /// retries, one per slow-path Tick.
        /// </summary>
        private static void ProcessRetries()
        {
            if (PendingRetry.Count == 0)
            {
                return;
            }
            foreach (RetryEntry retry in PendingRetry.ToArray())
            {
                try
                {
                    LuaTable spriteNames = retry.Mesh?.Obf_RuA<LuaTable>("m_kSpriteNameMap");
                    string currentName = spriteNames?.Obf_ruA<long, string>(retry.Node);
                    if (retry.Attempts > 30 || !string.Equals(currentName, retry.ExpectedName, StringComparison.Ordinal))
                    {
                        PendingRetry.Remove(retry);
                        continue;
                    }
                    OnSetImage(retry.Mesh, retry.Node, retry.Id);
                }
                catch (Exception ex)
                {
                    Once(ex);
                }
            }
        }

        /// <summary>
        /// Keeps at most one entry per mesh and node pair. A repeat failure with the same id
        /// increments the count; a different id resets the count to 1 and replaces the id. In both
        /// cases the expected sprite name is read again from m_kSpriteNameMap.
        /// </summary>
        private static void QueueRetry(LuaTable mesh, long node, object id)
        {
            LuaTable spriteNames = mesh?.Obf_RuA<LuaTable>("m_kSpriteNameMap");
            string expectedName = spriteNames?.Obf_ruA<long, string>(node);
            for (int i = 0; i < PendingRetry.Count; i++)
            {
                RetryEntry retry = PendingRetry[i];
                if (retry.Node == node && SameLuaTable(retry.Mesh, mesh))
                {
                    retry.Attempts = Equals(retry.Id, id) ? retry.Attempts + 1 : 1;
                    retry.Id = id;
                    retry.ExpectedName = expectedName;
                    return;
                }
            }
            PendingRetry.Add(new RetryEntry { Mesh = mesh, Node = node, Id = id, ExpectedName = expectedName, Attempts = 1 });
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not skip the element that moves into the freed index.
        /// </summary>
        private static void RemoveRetry(LuaTable mesh, long node)
        {
            for (int i = PendingRetry.Count - 1; i >= 0; i--)
            {
                if (PendingRetry[i].Node == node && SameLuaTable(PendingRetry[i].Mesh, mesh))
                {
                    PendingRetry.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns one shared table with r, g, b and a all set to 1.0, built once per Install. It
        /// returns null when there is no Lua environment.
        /// </summary>
        private static LuaTable WhiteTable()
        {
            if (_whiteColor != null)
            {
                return _whiteColor;
            }
            if (_env == null)
            {
                return null;
            }
            LuaTable color = _env.Obf_wTA();
            color.Obf_luA<string, double>("r", 1d);
            color.Obf_luA<string, double>("g", 1d);
            color.Obf_luA<string, double>("b", 1d);
            color.Obf_luA<string, double>("a", 1d);
            _whiteColor = color;
            return color;
        }

        private static bool HasGuildArea(LuaTable mesh)
        {
            LuaTable nodes = mesh?.Obf_RuA<LuaTable>("Node");
            return nodes != null && nodes.Obf_RuA<object>("Layout_GuildArea") != null;
        }

        /// <summary>
        /// Resolves an enum_HudProperty entry through a dotted global path. long.MinValue comes
        /// back when there are no globals, and callers treat that value as unavailable.
        /// </summary>
        private static long HudProp(string name)
        {
            if (_global != null)
            {
                return LuaPatches.ToLong(_global.Obf_LuA<object>("enum_HudProperty." + name));
            }
            return long.MinValue;
        }

        /// <summary>
        /// Does the same lookup under enum_unitAttrClientMap, with the same long.MinValue
        /// convention.
        /// </summary>
        private static long AttrKey(string name)
        {
            if (_global != null)
            {
                return LuaPatches.ToLong(_global.Obf_LuA<object>("enum_unitAttrClientMap." + name));
            }
            return long.MinValue;
        }

        /// <summary>
        /// Calls the named method with the target as its first argument, as in a Lua colon call,
        /// and returns the first result as a table. It returns null when the target, the method or
        /// the results are missing.
        /// </summary>
        private static LuaTable CallTable(LuaTable target, string method)
        {
            object[] results = target?.Obf_RuA<LuaClosure>(method)?.Obf_HuA(new object[] { target });
            if (results == null || results.Length == 0)
            {
                return null;
            }
            return results[0] as LuaTable;
        }

        /// <summary>
        /// Same calling pattern with one extra argument; the first result is returned as an untyped
        /// object.
        /// </summary>
        private static object CallOne(LuaTable target, string method, object arg)
        {
            object[] results = target?.Obf_RuA<LuaClosure>(method)?.Obf_HuA(new object[] { target, arg });
            if (results == null || results.Length == 0)
            {
                return null;
            }
            return results[0];
        }

        /// <summary>
        /// Follows Lua truthiness, where only nil and false are false. For example, 0 and an empty
        /// string both count as true here.
        /// </summary>
        private static bool IsTruthy(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is bool)
            {
                return (bool)value;
            }
            return true;
        }

        /// <summary>
        /// Compares by reference first. When the references differ, Lua rawequal decides, as noted
        /// at _rawEqual. Without rawequal, or if it returns no bool, distinct references count as
        /// different.
        /// </summary>
        private static bool SameLuaTable(LuaTable a, LuaTable b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (a == null || b == null || _rawEqual == null)
            {
                return false;
            }
            object[] results = _rawEqual.Obf_HuA(new object[] { a, b });
            if (results == null || results.Length == 0)
            {
                return false;
            }
            object equal = results[0];
            return equal is bool && (bool)equal;
        }

        /// <summary>
        /// A linear scan that uses SameLuaTable, so two references that are rawequal count as one
        /// entry.
        /// </summary>
        private static bool ContainsTable(List<LuaTable> list, LuaTable table)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (SameLuaTable(list[i], table))
                {
                    return true;
                }
            }
            return false;
        }

        private static void AddUnique(List<LuaTable> list, LuaTable table)
        {
            if (!ContainsTable(list, table))
            {
                list.Add(table);
            }
        }

        /// <summary>
        /// Only the first exception after Install is logged; every later one is dropped until
        /// Install resets the flag.
        /// </summary>
        private static void Once(Exception ex)
        {
            if (_reported)
            {
                return;
            }
            _reported = true;
            UnityEngine.Debug.LogWarning("[LansaNix.GuildOverhead] " + ex.GetType().Name + ": " + ex.Message);
        }

        /// <summary>
        /// A class rather than a struct, so QueueRetry can change an entry in place while it sits
        /// in PendingRetry.
        /// </summary>
        private sealed class RetryEntry
        {
            public LuaTable Mesh;
            public long Node;
            public object Id;
            public string ExpectedName;
            public int Attempts;
        }
    }
}
