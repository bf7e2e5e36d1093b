using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using LuaTable = Obf_R.Obf_ff;
using LuaFunction = Obf_R.Obf_Ef;

namespace LansaNix.ClientHooks
{
    /// <summary>Desafio da Semana in the native season window.</summary>
    public static class WeeklyPage
    {
        /// <summary>
        /// The activity id is written as the config row key, the row's _iID, each milestone's
        /// _iActivityid and the tab list entry, so all of them must stay equal.
        /// </summary>
        internal const long ActivityId = 99114, TrackerTask = 99160009;
        private static readonly CultureInfo Pt = CultureInfo.GetCultureInfo("pt-BR");
        /// <summary>
        /// Text ids TextBase + 1 to + 4 hold the page name, the prize label and the two milestone
        /// labels.
        /// </summary>
        private const long TextBase = 99170000000L;
        private const string Icon = "season_bg_race_06.png", Box = "season_img_prop_box.png", Coin = "item_2.png";
        private static readonly string[] Marks = { "season_img_gem_01.png", "season_img_gem_02.png" };
        [Serializable] public sealed class View
        {
            public bool success, open, reached;
            public long weekMs, closeMs, nextMs;
            public long target, points, kills, coins, votes, missing, mine;
            public int percent, prizePercent, prizeHours;
            public string prize = "";
            public long minDonation, maxDonation, step, balance;
            public Donor[] donors = Array.Empty<Donor>();
        }
        [Serializable] public sealed class Donor { public string name = ""; public long coins; }
        public delegate void ArgMethod(LuaTable self, object argument);
        public delegate void SelfMethod(LuaTable self);
        private static View _view;
        internal static bool Wanted => _view?.success == true;
        private static LuaTable _page;
        private static bool _rowIn;
        private static LuaFunction _panelTabs, _setData, _itemCount, _rankView, _donate, _schedule, _gotoRank, _gotoShop, _info;
        private static LuaTable _ask;
        /// <summary>
        /// Each handler gets one delegate instance, and every Patch call installs that same
        /// instance.
        /// </summary>
        private static readonly SelfMethod PanelTabsHandler = PanelTabs;
        private static readonly SelfMethod ItemCountHandler = ItemCount, RankViewHandler = RankView, DonateHandler = Donate;
        private static readonly SelfMethod GotoRankHandler = GotoRank, GotoShopHandler = GotoShop, InfoHandler = Info;
        private static readonly ArgMethod SetDataHandler = SetData, ScheduleHandler = Schedule;
        private static readonly LuaPatches.SelfMethod AskOpened = DonateAskOpened;
        /// <summary>
        /// The pop-up is closed before the request is sent. With no view, the request carries step
        /// 0.
        /// </summary>
        private static readonly Action DonateYes = () => { CloseAsk(); NativeIdleShop.Request("weekly:donate:" + (_view?.step ?? 0)); };
        private static readonly Action DonateNo = CloseAsk;

        internal static void Patch(LA_LuaManager manager, LuaTable global)
        {
            // Cached page and art state is cleared here, so nothing from an earlier patch is
            // applied to pages shown after it.
            _page = null;
            _rowIn = false;
            _picture = null;
            _pictured = null;
            _panelTabs = Wrap(LuaPatches.Module(manager, global, "ui_sys_season_activepanelctrl"), "RefreshActivityBtns", PanelTabsHandler);
            var page = LuaPatches.Module(manager, global, "ui_sys_season_preheat_activewigetctrl");
            _setData = Wrap(page, "SetData", SetDataHandler);
            _itemCount = Wrap(page, "RefreshItemCount", ItemCountHandler);
            _rankView = Wrap(page, "RefreshRankView", RankViewHandler);
            _donate = Wrap(page, "OnDonateBtnClick", DonateHandler);
            _schedule = Wrap(page, "OnScheduleClick", ScheduleHandler);
            _gotoRank = Wrap(page, "OnGotoRank", GotoRankHandler);
            _gotoShop = Wrap(page, "OnGotoShopByParam", GotoShopHandler);
            _info = Wrap(page, "_onClickInfo", InfoHandler);
            Debug.Log("[LansaNix.Weekly] season window " + (_panelTabs != null ? "wrapped" : "NOT found") +
                      ", page " + (_setData != null ? "wrapped" : "NOT found") +
                      ", donate " + (_donate != null));
        }

        private static LuaFunction Wrap<T>(LuaTable module, string name, T handler) where T : Delegate
        {
            // Returns null and leaves the module unchanged when the module or the function is
            // missing. The returned original is what each handler calls for pages that are not
            // this one.
            var original = module?.Obf_RuA<object>(name) as LuaFunction;
            if (original == null) return null;
            module.Obf_luA(name, handler);
            return original;
        }

        internal static void Apply(View view)
        {
            _view = view;
            // A view without success makes the page unwanted. A page already filled stays as it is
            // until the next SetData restores it.
            if (!Wanted) return;
            Inject();
            // The page is refilled only when it is already showing; otherwise SetData fills it
            // later.
            if (_page != null)
            {
                try { Fill(_page); }
                catch (Exception ex) { Debug.LogWarning("[LansaNix.Weekly] fill: " + ex.Message); }
            }
        }

        internal static void Inject()
        {
            var configs = PassChallenges.Configs();
            var language = PassChallenges.Global?.Obf_RuA<LuaTable>("LanguageKV");
            var activities = configs == null ? null : PassChallenges.Values(configs, "m_kCFG_NewActivityConfig");
            if (language == null || activities == null)
            {
                Debug.LogWarning("[LansaNix.Weekly] config tables not found");
                return;
            }
            PassChallenges.Text(language, TextBase + 1, "Desafio da Semana");
            PassChallenges.Text(language, TextBase + 2, "Prêmio");
            PassChallenges.Text(language, TextBase + 3, "1/3");
            PassChallenges.Text(language, TextBase + 4, "2/3");
            PassChallenges.RawSet(activities, (object)ActivityId,
                PassChallenges.Row(
                    "_iID", ActivityId, "_iActivityType", 0L, "_iActivityTag", 0L, "_iEntranceType", 1L,
                    "_iMultiverseType", 0L, "_iName", PassChallenges.List(TextBase + 1), "_iRecycleMail", 0L, "_iSort", 99L,
                    "_iTabName", PassChallenges.List(0L), "_iTimeLimitId", 0L, "_kEndTime", PassChallenges.List(),
                    "_kIcon", PassChallenges.List(Icon), "_kMultiverseArray", PassChallenges.List(0L), "_kOpenCondition", 0L,
                    "_kResourceRecycle", PassChallenges.List(), "_kStartTime", PassChallenges.List(), "_kTaskRenew", PassChallenges.List(),
                    "_sBackground", "", "_sTitlePic", ""));
            // Set only after the config row exists, so the tab refresh never lists an activity
            // that has no config row.
            _rowIn = true;
        }

        /// <summary>Opens the season window on this activity through the client's interaction helper.</summary>
        internal static void Open()
        {
            try
            {
                var interact = PassChallenges.Global?.Obf_LuA<LuaTable>("package.loaded")
                                     ?.Obf_RuA<LuaTable>("lc_interacthelper")?.Obf_RuA<LuaFunction>("DoInteraction");
                interact?.Obf_HuA(PassChallenges.List("25", "-1", "TOPBAR", "UI_Sys_Season_ActivePanel",
                                   ActivityId.ToString(CultureInfo.InvariantCulture)));
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[LansaNix.Weekly] open: " + ex.Message);
            }
        }

        // ---- season window tabs ------------------------------------------------

        /// <summary>The season window's tab refresh. The native refresh only shows activities
        /// in the model's activity list, so while the page is wanted this activity is added
        /// to that list for the duration of the native refresh and removed again afterwards.</summary>
        private static void PanelTabs(LuaTable self)
        {
            LuaTable member = null;
            long slot = 0;
            try
            {
                // The tab list entry is only added when the config row is in place.
                if (Wanted && _rowIn)
                {
                    PassChallenges.RawSet(self.Obf_RuA<LuaTable>("m_kUINamesTable"), (object)ActivityId,
                        PassChallenges.Global.Obf_LuA<object>("UINames.UI_Sys_Season_Preheat_ActiveWiget"));
                    member = self.Obf_RuA<LuaTable>("Model")?.Obf_RuA<LuaTable>("Property")?.Obf_RuA<LuaTable>("m_kActivityIdList");
                    if (member != null)
                    {
                        // A row whose id parses to this activity counts as listed, so the list
                        // never gets a duplicate entry.
                        var count = Count(member);
                        var listed = false;
                        for (long i = 1; i <= count && !listed; i++)
                            listed = member.Obf_ruA<long, object>(i) is LuaTable row && Id(row) == ActivityId;
                        if (!listed)
                        {
                            // The slot stays 0 when the entry was already listed, so the finally
                            // block never removes a row this method did not add.
                            slot = count + 1;
                            PassChallenges.RawSet(member, (object)slot,
                                PassChallenges.Row("id", ActivityId, "beginTime", _view.weekMs / 1000,
                                    "endTime", _view.closeMs / 1000));
                        }
                    }
                }
            }
            catch (Exception ex) { Debug.LogWarning("[LansaNix.Weekly] tabs: " + ex.Message); }
            // The native refresh always runs, even if the injection failed. The finally block
            // removes the temporary row even if the native refresh throws, so the model's list
            // never keeps it.
            try { _panelTabs?.Obf_HuA(self); }
            finally
            {
                if (member != null && slot > 0) PassChallenges.RawSet(member, (object)slot, null);
            }
        }

        private static long Count(LuaTable list)
        {
            // Counts keys from 1 up to the first gap. Entries after a gap are not counted, and the
            // new row goes in at count + 1.
            long count = 0;
            while (list.Obf_ruA<long, object>(count + 1) != null) count++;
            return count;
        }

        private static long Id(LuaTable row)
        {
            var raw = row.Obf_RuA<object>("id");
            // A missing or non-numeric id gives 0, which never matches ActivityId.
            return raw != null && long.TryParse(Convert.ToString(raw, CultureInfo.InvariantCulture), out var id) ? id : 0;
        }

        // ---- the page in the season window --------------------------------------

        private static bool Ours(LuaTable self) =>
            _page != null && Wanted && self != null && (self == _page || self.Equals(_page));

        private static void SetData(LuaTable self, object data)
        {
            long id = 0;
            // Data that is null or not a number counts as id 0 and takes the native path.
            try { id = data == null ? 0 : Convert.ToInt64(data, CultureInfo.InvariantCulture); } catch { }
            if (id != ActivityId || !Wanted)
            {
                // When this page is reused for another activity, its native look is restored
                // before the native SetData runs.
                if (_page != null && self != null && (self == _page || self.Equals(_page)))
                {
                    try { Undress(self); } catch (Exception ex) { Debug.LogWarning("[LansaNix.Weekly] undress: " + ex.Message); }
                    _page = null;
                }
                _setData?.Obf_HuA(self, data);
                return;
            }
            // Remember the page's native look before it is filled, so it can be restored later.
            try { Picture(Root(self)); }
            catch (Exception ex) { Debug.LogWarning("[LansaNix.Weekly] picture: " + ex.Message); }
            // The page is stored before the native SetData, so any refresh handler it reaches
            // already treats this page as ours.
            _page = self;
            _setData?.Obf_HuA(self, data);
            try { Fill(self); }
            catch (Exception ex) { Debug.LogWarning("[LansaNix.Weekly] fill: " + ex.Message); }
            // At most one progress request goes out per 2 s of real time. _askedAt starts at -10,
            // so the first open always asks.
            if (Time.realtimeSinceStartup - _askedAt > 2f)
            {
                _askedAt = Time.realtimeSinceStartup;
                NativeIdleShop.Request("weekly:ask");
            }
        }

        /// <summary>Feeds the native preheat page the week's progress: the reached marks, the bar
        /// and the three milestones, then refreshes it and writes coins, donors and labels.</summary>
        private static void Fill(LuaTable self)
        {
            var weekly = _view;
            // Clamped to 0..100, so 120 becomes 100. The third mark comes only from reached, not
            // from the percent, so 100% without reached leaves it open.
            long percent = Math.Max(0, Math.Min(100, weekly.percent));
            var done = PassChallenges.List();
            // Marks are set at 33% and 67%, matching the milestone columns below.
            if (percent >= 33) PassChallenges.RawSet(done, 1L, true);
            if (percent >= 67) PassChallenges.RawSet(done, 2L, true);
            if (weekly.reached) PassChallenges.RawSet(done, 3L, true);
            self.Obf_luA("m_kActivityData", (object)PassChallenges.Row(
                "id", ActivityId, "beginTime", weekly.weekMs / 1000, "endTime", weekly.closeMs / 1000,
                "selfData", PassChallenges.Row("seasonPre", PassChallenges.Row(
                    "receivedRewardIDs", done, "score", weekly.mine))));
            self.Obf_luA("m_kActivityAreaData", (object)PassChallenges.Row(
                "areaProgress", percent,
                "selfTodayProgress", weekly.mine,
                "todaySubmitRoleNum", 0L,
                "isTodaySubmit", false));
            self.Obf_luA("m_kActivityScheduleCfgs", (object)PassChallenges.List(
                Milestone(1, 33, TextBase + 3, Marks[0]),
                Milestone(2, 67, TextBase + 4, Marks[1]),
                Milestone(3, 100, TextBase + 2, Box)));
            // Coins, donors and labels are written after the native refresh, so these values are
            // the ones left showing.
            self.Obf_RuA<LuaFunction>("RefreshActivityView")?.Obf_HuA(self);
            var view = self.Obf_RuA<LuaTable>("View");
            // Without a View table, the coin, donor and label writes are skipped.
            if (view == null) return;
            Coins(view);
            Donors(self);
            Texts(self);
        }

        /// <summary>One milestone column of the bar, with the same icon for open and claimed.</summary>
        private static LuaTable Milestone(long id, long at, long name, string icon) => PassChallenges.Row(
            "_iID", id, "_iActivityid", ActivityId, "_iPlace", id, "_iEndType", at,
            "_iReward", 0L, "_iProgressName", PassChallenges.List(name), "_sRewardIcon", icon, "_sRewardClaimedIcon", icon);

        /// <summary>Overwrites the page's labels by their names: the status and score description,
        /// the countdown, the week's dates, the donation button and the donor header.</summary>
        private static void Texts(LuaTable self)
        {
            // Dates are shown in local time as dd/MM.
            string Day(long ms) => DateTimeOffset.FromUnixTimeMilliseconds(ms).ToLocalTime().ToString("dd/MM", Pt);
            var root = Root(self);
            if (root == null) { Debug.LogWarning("[LansaNix.Weekly] page root not found"); return; }
            var weekly = _view;
            var closing = DateTimeOffset.FromUnixTimeMilliseconds(weekly.closeMs).ToLocalTime().ToString("dddd", Pt);
            var prize = $"{weekly.prize} {weekly.prizePercent}% no fim de semana, por {weekly.prizeHours} h";
            var score = $"Abates: {weekly.kills.ToString("N0", Pt)} pontos\n" +
                        $"Moedas doadas: {weekly.coins.ToString("N0", Pt)} pontos\n" +
                        $"Votos: {weekly.votes.ToString("N0", Pt)} pontos";
            var status = weekly.reached
                ? "Barra cheia! " + prize + "."
                : weekly.open
                    ? "Abates, moedas doadas e votos enchem a barra do servidor até " + closing + ". Cheia: " + prize + "."
                    : "A barra fechou em " + weekly.percent + "%: faltaram " + weekly.missing.ToString("N0", Pt) + " pontos. Doar agora só conta na lista.";
            SetText(root, "Des_TTxt", status + "\n\n" + score);
            var chip = Text(root, "Countdown_TTxt");
            if (chip != null)
            {
                if (!weekly.open) chip.text = "Barra fechada";
                else if (chip.text.Contains("Chegada em")) chip.text = chip.text.Replace("Chegada em", "Fecha em");
            }
            // One millisecond is taken off the close time, so a close at Monday 00:00 shows
            // Sunday's date as the last day.
            SetText(root, "Time_TTxt", Day(weekly.weekMs) + " a " + Day(weekly.closeMs - 1));
            SetText(root, "Txt_Donate", "Doar " + weekly.step.ToString("N0", Pt));
            SetText(root, "Txt_Title", "Maiores doadores da semana");
            SetText(root, "Txt_Desc", "Você: " + Short(weekly.mine));
            Show(root, "Pic_Title1", false);
            Show(root, "Shop_Btn", false);
        }

        // ---- art ----------------------------------------------------------------

        private sealed class Look
        {
            public bool Active;
            public string Text;
            public Sprite Sprite;
            public float Fill;
            public Vector2 At;
        }
        private static Transform _pictured;
        private static Dictionary<Transform, Look> _picture;

        /// <summary>Records the native state of every part of the page once per page root,
        /// leaving out the milestone widgets.</summary>
        private static void Picture(Transform root)
        {
            // The look is recorded only once per root. Seeing the same root again keeps the first
            // record, so a filled page is never recorded as native.
            if (root == null || root == _pictured) return;
            _pictured = root;
            _picture = new Dictionary<Transform, Look>();
            foreach (var part in root.GetComponentsInChildren<Transform>(true))
            {
                // Milestone widgets are skipped here. Undress resets them by setting the schedule
                // list to zero items.
                if (Pooled(part, root)) continue;
                var image = part.GetComponent<Image>();
                _picture[part] = new Look
                {
                    Active = part.gameObject.activeSelf,
                    Text = part.GetComponent<TMP_Text>()?.text,
                    Sprite = image != null ? image.sprite : null,
                    Fill = image != null ? image.fillAmount : 0,
                    At = part is RectTransform box ? box.anchoredPosition : Vector2.zero
                };
            }
        }

        private static bool Pooled(Transform part, Transform root)
        {
            // Parts inside a milestone widget are not recorded.
            for (var up = part; up != null && up != root; up = up.parent)
                if (up.name.StartsWith("UI_Sys_Season_ScheduleWidget", StringComparison.Ordinal)) return true;
            return false;
        }

        private static void Undress(LuaTable self)
        {
            var root = Root(self);
            // The look is restored only onto the root it was recorded from.
            if (root == null || _picture == null || root != _pictured) return;
            foreach (var pair in _picture)
            {
                var part = pair.Key;
                // Destroyed objects compare equal to null and are skipped.
                if (part == null) continue;
                var look = pair.Value;
                if (part.gameObject.activeSelf != look.Active) part.gameObject.SetActive(look.Active);
                var text = part.GetComponent<TMP_Text>();
                // Text is restored only on parts that had text when recorded.
                if (text != null && look.Text != null) text.text = look.Text;
                var image = part.GetComponent<Image>();
                if (image != null) { image.sprite = look.Sprite; image.fillAmount = look.Fill; }
                if (part is RectTransform box) box.anchoredPosition = look.At;
            }
            Call(self.Obf_RuA<LuaTable>("View"), "m_kLOOPLIST_Schedule", "SetItemNum", 0L);
        }

        private static Transform Root(LuaTable self)
        {
            var background = self?.Obf_RuA<LuaTable>("View")?.Obf_RuA<LuaTable>("m_kRTRANSFORM_Pic_BG1");
            var found = background?.Obf_RuA<LuaFunction>("GetTransform")?.Obf_HuA(background);
            // Only the first value returned is used.
            var part = found != null && found.Length > 0 ? found[0] as Transform : null;
            // Walks up to the page's root object, or returns null if no ancestor has that name.
            while (part != null && !part.name.StartsWith("UI_Sys_Season_Preheat_ActiveWiget", StringComparison.Ordinal))
                part = part.parent;
            return part;
        }

        private static TMP_Text Text(Transform root, string name) =>
            root.GetComponentsInChildren<TMP_Text>(true).FirstOrDefault(t => t.name == name);
        private static void SetText(Transform root, string name, string value) { var t = Text(root, name); if (t != null) t.text = value; }
        private static void Show(Transform root, string name, bool on) { var t = root.GetComponentsInChildren<Transform>(true).FirstOrDefault(x => x.name == name); if (t != null) t.gameObject.SetActive(on); }
        /// <summary>
        /// Examples: 9999 gives "9.999", 25400 gives "25 mil" (integer division, so it truncates),
        /// and 1500000 gives "1,5 mi".
        /// </summary>
        private static string Short(long coins) => coins < 10000 ? coins.ToString("N0", Pt) : coins < 1000000 ? (coins / 1000).ToString("N0", Pt) + " mil" : (coins / 1000000.0).ToString("0.#", Pt) + " mi";

        // ---- coins, donors and the donation prompt: a two-button dialog, no field ----

        private static void Call(LuaTable view, string field, string method, params object[] args)
        {
            var part = view?.Obf_RuA<LuaTable>(field);
            var action = part?.Obf_RuA<LuaFunction>(method);
            if (action == null) return;
            // The part itself goes in as the first argument, ahead of the given arguments.
            var call = new object[args.Length + 1];
            call[0] = part;
            Array.Copy(args, 0, call, 1, args.Length);
            action.Obf_HuA(call);
        }

        private static void Coins(LuaTable view)
        {
            Call(view, "m_kIMG_Currency", "SetSprite", Coin);
            Call(view, "m_kTTXT_Num", "SetText", _view.balance.ToString("N0", Pt));
            Call(view, "m_kBTN_Get", "SetActive", false);
            // The donate button is hidden when the step is 0.
            Call(view, "m_kBTN_Donate", "SetActive", _view.step > 0);
        }

        /// <summary>Writes the week's top three donors into the rank cards, or "Vago" for an empty place.</summary>
        private static void Donors(LuaTable self)
        {
            var root = Root(self);
            if (root == null) return;
            // Null donors count as none. Places past the list's length show "Vago".
            var donors = _view.donors ?? Array.Empty<Donor>();
            var parts = root.GetComponentsInChildren<Transform>(true);
            for (var i = 0; i < 3; i++)
            {
                var card = parts.FirstOrDefault(t => t.name == "Rank" + (i + 1) + "_WT");
                if (card == null) continue;
                // Only the first three donors are shown, one per rank card.
                var name = i < donors.Length ? donors[i].name + "  " + Short(donors[i].coins) : "Vago";
                foreach (var text in card.GetComponentsInChildren<TMP_Text>(true))
                    if (text.name == "Txt_Name" || text.name == "Txt_Name_TTxt")
                        text.text = name;
            }
        }

        private static void ItemCount(LuaTable self)
        {
            if (!Ours(self)) { _itemCount?.Obf_HuA(self); return; }
            try { var view = self.Obf_RuA<LuaTable>("View"); if (view != null) Coins(view); }
            catch (Exception ex) { Debug.LogWarning("[LansaNix.Weekly] coins: " + ex.Message); }
        }

        private static void RankView(LuaTable self)
        {
            if (!Ours(self)) { _rankView?.Obf_HuA(self); return; }
            try { Donors(self); }
            catch (Exception ex) { Debug.LogWarning("[LansaNix.Weekly] donors: " + ex.Message); }
        }

        private static void Donate(LuaTable self)
        {
            if (!Ours(self)) { _donate?.Obf_HuA(self); return; }
            // Balance below the step shows a tip and opens no pop-up.
            if (_view.balance < _view.step) { VoiceClient.ShowTip("Você não tem moedas suficientes."); return; }
            // Opens the client's confirm pop-up; its texts are set once it has opened.
            var manager = PassChallenges.Global.Obf_RuA<LuaTable>("Lua_UIManagerNewIns");
            manager.Obf_RuA<LuaFunction>("OpenPanel").Obf_HuA(manager, PassChallenges.Global.Obf_LuA<object>("UILayers.POPUP"),
                PassChallenges.Global.Obf_LuA<object>("UINames.UI_Com_PopTipPanel"), AskOpened);
        }

        /// <summary>Fills the opened confirm pop-up with the donation's title, text and buttons
        /// and keeps it so it can be closed.</summary>
        private static void DonateAskOpened(LuaTable self)
        {
            // The pop-up is kept so that either button can close it.
            _ask = self;
            var cost = _view.step.ToString("N0", Pt);
            var body = _view.open
                ? "Doar " + cost + " moedas ao Desafio da Semana? As moedas doadas somem e enchem a barra do servidor. Você já doou " + _view.mine.ToString("N0", Pt) + " nesta semana."
                : "A barra desta semana já fechou. Doar " + cost + " moedas agora só conta na lista de doadores. Você já doou " + _view.mine.ToString("N0", Pt) + ".";
            self.Obf_RuA<LuaFunction>("SetTitle").Obf_HuA(self, "Desafio da Semana");
            self.Obf_RuA<LuaFunction>("SetContent").Obf_HuA(self, body, null);
            self.Obf_RuA<LuaFunction>("SetLButton").Obf_HuA(self, DonateNo, "Cancelar");
            self.Obf_RuA<LuaFunction>("SetRButton").Obf_HuA(self, DonateYes, "Confirmar");
        }

        private static void CloseAsk()
        {
            var ask = _ask;
            // The field is cleared before closing, so a second close does nothing.
            _ask = null;
            ask?.Obf_RuA<LuaFunction>("CloseSelf")?.Obf_HuA(ask);
        }

        private static void Schedule(LuaTable self, object data)
        {
            if (!Ours(self)) { _schedule?.Obf_HuA(self, data); return; }
            // Without a cfg id the milestone counts as 3, the prize tip.
            long id = 3;
            try { if (((data as LuaTable)?.Obf_RuA<LuaTable>("cfg")?.Obf_RuA<object>("_iID")) is { } raw) id = Convert.ToInt64(raw, CultureInfo.InvariantCulture); }
            catch { }
            VoiceClient.ShowTip(id < 3
                ? $"Marco de {id}/3 da barra. O prêmio vem com ela cheia."
                : _view.reached
                    ? $"Cumprido: {_view.prize} {_view.prizePercent}% no fim de semana."
                    : $"Barra cheia: {_view.prize} {_view.prizePercent}% no fim de semana.");
        }

        private static void GotoRank(LuaTable self)
        {
            if (!Ours(self)) { _gotoRank?.Obf_HuA(self); return; }
            VoiceClient.ShowTip("Você doou " + _view.mine.ToString("N0", Pt) + " moedas nesta semana.");
        }

        private static void GotoShop(LuaTable self)
        {
            if (!Ours(self)) { _gotoShop?.Obf_HuA(self); return; }
            VoiceClient.ShowTip("A loja do doador é da Queda Abissal.");
        }

        private static void Info(LuaTable self)
        {
            if (!Ours(self)) { _info?.Obf_HuA(self); return; }
            VoiceClient.ShowTip("Abates " + _view.kills.ToString("N0", Pt) + " · Moedas " + _view.coins.ToString("N0", Pt) + " · Votos " + _view.votes.ToString("N0", Pt));
        }

        /// <summary>
        /// Starts at -10, so the first ask is never held back by the 2 s gap.
        /// </summary>
        private static float _askedAt = -10f;
    }
}
