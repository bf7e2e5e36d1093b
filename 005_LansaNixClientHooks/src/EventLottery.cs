/*
 * Plugs a server-described event draw into the game's native lottery screens by replacing
 * functions in several Lua modules with C# handlers. Apply stores the latest View, and Inject
 * writes a draw row and two prize pools into the loaded config tables. Patch must run first,
 * because it installs the handlers that return that row and check the ticket count before a draw.
 * Every override acts only while _on is set: Open sets it and opens the panel. Tick then hides
 * extra widgets, retitles the window and refreshes the guarantee line. Leave, called from Tick
 * once no lottery window stays visible, clears _on and undoes those UI changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;

namespace LansaNix.ClientHooks
{
    /// <summary>Native event draw. Defaults keep the existing 99301 pool.</summary>
    public static class EventLottery
    {
        internal const long TrackerTask = 99160005L;
        private const long DefaultDraw = 99301L;
        private const long TextBase = 99180000000L;
        private const long TicketName = 12390001168L;
        private const long TicketText = 12390100508L;
        private const string Window = "UI_Sys_LotteryWindow(Clone)";
        private const string Result = "UI_Sys_LotteryGetWindow(Clone)";
        private const string Title = "Sorteio do Evento";

        /// <summary>
        /// Used only to format the rare-chance percentage, so a value such as 23.3 prints with a
        /// decimal comma.
        /// </summary>
        private static readonly CultureInfo Pt = CultureInfo.GetCultureInfo("pt-BR");
        /// <summary>
        /// Each handler is one cached delegate instance, so every Patch call hands the same objects
        /// to Obf_luA.
        /// </summary>
        private static readonly SelfGet LotteryCfgHandler = LotteryCfg;
        private static readonly SelfGet ModelCfgHandler = s => ModelCfg(s, _modelCfg);
        private static readonly SelfGet ResultModelCfgHandler = s => ModelCfg(s, _resultModelCfg);
        private static readonly IdGet FunctionIdHandler = FunctionId;
        private static readonly LuaPatches.SelfMethod CoinsHandler = s => Coins(s, _coins);
        private static readonly LuaPatches.SelfMethod ResultCoinsHandler = s => Coins(s, _resultCoins);
        private static readonly LuaPatches.SelfMethod InfoHandler = Info;
        private static readonly LuaPatches.SelfMethod DrawTimesHandler = DrawTimes;
        /// <summary>
        /// The counts 1, 10 and 50 match the ticket amounts Inject writes into _kMinRoll, _kMidRoll
        /// and _kMaxRoll.
        /// </summary>
        private static readonly LuaPatches.SelfMethod OnceHandler = s => Draw(s, 1, _once);
        private static readonly LuaPatches.SelfMethod TenHandler = s => Draw(s, 10, _ten);
        private static readonly LuaPatches.SelfMethod TwentyHandler = s => Draw(s, 50, _twenty);
        private static readonly LuaPatches.SelfMethod AgainHandler = Again;
        private static readonly LuaPatches.SelfMethod PrizeInfoHandler = s => PrizeInfo(s, _prizeInfo);
        private static readonly LuaPatches.SelfMethod PrizeWindowInfoHandler = s => PrizeInfo(s, _prizeWindowInfo);

        /// <summary>
        /// Last view passed to Apply. It is null until then, which makes Wanted false.
        /// </summary>
        private static View _view;
        /// <summary>
        /// _plazaHello makes the "plaza:hello" request go out once, until ResetHello clears it. _on
        /// is true from Open until Leave, and every override checks it.
        /// </summary>
        private static bool _plazaHello, _on;
        /// <summary>
        /// Set by Open. Tick allows a 5-second grace period from this moment before it may call
        /// Leave.
        /// </summary>
        private static float _openedAt;
        /// <summary>
        /// Draw row built by Inject. Patch clears it, and the config overrides return it only while
        /// it is non-null.
        /// </summary>
        private static Obf_R.Obf_ff _row;
        /// <summary>
        /// Last time Tick saw a lottery window. Leave runs after more than 2 seconds without one.
        /// </summary>
        private static float _seenAt;
        /// <summary>
        /// Previous function values returned by Wrap. A value is null when its module or function
        /// was not found, and the handlers then skip the call through ?.
        /// </summary>
        private static Obf_R.Obf_Ef _lotteryCfg, _functionId, _modelCfg, _resultModelCfg;
        private static Obf_R.Obf_Ef _coins, _resultCoins, _info, _drawTimes;
        private static Obf_R.Obf_Ef _once, _ten, _twenty, _again;
        private static Obf_R.Obf_Ef _prizeInfo, _prizeWindowInfo;
        /// <summary>
        /// Title text object that Tick rewrote, together with its earlier text, so Leave can put
        /// the text back.
        /// </summary>
        private static TMP_Text _title;
        private static string _titleWas;
        private static readonly string[] Hidden = { "Video_RTransform", "Shop_Btn", "Auto_Toggle" };
        /// <summary>
        /// Objects Tick deactivated. The stored true is the state Leave restores, and the
        /// ContainsKey check keeps the first record for each object.
        /// </summary>
        private static readonly Dictionary<GameObject, bool> Changed = new Dictionary<GameObject, bool>();

        /// <summary>
        /// True only with a shop that has a positive id, a positive point item and at least one
        /// offer.
        /// </summary>
        internal static bool ShopOpen
        {
            get
            {
                var s = _view?.shop;
                return s != null && s.shopId > 0 && s.pointItem > 0 && s.offers != null && s.offers.Length > 0;
            }
        }
        internal static ShopBook Shop => ShopOpen ? _view.shop : null;
        internal static void ResetHello() { _plazaHello = false; }

        /// <summary>
        /// The view must have succeeded and carry positive draw and ticket ids. DrawId, Ticket,
        /// Inject, Open and the handlers all depend on this.
        /// </summary>
        internal static bool Wanted => _view != null && _view.success && _view.draw > 0 && _view.ticket > 0;
        /// <summary>
        /// When no event is wanted, the native default pool id 99301 is used instead.
        /// </summary>
        private static long DrawId => Wanted ? _view.draw : 99301L;
        internal static long Ticket => Wanted ? _view.ticket : 0L;

        /// <summary>
        /// Resets _row and _on, then replaces thirteen functions across seven Lua modules and logs
        /// which of them were found.
        /// </summary>
        internal static void Patch(LA_LuaManager manager, Obf_R.Obf_ff global)
        {
            _row = null;
            _on = false;
            var cfg = LuaPatches.Module(manager, global, "lua_cfg_drawconfig");
            _lotteryCfg = Wrap(cfg, "GetLotteryDrawCfg", LotteryCfgHandler);
            _functionId = Wrap(cfg, "GetFunctionID", FunctionIdHandler);
            _modelCfg = Wrap(LuaPatches.Module(manager, global, "ui_sys_lotterypanelmodel"), "GetDrawConfig", ModelCfgHandler);
            _resultModelCfg = Wrap(LuaPatches.Module(manager, global, "ui_sys_lotterygetpanelmodel"), "GetDrawConfig", ResultModelCfgHandler);
            var ctrl = LuaPatches.Module(manager, global, "ui_sys_lotterywindowctrl");
            _coins = Wrap(ctrl, "InitCoinWidgets", CoinsHandler);
            _info = Wrap(ctrl, "OnInfoClick", InfoHandler);
            var result = LuaPatches.Module(manager, global, "ui_sys_lotterygetwidgetctrl");
            _resultCoins = Wrap(result, "InitCoinWidgets", ResultCoinsHandler);
            _again = Wrap(result, "OnContinueDraw", AgainHandler);
            var widget = LuaPatches.Module(manager, global, "ui_sys_lotterywidgetctrl");
            _drawTimes = Wrap(widget, "RefreshDrawTimes", DrawTimesHandler);
            _once = Wrap(widget, "OnDrawOnce", OnceHandler);
            _ten = Wrap(widget, "OnDrawTen", TenHandler);
            _twenty = Wrap(widget, "OnDrawTwenty", TwentyHandler);
            _prizeInfo = Wrap(LuaPatches.Module(manager, global, "ui_sys_lotteryprizepanelctrl"), "OnInfoClick", PrizeInfoHandler);
            _prizeWindowInfo = Wrap(LuaPatches.Module(manager, global, "ui_sys_lotteryprizewindowctrl"), "OnInfoClick", PrizeWindowInfoHandler);
            Debug.Log("[LansaNix.Lottery] draw config " + (_lotteryCfg != null && _functionId != null ? "wrapped" : "NOT found")
                      + ", models " + (_modelCfg != null) + "/" + (_resultModelCfg != null)
                      + ", window " + (_coins != null) + ", widget " + (_drawTimes != null && _once != null)
                      + ", result " + (_resultCoins != null && _again != null));
        }

        /// <summary>
        /// Reads the value Obf_RuA gives for name. Only when that is an Obf_Ef does it pass name
        /// and handler to Obf_luA, and it returns the earlier value so the handler can still call
        /// it.
        /// </summary>
        private static Obf_R.Obf_Ef Wrap<T>(Obf_R.Obf_ff module, string name, T handler) where T : Delegate
        {
            var f = module?.Obf_RuA<object>(name) as Obf_R.Obf_Ef;
            if (f == null) return null;
            module.Obf_luA(name, handler);
            return f;
        }
        /// <summary>
        /// Returns the first result of a call, or null when the result array is null or empty.
        /// </summary>
        private static object First(object[] result) { return result == null || result.Length == 0 ? null : result[0]; }

        /// <summary>
        /// Fills the config tables only for a wanted view, but always refreshes the event shop.
        /// </summary>
        internal static void Apply(View view)
        {
            _view = view;
            if (Wanted) Inject();
            NativeIdleShop.InjectEventShop();
            // Sends the greeting once for any view with themes set, until ResetHello is called.
            if (view != null && view.themes && !_plazaHello) { _plazaHello = true; NativeIdleShop.Request("plaza:hello"); }
            Debug.Log("[LansaNix.Lottery] event draw " + (Wanted ? _view.draw + ", " + (_view.prizes?.Length ?? 0) + " prizes" : "off"));
        }

        /// <summary>
        /// Writes one row into the draw config and two lists into the pool config. Each is keyed by
        /// an id from the view, so calling it again for the same ids overwrites the same entries.
        /// </summary>
        internal static void Inject()
        {
            if (!Wanted) return;
            var global = PassChallenges.Configs();
            var text = PassChallenges.Global?.Obf_RuA<Obf_R.Obf_ff>("LanguageKV");
            var draws = global == null ? null : PassChallenges.Values(global, "m_kCFG_DrawConfig");
            var pools = global?.Obf_RuA<Obf_R.Obf_ff>("m_kCFG_DrawPoolConfig")?.Obf_RuA<Obf_R.Obf_ff>("m_ItemsList");
            // If any table is missing it only warns, and _row keeps whatever value it had.
            if (text == null || draws == null || pools == null) { Debug.LogWarning("[LansaNix.Lottery] config tables not found"); return; }
            var v = _view;
            PassChallenges.Text(text, 99180000001L, "Sorteio do Evento");
            PassChallenges.Text(text, 12390001168L, "Bilhete de Evento");
            PassChallenges.Text(text, 12390100508L, "Vem das criaturas de evento. Vale no Sorteio do Evento (menu: Sorteio). Não se compra nem se negocia.");
            long ticket = v.ticket;
            // For ticket id T the row costs {T,1}, {T,10} and {T,50} for the three draw sizes.
            // Guarantee and daily are raised to at least 1, so a guarantee of 0 becomes 1.
            _row = PassChallenges.Row(
                "_iID", v.draw, "_iFunctionID", 0L, "_iNewAct", 0L, "_iType", v.draw, "_iSortID", 1L,
                "_iName", PassChallenges.List(99180000001L), "_iGuaranteedCnt", Math.Max(1L, v.guarantee),
                "_kGuaranteedBanner", PassChallenges.List(v.rare), "_kSubBanner", PassChallenges.List(v.draw, v.rare),
                "_kMaxCnt", PassChallenges.List(1L, Math.Max(1L, v.daily)),
                "_kMinRoll", PassChallenges.List(ticket, 1L), "_kMidRoll", PassChallenges.List(ticket, 10L),
                "_kMaxRoll", PassChallenges.List(ticket, 50L),
                "_kRollItem", PassChallenges.List(), "_kRollNum", PassChallenges.List());
            PassChallenges.RawSet(draws, v.draw, _row);
            // A null prize list gives two empty pools. Weights are not written into the pools, and
            // each entry is the list (2, item, count).
            var prizes = v.prizes ?? new Prize[0];
            PassChallenges.RawSet(pools, v.draw, PassChallenges.List(
                prizes.Where(p => !p.rare).Select(p => (object)PassChallenges.List(2L, p.item, p.count)).ToArray()));
            // Rare prizes go under the view's rare id, which the row names in _kGuaranteedBanner
            // and _kSubBanner.
            PassChallenges.RawSet(pools, v.rare, PassChallenges.List(
                prizes.Where(p => p.rare).Select(p => (object)PassChallenges.List(2L, p.item, p.count)).ToArray()));
        }

        /// <summary>
        /// Event description: draw and rare are pool ids, ticket is the item spent, guarantee is
        /// the pity interval and daily is the per-day cap.
        /// </summary>
        [Serializable] public sealed class View
        {
            public bool success;
            public long draw;
            public long rare;
            public long ticket;
            public long guarantee;
            public long daily;
            public long minLevel;
            public long creatures;
            public long until;
            public Prize[] prizes = new Prize[0];
            public ShopBook shop;
            public string theme = "";
            public bool themes;
        }
        [Serializable] public sealed class ShopBook
        {
            public long shopId;
            public string name = "";
            public string theme = "";
            public long pointItem;
            public long closesAt;
            public ShopGood[] offers = new ShopGood[0];
        }
        [Serializable] public sealed class ShopGood
        {
            public long id;
            public long item;
            public long price;
            public long limit;
            public long period;
            public long nameText;
            public string name = "";
        }
        [Serializable] public sealed class Prize
        {
            public long id;
            public long item;
            public long count;
            public long weight;
            public bool rare;
        }

        /// <summary>
        /// When no event is wanted, it shows a tip and asks the server for the lottery data instead
        /// of opening the panel.
        /// </summary>
        internal static void Open()
        {
            if (!Wanted) { VoiceClient.ShowTip("O Sorteio do Evento não está aberto agora."); NativeIdleShop.Request("lottery:ask"); return; }
            try
            {
                Inject();
                // An already open window is closed first, so the panel opens fresh with our row.
                if (GameObject.Find(Window) != null) CloseWindow();
                // Both times start equal, so Tick's 5-second grace period and 2-second absence
                // check count from the moment of opening.
                _on = true; _openedAt = _seenAt = Time.realtimeSinceStartup;
                var g = PassChallenges.Global;
                var ui = g.Obf_RuA<Obf_R.Obf_ff>("Lua_UIManagerNewIns");
                ui.Obf_RuA<Obf_R.Obf_Ef>("OpenPanelDefault").Obf_HuA(ui, g.Obf_LuA<object>("UINames.UI_Sys_LotteryPanel"));
            }
            catch (Exception error) { _on = false; Debug.LogWarning("[LansaNix.Lottery] open: " + error.Message); }
        }

        /// <summary>
        /// Each lookup uses ?. so a missing global or UI manager skips the close.
        /// </summary>
        private static void CloseWindow()
        {
            var g = PassChallenges.Global;
            var ui = g?.Obf_RuA<Obf_R.Obf_ff>("Lua_UIManagerNewIns");
            ui?.Obf_RuA<Obf_R.Obf_Ef>("ClosePanelDefault")?.Obf_HuA(ui, PassChallenges.Global.Obf_LuA<object>("UINames.UI_Sys_LotteryWindow"));
        }
        /// <summary>
        /// A row counts as ours when it is an Obf_ff whose _iID equals DrawId. Null, any other type
        /// or a missing id gives false.
        /// </summary>
        private static bool IsOurs(object row) { var t = row as Obf_R.Obf_ff; object id; return t != null && (id = t.Obf_RuA<object>("_iID")) != null && LuaPatches.ToLong(id) == DrawId; }

        public delegate object IdGet(Obf_R.Obf_ff self, object id);

        /// <summary>
        /// Returns our row while active. Otherwise it returns the first result of the earlier
        /// function, or null when that function was not found.
        /// </summary>
        private static object LotteryCfg(Obf_R.Obf_ff self) { return _on && _row != null ? _row : First((object[])_lotteryCfg?.Obf_HuA(self)); }
        private static object FunctionId(Obf_R.Obf_ff self, object id)
        {
            // The event id maps to the AppearanceLottery function type. With no event wanted,
            // DrawId is 99301, so that id maps the same way.
            return LuaPatches.ToLong(id) == DrawId ? PassChallenges.Global.Obf_LuA<object>("enum_FunctionType.AppearanceLottery") : First((object[])_functionId?.Obf_HuA(self, id));
        }
        public delegate object SelfGet(Obf_R.Obf_ff self);
        /// <summary>
        /// While active, it caches our row on the model. Afterwards, if the model still holds our
        /// row, it clears that field before deferring to the earlier function.
        /// </summary>
        private static object ModelCfg(Obf_R.Obf_ff self, Obf_R.Obf_Ef original)
        {
            if (_on && _row != null) { self.Obf_luA<string, object>("m_kLotteryDrawCfg", _row); return _row; }
            if (IsOurs(self.Obf_RuA<object>("m_kLotteryDrawCfg"))) self.Obf_luA<string, object>("m_kLotteryDrawCfg", null);
            return First((object[])original?.Obf_HuA(self));
        }
        private static void Coins(Obf_R.Obf_ff self, Obf_R.Obf_Ef original)
        {
            // The coin header shows only the event ticket while active and gets null otherwise.
            // The earlier function still runs if this assignment throws.
            try { self.Obf_luA<string, object>("m_kCoinList", _on && Wanted ? PassChallenges.List(_view.ticket) : null); }
            catch (Exception error) { Debug.LogWarning("[LansaNix.Lottery] coins: " + error.Message); }
            original?.Obf_HuA(self);
        }
        private static void Info(Obf_R.Obf_ff self)
        {
            // Outside an active event it falls through to the native info handler.
            if (!_on || !Wanted) { _info?.Obf_HuA(self); return; }
            var v = _view;
            VoiceClient.ShowTip(string.Format("Vença criaturas de evento (nível {0}+) para ganhar Bilhetes de Evento. A cada {1} sorteios, um prêmio raro é garantido. Até {2} sorteios por dia.", v.minLevel, v.guarantee, v.daily));
        }

        /// <summary>Shows the event's rare share instead of the native chance panel.</summary>
        private static void PrizeInfo(Obf_R.Obf_ff self, Obf_R.Obf_Ef original)
        {
            // Example: prize weights 90 normal and 10 rare give "10%", and 7 rare out of 30 give
            // "23,3%". A total weight of 0 shows "-".
            if (!_on || !Wanted) { original?.Obf_HuA(self); return; }
            var prizes = _view.prizes ?? new Prize[0];
            long total = prizes.Sum(p => p.weight), rare = prizes.Where(p => p.rare).Sum(p => p.weight);
            string pct = total > 0 ? (100.0 * rare / total).ToString("0.#", Pt) + "%" : "-";
            VoiceClient.ShowTip(string.Format("Chance de prêmio raro: {0} por sorteio, e um garantido a cada {1}.", pct, _view.guarantee));
        }

        /// <summary>
        /// Applies only when the widget's m_kLotteryConfig is our row and an event is active.
        /// </summary>
        private static bool OursWidget(Obf_R.Obf_ff self) { return _on && Wanted && IsOurs(self?.Obf_RuA<object>("m_kLotteryConfig")); }
        private static long Tickets()
        {
            var r = PassChallenges.Global?.Obf_LuA<Obf_R.Obf_Ef>("LC_ItemHelper.GetItemCount")?.Obf_HuA(_view.ticket);
            // A long.MinValue result from ToLong counts as zero tickets.
            var n = LuaPatches.ToLong(First((object[])r)); return n == long.MinValue ? 0 : n;
        }
        /// <summary>Stops a short wallet before the original draw runs.</summary>
        private static void Draw(Obf_R.Obf_ff self, long need, Obf_R.Obf_Ef original)
        {
            // Example: need 10 with 3 held shows "Faltam 7" and skips the draw. If counting
            // throws, have stays 0, so the draw is blocked.
            if (OursWidget(self))
            {
                long have = 0;
                try { have = Tickets(); } catch (Exception error) { Debug.LogWarning("[LansaNix.Lottery] tickets: " + error.Message); }
                if (have < need) { VoiceClient.ShowTip(string.Format("Faltam {0} Bilhete(s) de Evento. Eles vêm das criaturas de evento.", need - have)); return; }
            }
            original?.Obf_HuA(self);
        }
        private static void Again(Obf_R.Obf_ff self)
        {
            if (OursWidget(self))
            {
                // The repeat draw costs the widget's m_iDrawTimes, at least 1, so a missing or
                // zero value still requires one ticket.
                long need = Math.Max(1L, LuaPatches.ToLong(self.Obf_RuA<object>("m_iDrawTimes"))), have = 0;
                try { have = Tickets(); } catch (Exception error) { Debug.LogWarning("[LansaNix.Lottery] tickets: " + error.Message); }
                if (have < need) { VoiceClient.ShowTip(string.Format("Faltam {0} Bilhete(s) de Evento. Eles vêm das criaturas de evento.", need - have)); return; }
            }
            _again?.Obf_HuA(self);
        }
        private static void DrawTimes(Obf_R.Obf_ff self)
        {
            // The earlier refresh runs first, and the guarantee text is written over its result
            // afterwards.
            _drawTimes?.Obf_HuA(self);
            if (!OursWidget(self)) return;
            try { Guarantee(); } catch (Exception error) { Debug.LogWarning("[LansaNix.Lottery] guarantee: " + error.Message); }
        }
        private static string GuaranteeLine()
        {
            var manager = PassChallenges.Global?.Obf_RuA<Obf_R.Obf_ff>("LC_AssetManagerIns");
            // The pity count comes from the asset data for our draw id. A missing entry counts as
            // 0 draws done.
            var pity = First((object[])manager?.Obf_RuA<Obf_R.Obf_Ef>("GetAssetData")?.Obf_HuA(manager, "AppearanceLotteryPoolPityInfo", _view.draw)) as Obf_R.Obf_ff;
            long done = pity == null ? 0 : Math.Max(0L, LuaPatches.ToLong(pity.Obf_RuA<object>("m_iPityCount")));
            // Example: guarantee 10 with 3 done leaves 7, shown as "sorteios". With 12 done the
            // floor of 1 gives "1 sorteio".
            long left = Math.Max(1L, _view.guarantee - done);
            return string.Format("Raro garantido em <color=#63a22b><size=30>{0}</size></color> sorteio{1}", left, left == 1 ? "" : "s");
        }
        private static void Guarantee()
        {
            var root = GameObject.Find(Window);
            // Only the draw window is searched, including inactive children.
            var text = root == null ? null : root.GetComponentsInChildren<TMP_Text>(true).FirstOrDefault(t => t.name == "Extraction_TTxt");
            if (text != null) text.text = GuaranteeLine();
        }

        internal static void Tick()
        {
            // Does nothing unless Open has set _on.
            if (!_on) return;
            try
            {
                float now = Time.realtimeSinceStartup;
                // Leave runs only after 5 seconds have passed since Open and no lottery window has
                // been seen for more than 2 seconds.
                if (AnyDrawWindow()) _seenAt = now;
                else if (now - _openedAt > 5f && now - _seenAt > 2f) { Leave(); return; }
                // Both the draw window and the result window get the same treatment on every tick.
                foreach (string root in new[] { Window, Result })
                {
                    var parent = GameObject.Find(root);
                    if (parent == null) continue;

                    // The extras stay hidden, and the coin header loses its add button.
                    foreach (var part in parent.GetComponentsInChildren<Transform>(true))
                        if ((Array.IndexOf(Hidden, part.name) >= 0 || part.name == "Add_Btn" && Under(part, "Coin_RTransform")) && part.gameObject.activeSelf)
                        {
                            // Only objects that were active are recorded, so Leave reactivates
                            // exactly those.
                            if (!Changed.ContainsKey(part.gameObject)) Changed[part.gameObject] = true;
                            part.gameObject.SetActive(false);
                        }
                    var texts = parent.GetComponentsInChildren<TMP_Text>(true);
                    var title = root == Window ? texts.FirstOrDefault(t => t.name == "Title_TTxt") : null;
                    // The original text is saved only when a different title object appears, so
                    // later overwrites do not replace the saved text.
                    if (title != null && title.text != Title) { if (_title != title) { _title = title; _titleWas = title.text; } title.text = Title; }
                    var need = texts.FirstOrDefault(t => t.name == "Extraction_TTxt");
                    // The text is written only when it differs from the current line.
                    if (need != null && Wanted) { var line = GuaranteeLine(); if (line != null && need.text != line) need.text = line; }
                }
            }
            catch (Exception error) { Debug.LogWarning("[LansaNix.Lottery] tick: " + error.Message); }
        }

        /// <summary>
        /// Checks ancestors only, starting from the parent, so a part with the given name itself
        /// does not count.
        /// </summary>
        private static bool Under(Transform part, string name)
        {
            for (var t = part.parent; t != null; t = t.parent) if (t.name == name) return true;
            return false;
        }
        private static bool AnyDrawWindow()
        {
            // Only direct children of the UI node are checked, and each must be active in the
            // hierarchy and start with the lottery prefix.
            var root = GameObject.Find("GameMain/NodeRoot/UINode");
            if (root == null) return false;
            foreach (Transform tr in root.transform) if (tr.gameObject.activeInHierarchy && tr.name.StartsWith("UI_Sys_Lottery", StringComparison.Ordinal)) return true;
            return false;
        }
        private static void Leave()
        {
            // Restores the recorded objects. The null check skips any that Unity has already
            // destroyed.
            _on = false;
            foreach (var kv in Changed) if (kv.Key != null) kv.Key.SetActive(kv.Value);
            Changed.Clear();
            // The title is restored only when both the object and its saved text are still known.
            if (_title != null && _titleWas != null) _title.text = _titleWas;
            _title = null; _titleWas = null;
        }
    }
}
