/*
 * Builds parts of an in-game shop and idle panel as uGUI objects created in code, with all state
 * held in static fields shared across the partial class. Analysis lines become a scrolling list of
 * headings, striped label/value rows, warnings with buttons, item cells and plain messages. The
 * list is rebuilt only when its serialized content changes, and it keeps its scroll offset across
 * rebuilds. On the market side, a JSON snapshot in _marketData decides which payment paths a
 * purchase may use and fills the review fields that RenderMarket then draws. The same snapshot
 * supplies the wallet page with its withdrawal minimum and its recent withdrawal, order and
 * exchange history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obf_R;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

namespace LansaNix.ClientHooks
{
    public static partial class NativeIdleShop
    {
        /// <summary>
        /// RowsWidth is the width of both the scrolling analysis frame and its content. RowsHeight
        /// is the content's starting height and also the frame's height on the drops tab; other
        /// tabs use a 430-unit frame.
        /// </summary>
        private const float RowsWidth = 920f, RowsHeight = 370f;
        /// <summary>
        /// Content rect of the analysis list. It stays null until ShowAnalysisRows first builds it,
        /// and ForgetAnalysisRows clears it so a destroyed list is never reused.
        /// </summary>
        private static RectTransform _rowsContent;
        private static int _cashAmount;
        public const uint RequestMsg = 77030u;
        public const uint ReplyMsg = 77031u;
        private static GameObject _root;
        /// <summary>
        /// Parent under which RowsArea creates the analysis frame; ShowAnalysisRows needs it set
        /// whenever _rowsContent is still null.
        /// </summary>
        private static GameObject _view;
        private static GameObject _packages;
        private static TMP_Text _character;
        /// <summary>
        /// Hidden by ShowAnalysisRows each time rows are drawn, so it does not sit over the list.
        /// </summary>
        private static TMP_Text _status;
        private static TMP_Text _selection;
        private static Button _buy;
        private static Button _buyStripe;
        private static bool _stripeAvailable;
        private static bool _infiniteAvailable;
        private static bool _active;
        private static bool _available;
        private static bool _busy;
        private static int _selected;
        private static float _sentAt;
        private static string _catalogSummary;
        private static bool _dummyOn;
        private static int _dummyTarget;
        private static bool _dummyAsked;
        private static Obf_Ef _setModeConfirm;
        private static Obf_ff _teamHelper;
        private const string InstallWindow = "UI_Sys_Piling_InstallWindow(Clone)";
        private const string TargetRowName = "LansaNix_Dummy_Target";
        private const long TrainingActivity = 119L;
        private const long TeamMode = 2L;
        private static long _heroTotal;
        private static long _heroBase;
        private static long _lastOwn;
        private static int _heroLogged;
        private static Obf_Ef _pageData;
        private static Obf_ff _playerInfo;
        private const string ForgeWindow = "UI_Sys_StrengthenPanel";
        private const float CellStep = 154f;
        private static Obf_Ef _forgeInit;
        private static Obf_Ef _forgeSelect;
        private static Obf_Ef _forgeClose;
        private static bool _forgeOn;
        private static bool _forgeHello;
        private static bool _forgeUndo;
        private static Obf_ff _forgePanel;
        private static long _forgeWait;
        private static float _forgeSourceSeen;
        private static GameObject _fgView;
        private static GameObject _fgCellTemplate;
        private static GameObject _fgStatTemplate;
        private static GameObject _fgActionTemplate;
        private static Transform _fgRows;
        private static Transform _fgStats;
        private static Transform _fgCosts;
        private static Transform _fgInfo;
        private static Transform _fgCenter;
        private static ScrollRect _fgScroll;
        private static TMP_Text _batchLabel;
        private static TMP_Text _blessLabel;
        private static bool _forgeTabsWide;
        private static int _forgeTabCount;
        private static int _forgeWidenTries;
        private static object _forgeRefinePage;
        private const int ForgeWidenMax = 4;
        private static float? _fgNoteY;
        private static int _fgDrawing;
        private static bool _boxesAsked;
        private static bool _boxesOn;
        private static GameObject _boxesBag;
        private static float _bagCountsAt;
        private static Obf_ff _forgeAskPanel;
        private static Action _askLocal;
        private static Obf_ff _askPanel;
        private static bool _askCheckOn;
        private static Toggle _askToggle;
        private static LayoutElement _askRow;
        private static (float, float) _askRowHeights;
        private static bool _huntCardsOnly;
        private static Dictionary<long, int> _whereMaps;
        private static object _goldenEnv;
        private static Obf_Ef _tipSetData;
        private static Obf_ff _tipContent;
        private static int _tipItem;
        private const string WhereButton = "RO3_OndeCai";
        private static long _pendingWhere;
        private const string BigMapPanelObject = "UI_Sys_BigMapPanel(Clone)";
        private const float MapColumnWidth = 440f;
        private const float MapColumnGap = 14f;
        private const float MapAttachTimeout = 5f;
        private static bool _mapWanted;
        private static bool _mapAttaching;
        private static bool _mapOpen;
        private static long _mapSelected;
        private static float _mapOpenedAt;
        private static float _mapScrollY;
        private static RectTransform _mapRows;
        private static Button _mapFilter;
        private static Button _mapCardFilter;
        private static RectTransform _mapDots;
        private const float MvpCardHeight = 72f;
        private const float MvpNoteHeight = 28f;
        private const float MvpCheckSeconds = 5f;
        private const float MapRefreshSeconds = 30f;
        private const int MvpAimChecks = 6;
        private static RectTransform _mapCards;
        private static Button _mapMvpFilter;
        private static bool _huntMvpOnly;
        private static float _huntsAt;
        private static float _mapRefreshAt;
        private static float _mvpCheckAt;
        private static float _mvpAimAt;
        private static int _mvpFightCfg;
        private static int _mvpFightNpc;
        private static int _mvpAimChecks;
        private static Obf_ff _mapPanel;
        private static Obf_Ef _showInList;
        private static Sprite _dotSprite;
        private const int StrongSaid = 15;
        private const string MainHud = "UI_Sys_Main_MainMenuWidget_PC(Clone)";
        private const float HuntRetrySeconds = 3f;
        private const int HuntMaxTries = 10;
        private static bool _firstAsked;
        private static bool _huntPending;
        private static bool _huntMode;
        private static int _huntTries;
        private static float _huntNextAt;
        private static int _huntLevel;
        private static long _huntScene;
        private static RectTransform _huntRows;
        private static Button _huntFilter;
        private static bool _huntAll;
        private static bool _huntShowsZeny;
        private const float EnterDelay = 1.5f;
        private static float _enterSeenAt;
        private const float ClickHold = 15f;
        private static bool _testLogged;
        private const float SealDelay = 3f;
        private static string _pendingSeal;
        private static float _sealAt;
        private static bool _offlineMode;
        private static bool _advanceWaits;
        private static bool _offlineBagFull;
        private const string ProductArtName = "RO3_ProductIllustration";
        private static bool _launchOpen;
        private static bool _launchShowing;
        private static GameObject _launchRoot;
        private static Button _launchSwitch;
        public const uint RmtRequest = 77032u;
        public const uint RmtReply = 77033u;
        /// <summary>
        /// Latest market snapshot. The buy review reads canSpendBalance, canCheckout and
        /// availableCents from it; the wallet page reads held, minimumWithdrawalCents and the
        /// history arrays. When it is null, both payment flags read as false.
        /// </summary>
        private static JObject _marketData;
        private static string _reviewTitle;
        private static string _reviewBody;
        private static Action _reviewAction;
        private static Action _reviewReject;
        /// <summary>
        /// Secondary confirm action for the review dialog. BuyReview sets it, together with
        /// _reviewChoiceText, only when both balance payment and InfinitePay checkout are allowed.
        /// </summary>
        private static Action _reviewChoice;
        private static string _reviewChoiceText;
        private static object _marketPending;
        private static int _marketPage;
        private static int _marketTotal;
        private static bool _marketBusy;
        private static float _marketSent;
        /// <summary>
        /// Its transform is the parent for every button and label that RenderWallet creates.
        /// </summary>
        private static GameObject _marketCards;
        private static TMP_Text _marketSummary;
        private static TMP_Text _marketStatus;
        private const long ShopTitle = 99140000001L;
        private const long IdleTitle = 99140000002L;
        private const long PremiumTitle = 99140000003L;
        private const long VoteTitle = 99140000006L;
        private static Obf_ff _global;
        private static Obf_ff _autoDal;
        private static Obf_ff _autoConfig;
        private static Obf_ff _functions;
        private static bool _waiting;
        private static bool _idleMode;
        private static bool _wasAuto;
        private static bool _voteMode;
        private static int _frame;
        private static float _refreshAt;
        private static TMP_Text _idleState;
        private static Button _toggle;
        private static CanvasGroup _guide;
        private static float _guideAlpha;
        private static bool _guideBlocks;
        private static Obf_Ef _functionCheck;
        private static long _autoFunction;
        private const long OrdersTradeSection = 99770034L;
        private const double PriceWarning = 0.3;
        private static bool _buyOrdersOn;
        private static bool _ordersMode;
        private static int _ordersTradeIndex;
        private const string TradeTabs = "Root/Content_RTransform/Root/Pan_Pop/Root/Pan_Content/Pan_BG/Root/Pan_Null/Pan_TopTab/TopTab_ScrollRect_LoopList";
        private const float TradeTabsShift = -140f;
        private static RectTransform _tradeTabs;
        private static float _tradeTabsX;
        private static bool _partyMode;
        private static bool _partyItemsMode;
        private static long _partyHero;
        private static int _partyPage;
        private static int _partyPages;
        private static int _partyMax;
        private static int _partyShare;
        private static bool _partyBags;
        private static bool _partyDirect;
        private static RectTransform _partyFrames;
        private static bool _partyBagsMode;
        private static long _bagsHero;
        private static Response _bags;
        private static RectTransform _bagsMine;
        private static RectTransform _bagsHis;
        /// <summary>
        /// Side length of an item cell frame; an items line advances y by this plus 6, and the next
        /// cell starts 86 units further right.
        /// </summary>
        private const float BagCell = 76f;
        private const float BagStep = 84f;
        private const int WornGrids = 8;
        /// <summary>
        /// Width of heading rules and row stripes in the analysis list; it matches the 880-unit
        /// band the rows are laid out in, give or take the 920-unit frame margin.
        /// </summary>
        private const float CardWidth = 900f;
        private const float CardHeight = 88f;
        private static bool _premiumMode;
        private static bool _premiumAvailable;
        private static bool _storeOpenQueued;
        private static bool _catalogArrived;
        private static long _premiumBalance;
        private static BetaRewardInfo _betaReward;
        private static Obf_ff _premiumConfig;
        private static int _premiumRulePrice;
        private static int _premiumRuleCurrency;
        private static Obf_ff _monthPriceView;
        private static Obf_ff _passPriceView;
        private static Obf_ff _offerConfirmationPanel;
        private static Obf_Ef _monthRefresh;
        private static Obf_Ef _monthItemRefresh;
        private static Obf_Ef _monthItemStyle;
        private static Obf_Ef _passRefresh;
        private static Obf_Ef _passBuyRefresh;
        private static StoreOffer _confirmedOffer;
        private static string _confirmedOwner;
        private static Obf_ff _eventsCtrl;
        private static Action _deferredUi;
        private static float _deferredAt;
        private static Action<string> _promptCallback;
        private static Obf_ff _marketInput;
        private static bool _marketInputMode;
        private static int _inputGeneration;
        private static bool _lootMode;
        private static bool _lootEverOn;
        private static Obf_ff _rewardPanel;
        private static bool _rewardOpening;
        private static float _rewardOpenedAt;
        private const float RewardCloseSeconds = 8f;
        private static float _rewardCloseAt;
        private const long GrowthActivity = 103L;
        private const float ShowcaseTimeout = 8f;
        private static bool _showcaseWaiting;
        private static bool _showcaseOn;
        private static float _showcaseAt;
        private static GameObject _showcasePanel;
        private static TMP_Text _showcaseTitle;
        private static TMP_Text _showcaseTopTitle;
        private static string _showcaseTitleWas;
        private static string _showcaseTopTitleWas;
        private static RectTransform _popular;
        private static Obf_ff _showcaseCtrl;
        private static float _showcaseNudged;
        private static int _showcaseNudges;
        private static bool _showcasePressed;
        private static int _showcaseTest;
        private static GameObject _showcaseWidget;
        private const long PremiumShopId = 991401L;
        private const long BuffShopId = 991402L;
        private const long StoreCommodityBase = 99140100L;
        private const long StoreItemBase = 99141100L;
        private const long StoreTextBase = 99140010000L;
        private static Obf_ff _storeController;
        private static Obf_Ef _storeOpened;
        private static Obf_Ef _storeReopened;
        private static Obf_Ef _storeWidgetRefresh;
        private static Obf_Ef _storeBuy;
        private static Obf_Ef _storeItemsRefresh;
        private static Obf_Ef _storeCardClick;
        private static Obf_Ef _storeBuyInit;
        private static long _storeRequestedShop;
        private static float _storeCheckAt;
        private const long SupplyPotionsClass = 1401L;
        private const long BluePotionCommodity = 120L;
        private const long BluePotionItem = 1001000L;
        private static GameObject _tradeTemplates;
        private static GameObject _tradeCardTemplate;
        private static GameObject _tradeNavTemplate;
        private static GameObject _marketNavigation;
        private static Obf_ff _tradeCardSource;
        private static Obf_ff _tradeNavSource;
        private const long RmtTradeSection = 99770032L;
        private static Obf_ff _tradeCtrl;
        private static Obf_Ef _tradeInit;
        private static Obf_Ef _tradeSelect;
        private static Obf_Ef _tradeClose;
        private static RectTransform _tradeContent;
        private static GameObject _marketView;
        private static GameObject _tradeCoins;
        private static bool _rmtShown;
        private static bool _openRmtRequested;
        private static bool _tradeCoinsActive;
        private static int _rmtTradeIndex;
        private const int VigilDrawnPerSecond = 5;
        private const float VigilLineSeconds = 30f;
        private static bool _vigil;
        private static bool _vigilBackgroundBefore;
        private static int _vigilFpsBefore;
        private static int _vigilVSyncBefore;
        private static float _vigilSince;
        private static float _vigilCheckAt;
        private static float _nextSignalAt;
        private static float _vigilLineAt;
        private static RectTransform _vigilCover;
        private static TMP_Text _vigilClock;
        private static TMP_Text _vigilDate;
        private static TMP_Text _vigilStatus;
        private static bool _vigilNative;
        private static bool _vigilNativeSeen;
        private static float _vigilNativeAt;
        private static TMP_Text _vigilLockLine;
        private const string LockPanel = "UI_Sys_OnHook_LockScreensPanel(Clone)";
        private static float _fixIncomeUntil;
        private static float _fixIncomeAt;
        private static Obf_ff _autoAttackClass;
        private static Obf_Ef _autoReturnOriginal;
        public const uint VoteRequest = 77050u;
        public const uint VoteReply = 77051u;
        private static Button _voteOpen;
        private static Button _voteShopButton;
        private static TMP_Text _voteReward;
        private static TMP_Text _voteIdentity;
        private static VoteState _voteState;
        private static VoteState _voteBook;
        private static float _voteRefreshAt;
        private static float _voteReceivedAt;
        private static float _voteRequestedAt;
        private static float _voteBookAt;
        private static float _voteBookAskAt;
        private static float _voteRemindAt;
        private static float _voteBookCheckAt;
        private static bool _voteWaiting;
        private const string VoteSnoozeKey = "lansanix.vote.snooze.";
        private const int VoteSnoozeHours = 4;
        private static Obf_ff _voteAsk;
        /// <summary>
        /// Lays lines out from the top edge downward, with y holding the top of the next line as a
        /// negative offset. Each line kind consumes its own height, and the content is then sized
        /// to the total.
        /// </summary>
        private static void ShowAnalysisRows(AnalysisLine[] lines)
        {
            // Serializes every line as kind:label:value:items, with items written as id x count,
            // into one key; equal keys draw identically. Example: a row labelled Ouro with value
            // 10 and no items yields row:Ouro:10: as its part of the key.
            string shown = string.Join("|", System.Linq.Enumerable.Select(lines, l =>
                l.k + ":" + l.label + ":" + l.value + ":" +
                string.Join(",", System.Linq.Enumerable.Select(l.items ?? Array.Empty<ItemCell>(), c => c.id + "x" + c.count))));
            // An unchanged list leaves the existing rows and scroll position alone
            // instead of tearing them down.
            if (_rowsContent != null && shown == _rowsShown) return;
            _rowsShown = shown;
            // The status text is hidden once there are rows to show, because it occupies the same
            // space.
            if (_status != null) _status.gameObject.SetActive(false);
            // The old scroll offset is read before the children go away, so it can be restored
            // after the new height is known; a freshly built list starts at 0.
            float returnY = _rowsContent != null ? _rowsContent.anchoredPosition.y : 0f;
            if (_rowsContent == null) _rowsContent = RowsArea(_view.transform);
            // Destroying while iterating the transform is fine, because Object.Destroy is deferred
            // to the end of the frame and the child list does not change during the loop.
            foreach (Transform old in _rowsContent) UnityEngine.Object.Destroy(old.gameObject);
            // stripe counts rows since the last heading, so row shading restarts after every
            // section title.
            float y = 0f; int stripe = 0;
            foreach (AnalysisLine line in lines)
            {
                switch (line.k)
                {
                    case "head": // section title
                        // Only a heading that is the very first line gets the small 4-unit gap;
                        // any later heading gets 14. Example: a first heading puts its title at
                        // -22 and its rule at -42, and the next line starts at -48.
                        y -= stripe == 0 && y == 0f ? 4 : 14;
                        RowLabel(_rowsContent, line.label, y - 18, 22, Heading, TextAlignmentOptions.Left, 0, CardWidth)
                            .fontStyle = FontStyles.Bold;
                        // A 2-unit-high rule is drawn across the full card width, 20 units under
                        // the title's centre.
                        Top(NativeIdleTheme.Image(_rowsContent, "Linha",
                                Vector2.zero, new Vector2(CardWidth, 2),
                                "common_white_fangkuai_00", new Color(0.55f, 0.42f, 0.25f, 0.45f)).rectTransform,
                            0, y - 38);
                        // Resetting stripe makes the first row after every heading a shaded one.
                        y -= 44; stripe = 0; continue;
                    case "row": // label / value on alternating stripes
                        // The post-increment shades the 1st, 3rd, 5th and later odd rows after a
                        // heading. Example: rows starting at -48, -80 and -112 get stripes on the
                        // first and third.
                        if (stripe++ % 2 == 0)
                            Top(NativeIdleTheme.Image(_rowsContent, "Faixa",
                                    Vector2.zero, new Vector2(CardWidth, 32),
                                    "common_white_fangkuai_00", new Color(0.55f, 0.42f, 0.25f, 0.10f)).rectTransform,
                                0, y - 16);
                        // The label sits left-aligned around x -270; the value is right-aligned in
                        // a 680-wide box centred at 110, so its right edge is at 450.
                        RowLabel(_rowsContent, line.label, y - 16, 19, NativeIdleTheme.Ink,
                            TextAlignmentOptions.Left, -270, 340);                        var value = RowLabel(_rowsContent, line.value, y - 16, 19,
                            NativeIdleTheme.Ink, TextAlignmentOptions.Right, 110, 680);
                        // Rich text is enabled only on values, so markup inside a value renders
                        // while labels stay plain.
                        value.richText = true;
                        y -= 32; continue;
                    case "warn": // warning, with an optional button
                        RowLabel(_rowsContent, line.label, y - 22, 19, Warning,
                            TextAlignmentOptions.Left, -110, 680);
                        // The button is added only when the line names one; its click passes this
                        // line's action string to WarningAction.
                        if (!string.IsNullOrEmpty(line.button))
                        {
                            string action = line.action;
                            Top((RectTransform)NativeIdleTheme.Button(_rowsContent, "Aviso" + action, Vector2.zero,
                                new Vector2(200f, 40f), line.button, () => WarningAction(action), false).transform,
                                340, y - 22);
                        }
                        // A warning line takes 46 units whether or not it has a button.
                        y -= 46; continue;
                    case "items": // a line of item cells
                        // Cells start at x -440, the left edge of an 880-wide band centred on the
                        // content, and a label first takes 180 units. Example: with a label, the
                        // first cell centre is -260+38=-222, the second is -136.
                        float x = -440f;
                        if (!string.IsNullOrEmpty(line.label))
                        {
                            RowLabel(_rowsContent, line.label, y - 38, 19, NativeIdleTheme.Ink,
                                TextAlignmentOptions.Left, x + 85, 170);
                            x += 180;
                        }
                        // Null items are treated as an empty list, the same way the key is built.
                        foreach (ItemCell c in line.items ?? Array.Empty<ItemCell>())
                        {
                            Cell(_rowsContent, c, new Vector2(x + BagCell / 2f, y - BagCell / 2f));
                            x += 86;
                        }
                        // An items line is one cell high plus a 6-unit gap, 82 in total,
                        // regardless of how many cells it holds.
                        y -= BagCell + 6; continue;
                    default: // single message
                        // Any kind other than head, row, warn and items, including null or an
                        // unknown kind, is drawn as a centred 880-wide message.
                        RowLabel(_rowsContent, line.label, y - 20, 18, NativeIdleTheme.Ink,
                            TextAlignmentOptions.Center, 0, 880);
                        y -= 40;
                        continue;
                }
            }
            // Content height is at least the viewport, so a short list still fills the frame; the
            // extra 8 units add a bottom margin. Example: final y -500 with a 370 viewport gives
            // height 508 and a maximum offset of 138.
            float viewport = ((RectTransform)_rowsContent.parent).rect.height;
            _rowsContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Math.Max(viewport, -y + 8f));
            // The restored offset is clamped to the range from 0 to content height minus viewport.
            // Example: an old offset of 200 with a maximum of 138 snaps to 138, and a list that
            // fits returns to 0.
            _rowsContent.anchoredPosition = new Vector2(0, Mathf.Clamp(returnY, 0, Math.Max(0f, -y + 8f - viewport)));        }
        /// <summary>
        /// Builds the masked, vertically scrolling frame under the given parent and returns its
        /// content rect. The content is anchored and pivoted at top centre, so rows placed at
        /// negative y extend downward from the top.
        /// </summary>
        private static RectTransform RowsArea(Transform parent)
        {
            // On the drops tab, the frame sits 10 units down and is RowsHeight tall; elsewhere it
            // sits 30 units down and is 430 tall.
            bool drops = _idleTab == "drops";
            var area = NativeIdleTheme.Rect(parent, "RO3_AnaliseLinhas",
                new Vector2(0, drops ? -10 : -30), new Vector2(RowsWidth, drops ? RowsHeight : 430));
            area.gameObject.AddComponent<RectMask2D>(); // hide rows scrolling past the frame
            // The clear image still catches raycasts, so drags and wheel input over empty parts of
            // the frame reach the ScrollRect.
            var backing = area.gameObject.AddComponent<Image>();
            backing.color = Color.clear;
            backing.raycastTarget = true;
            var content = NativeIdleTheme.Rect(area, "Conteudo", Vector2.zero,
                new Vector2(RowsWidth, RowsHeight));
            content.anchorMin = new Vector2(0.5f, 1); content.anchorMax = new Vector2(0.5f, 1);
            content.pivot = new Vector2(0.5f, 1); content.anchoredPosition = Vector2.zero;
            var scroll = area.gameObject.AddComponent<ScrollRect>();
            scroll.content = content; scroll.viewport = area;
            scroll.horizontal = false; scroll.vertical = true;
            // Clamped movement stops the content from being pulled past either end, and each wheel
            // step moves it 40 units.
            scroll.movementType = ScrollRect.MovementType.Clamped;
            scroll.scrollSensitivity = 40f;
            return content;
        }
        /// <summary>
        /// Re-anchors a rect to its parent's top centre with a centred pivot, so x is measured from
        /// the centre line and y from the top edge. It returns the same rect so calls can be
        /// chained.
        /// </summary>
        private static RectTransform Top(RectTransform rect, float x, float y)
        {
            rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 1);
            rect.pivot = new Vector2(0.5f, 0.5f); rect.anchoredPosition = new Vector2(x, y);
            return rect;
        }
        /// <summary>
        /// Creates a single-line label, 30 units high, placed with top-centre anchoring like Top.
        /// Null text becomes empty, and text too long for the width is cut with an ellipsis instead
        /// of wrapping.
        /// </summary>
        private static TMP_Text RowLabel(Transform parent, string text, float y, float size,
            Color color, TextAlignmentOptions alignment, float x, float width)
        {
            var label = Label(parent, text ?? "", new Vector2(x, y), new Vector2(width, 30), size, color);
            var rect = label.rectTransform;
            rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 1);
            rect.pivot = new Vector2(0.5f, 0.5f);
            rect.anchoredPosition = new Vector2(x, y);
            label.alignment = alignment; label.enableWordWrapping = false;
            label.overflowMode = TextOverflowModes.Ellipsis;
            return label;
        }
        /// <summary>
        /// Draws one item cell, centred at the given top-anchored point, inside a quality frame.
        /// </summary>
        private static void Cell(Transform parent, ItemCell cell, Vector2 at)
        {
            // cell.q is clamped to 0..6 before indexing, so QualityFrames needs at least seven
            // entries. Example: a quality of 9 uses frame 6, and -1 uses frame 0.
            var frame = NativeIdleTheme.Image(parent, "Celula" + cell.id, at, new Vector2(BagCell, BagCell),
                QualityFrames[Mathf.Clamp(cell.q, 0, 6)], Color.white);
            frame.rectTransform.anchorMin = frame.rectTransform.anchorMax = new Vector2(0.5f, 1);
            frame.rectTransform.anchoredPosition = at;
            // The icon image is created only when its sprite resolves, leaving a bare frame
            // otherwise.
            if (NativeIdleTheme.Sprite(cell.icon) != null)
                NativeIdleTheme.Image(frame.transform, "Icone", Vector2.zero, new Vector2(66, 66),
                    cell.icon, Color.white).preserveAspect = true;
            // A count badge appears only for counts above 1; it uses N0 with ShopCulture, so there
            // are no decimals and the culture's group separator is used.
            if (cell.count > 1)
            {
                var count = Label(frame.transform, "×" + cell.count.ToString("N0", ShopCulture),
                    new Vector2(4, -26), new Vector2(70, 22), 16, Color.white);
                count.alignment = TextAlignmentOptions.BottomRight;
                count.outlineWidth = 0.25f;
                count.outlineColor = Color.black;
            }
        }        // Each warning button performs the action its hint describes.
        private static void WarningAction(string action)
        {
            // Matches the action string carried by a warn line; any other value does nothing. The
            // bag and potion actions close the recharge view before opening their target, while
            // filter and hunts do not.
            if (action == "filter") OpenLoot();
            else if (action == "bag") { CloseRecharge(); OpenFunction(26L); }
            else if (action == "potion") { CloseRecharge(); OpenOriginalItems(140L); }
            else if (action == "hunts") OpenHunts();
        }
        // Drops the reference to a row list that no longer exists.
        private static void ForgetAnalysisRows() { _rowsContent = null; _rowsShown = ""; }
        /// <summary>
        /// The server's minimumWithdrawalCents is used, but never less than 5000 cents. Example: a
        /// value of 2000 gives 5000, and 8000 stays 8000.
        /// </summary>
        private static long WithdrawalMinimum => Math.Max(5000, Amount(_marketData, "minimumWithdrawalCents"));
        /// <summary>
        /// Checks that purchases are allowed and that the listing is still listed, then fills the
        /// review dialog. The main confirm is a balance purchase when that is allowed, and
        /// InfinitePay checkout otherwise.
        /// </summary>
        private static void BuyReview(JToken row)
        {
            // The nullable casts treat a missing or null flag as not allowed; if both flags are
            // off, only the paused notice is shown.
            bool balancePayment = (bool?)_marketData?["canSpendBalance"] == true;
            bool infinitePay = (bool?)_marketData?["canCheckout"] == true;
            if (!balancePayment && !infinitePay)
            {
                _marketNotice = "As compras estão temporariamente pausadas.";
                MarketStatus();
                return;
            }
            // Any status other than listed, including a missing one, is reported to the buyer as
            // reserved.
            if (Text(row, "status") != "listed")
            {
                _marketNotice = "Este lote está reservado para outro comprador.";
                MarketStatus();
                return;
            }
            long price = Amount(row, "priceCents"), balance = Amount(_marketData, "availableCents");
            // The id is made once per review and captured by the balance action, so repeated
            // confirms of one review send the same id, while opening the review again makes a new
            // one.
            string buyId = System.Guid.NewGuid().ToString("N");
            Action infinitePayBuy = () => SendMarket(new { type = "buy", listingId = Text(row, "id") });
            // The line about insufficient balance is appended only when the balance is below the
            // price.
            Review("Comprar por " + Money(price), MarketItemName(row) + " ×" + Amount(row, "quantity") +
                   "\nSaldo disponível: " + Money(balance) + ". Compra com saldo: débito imediato e item pelo correio." +
                   "\nInfinitePay: pagamento externo com reserva de 15 minutos. Não pague após o fim da reserva." +
                   (balance < price ? "\nSaldo insuficiente para este lote. Você pode pagar pela InfinitePay." : ""),
                balancePayment ? new Action(() => SendMarket(new { type = "buybalance", listingId = Text(row, "id"), requestId = buyId, expectedPriceCents = (int)price })) : infinitePayBuy);
            _reviewConfirmText = balancePayment ? "Pagar com saldo" : "Pagar InfinitePay";
            // The balance confirm is disabled when the balance is below the price; an
            // InfinitePay-only review is always enabled. Example: price 3000, balance 2500, both
            // allowed: the main button is off and the InfinitePay choice remains.
            _reviewConfirmEnabled = !balancePayment || balance >= price;
            // The second button is offered only when both paths are allowed, because otherwise the
            // main confirm already covers InfinitePay.
            if (balancePayment && infinitePay) { _reviewChoice = infinitePayBuy; _reviewChoiceText = "Pagar InfinitePay"; }
            // The review only appears after the market is redrawn from the fields set above.
            RenderMarket();
        }
        /// <summary>
        /// Draws the wallet page into _marketCards in three parts. Three action buttons run across
        /// the top, with a note under them carrying any held text and the withdrawal minimum. Below
        /// that is the history block.
        /// </summary>
        private static void RenderWallet()
        {
            var page = _marketCards.transform;
            NativeIdleTheme.Button(page, "Sacar", new Vector2(-340, 172), new Vector2(310, 54), "Solicitar saque Pix", WithdrawPrompt, true);
            NativeIdleTheme.Button(page, "UsarSaldo", new Vector2(0, 172), new Vector2(310, 54), "Comprar itens",
                () => MarketTab("browse"), false);
            NativeIdleTheme.Button(page, "TrocarCristais", new Vector2(340, 172), new Vector2(310, 54), "Trocar por cristais",
                () => MarketTab("exchange"), false);
            string held = Text(_marketData, "held");
            // The held text is prepended only when it is non-empty. Rich text is off, so
            // server-supplied text is shown literally.
            Label(page, (held.Length > 0 ? held + "\n" : "") + "Saque mínimo: " + Money(WithdrawalMinimum) + ". Valores menores podem ser usados em compras e cristais.",
                new Vector2(0, 112), new Vector2(1010, 65), 22, NativeIdleTheme.Ink).richText = false;
            // Each history section shows at most its two first entries and falls back to a fixed
            // sentence when that section is empty.
            string withdrawals = string.Join("\n", Rows("withdrawals").Take(2).Select(w =>
                Money(Amount(w, "amountCents")) + " • " + State(Text(w, "status"))));
            // Any paymentMethod other than balance, including a missing one, is labelled
            // InfinitePay.
            string orders = string.Join("\n", Rows("orders").Take(2).Select(o =>
                Money(Amount(o, "grossCents")) + " • " + State(Text(o, "status")) +
                (Text(o, "paymentMethod") == "balance" ? " • Saldo" : " • InfinitePay")));
            string exchanges = string.Join("\n", Rows("exchanges").Take(2).Select(e =>
                Money(Amount(e, "amountCents")) + " → " + Amount(e, "units") + " cristais"));
            Label(page, "Saques recentes\n" + (withdrawals.Length == 0 ? "Nenhum saque solicitado." : withdrawals) +
                "\n\nNegócios recentes\n" + (orders.Length == 0 ? "Nenhum negócio." : orders) +
                "\n\nTrocas por cristais\n" + (exchanges.Length == 0 ? "Nenhuma troca." : exchanges),
                new Vector2(0, -70), new Vector2(980, 284), 21, NativeIdleTheme.Ink).richText = false;
            _marketTotal = 0;
        }
    }
}
