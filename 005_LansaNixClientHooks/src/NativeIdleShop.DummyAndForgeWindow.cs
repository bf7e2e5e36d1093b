/*
 * Connects native game panels, reached through Lua table wrappers, to a server-driven training
 * dummy and to extra forge tabs. On the dummy side, SetModeConfirm hands group mode to the server,
 * and PageData adds the heroes' damage that DummyHeroes records to the player's row in the damage
 * statistics page. On the forge side, PatchForgeWindow saves the panel's _initData, _selectTab and
 * OnClose and swaps in handlers. The saved originals are what ForgeInit, ForgeSelect and
 * ForgeClose call, so it must run before those do. ForgeTick is polled: it widens the tab bar,
 * builds the copied view once the refine widget has been visible for 2.2 seconds, and then replays
 * any tab selection left waiting in _forgeWait. These methods share static state such as
 * _forgePanel, _fgView, _forgeTab and the hero totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Obf_R;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LansaNix.ClientHooks;

public static partial class NativeIdleShop
{
    /// <summary>
    /// Looks through the install window for the target row, including inactive children, and for
    /// each index up to TargetNames.Length shows the selected toggle only on the choice equal to
    /// _dummyTarget. For example, with _dummyTarget 1 and three names, choice 1 shows Pic_Tog_Slc
    /// and choices 0 and 2 show Pic_Tog.
    /// </summary>
    private static void MarkTargets()
    {
        var panel = GameObject.Find(InstallWindow)
            ?.GetComponentsInChildren<Transform>(true)
            .FirstOrDefault(t => t.name == TargetRowName);
        // The null-conditional chain yields null both when the window is absent and when no
        // descendant has the row's name.
        if (panel is null)
        {
            return;
        }

        // The marker is painted through each choice's own toggles.
        for (var i = 0; i < TargetNames.Length; i++)
        {
            var option = panel.Find("LansaNix_Dummy_Choice" + i);
            if (option is null)
            {
                // A missing choice is skipped so the remaining ones are still painted.
                continue;
            }

            foreach (var mark in option.GetComponentsInChildren<Transform>(true))
            {
                if (mark.name == "Pic_Tog_Slc")
                {
                    mark.gameObject.SetActive(i == _dummyTarget);
                }

                if (mark.name == "Pic_Tog")
                {
                    mark.gameObject.SetActive(i != _dummyTarget);
                }
            }
        }
    }

    // The server decides the ground, so the group window doesn't open here.
    private static void SetModeConfirm(Obf_ff self)
    {
        // Any failure while reading the Lua fields is logged and falls through to the original
        // confirm.
        try
        {
            // Only group mode with the dummy on and the player outside a team is intercepted: the
            // window closes through its own _onClose callback, the server is told, and the
            // original confirm is not run.
            if (_dummyOn
                && self.Obf_RuA<object>("m_iSelectIndex") is { } selected
                && self.Obf_RuA<Obf_ff>("m_kModeList") is { } modes
                && modes.Obf_ruA<long, Obf_ff>(Convert.ToInt64(selected)) is { } mode
                && Convert.ToInt64(mode.Obf_RuA<object>("iType") ?? 0L) == (long)EGameMode.Group
                && !InTeam())
            {
                self.Obf_RuA<Obf_Ef>("_onClose")?.Obf_HuA(self);
                Send("dummy:group");
                return;
            }
        }
        catch (Exception error)
        {
            Debug.LogWarning("[LansaNix.Dummy] mode: " + error.Message);
        }

        // In every other case, including an exception, the saved original confirm runs.
        _setModeConfirm?.Obf_HuA(self);
    }

    // The server pushes the dummy's damage through the statistics module the
    // panel already reads; this wraps what that gives back.
    private static void DummyStatsInstall(LA_LuaManager manager, Obf_ff global)
    {
        // The helper is taken from the globals first and loaded as a module only when absent.
        var helper = global.Obf_RuA<object>("LC_DamageStatisticsHelper") as Obf_ff
                     ?? LuaPatches.Module(manager, global, "lc_damagestatisticshelper");
        _pageData = helper?.Obf_RuA<object>("GetCurPageAssetData") as Obf_Ef;
        _playerInfo = LuaPatches.Module(manager, global, "lc_playerinfohelper");
        // The page function is replaced by PageWrapper only when the original was found, since
        // PageData calls it through _pageData.
        if (_pageData is not null)
        {
            helper!.Obf_luA<string, PageGet>("GetCurPageAssetData", PageWrapper);
        }

        Debug.Log("[LansaNix.Dummy] statistics " + (_pageData is not null ? "wrapped" : "NOT found"));
    }

    /// <summary>
    /// Returns the first value GetSelfGuid gives back, or null when the player-info helper or that
    /// method is missing.
    /// </summary>
    private static object SelfGuid()
    {
        var method = _playerInfo?.Obf_RuA<object>("GetSelfGuid") as Obf_Ef;
        return method?.Obf_HuA()?.FirstOrDefault();
    }

    private static object PageData(object page)
    {
        // The original page function always runs first, and its result is returned unchanged
        // unless it is a table, the page is Damage, and a hero total arrived within the last 120
        // seconds.
        var result = _pageData?.Obf_HuA(page)?.FirstOrDefault();
        try
        {
            if (result is not Obf_ff module
                || LuaPatches.ToLong(page) != (long)EStatisticsPage.Damage
                || Time.realtimeSinceStartup - _heroToldAt > 120f)
            {
                return result;
            }

            // The player's own row is rebuilt with the heroes' damage from the
            // server added on top of what the panel counted; when that count
            // drops, the current total becomes the new base.
            var guid = SelfGuid();
            // Without a guid or unit data there is no row to rebuild.
            if (guid is null || module.Obf_RuA<object>("m_kUnitData") is not Obf_ff data)
            {
                return result;
            }

            var own = Convert.ToInt64(guid);
            if (data.Obf_ruA<long, object>(own) is not Obf_ff ownRow)
            {
                return result;
            }

            // Example: with _heroTotal 500 and _heroBase 0, if the panel's own damage falls from
            // 1200 to 1000, the base becomes 500 and nothing is added. If the total later reaches
            // 700, dealt is 200 and the row shows 1200.
            var previous = Convert.ToInt64(ownRow.Obf_RuA<object>("m_iDamage") ?? 0L);
            if (previous < _lastOwn)
            {
                _heroBase = _heroTotal;
            }

            _lastOwn = previous;
            var dealt = _heroTotal - _heroBase;
            // When no hero damage has come in since the base was set, the panel's own result is
            // kept.
            if (dealt <= 0)
            {
                return result;
            }

            // The other fields are copied from the panel's row, and any missing one becomes 0.
            var rebuiltRow = PassChallenges.Row(
            [
                "m_iDamage", previous + dealt,
                "m_iBearInjury", ownRow.Obf_RuA<object>("m_iBearInjury") ?? 0L,
                "m_iCure", ownRow.Obf_RuA<object>("m_iCure") ?? 0L,
                "m_fBattleTime", ownRow.Obf_RuA<object>("m_fBattleTime") ?? 0L,
                "m_fLastEnterFightTime", ownRow.Obf_RuA<object>("m_fLastEnterFightTime") ?? 0L
            ]);
            // The returned table holds only the player's own entry, raw-set under the numeric
            // guid.
            var unitData = PassChallenges.Row();
            PassChallenges.RawSet(unitData, own, rebuiltRow);
            return PassChallenges.Row("m_kUnitData", unitData);
        }
        catch (Exception error)
        {
            // The log is limited by _heroLogged, which DummyHeroes also increments, so warnings
            // stop once the shared count reaches 6.
            if (_heroLogged < 6)
            {
                _heroLogged++;
                Debug.LogWarning("[LansaNix.Dummy] statistics: " + error.Message);
            }

            return result;
        }
    }

    // The server's total for the player's heroes, remembered for the panel;
    // a smaller total starts a new count.
    private static void DummyHeroes(Response response)
    {
        // A total below the last one means the server started over, so the base drops to 0 and the
        // whole new total counts.
        if (response.balance < _heroTotal)
        {
            _heroBase = 0;
        }

        _heroTotal = response.balance;
        _heroToldAt = Time.realtimeSinceStartup;
        // The counter is shared with PageData's warnings, so only the first few totals are logged.
        if (_heroLogged++ < 3)
        {
            Debug.Log("[LansaNix.Dummy] heroes' damage " + _heroTotal);
        }
    }

    private static bool InTeam()
    {
        // True only when IsInTeam exists and its first return value is the boolean true; anything
        // else counts as not in a team.
        return _teamHelper?.Obf_RuA<Obf_Ef>("IsInTeam")?.Obf_HuA() is { } args
               && args.FirstOrDefault() is bool inTeam && inTeam;
    }

    internal static void OpenForge()
    {
        Send("forge");
    }

    internal static void PatchForgeWindow(LA_LuaManager manager, Obf_ff global)
    {
        var panel = LuaPatches.Module(manager, global, "ui_sys_strengthenpanelctrl");
        // The three methods are replaced only when all are found, and each original is stored
        // before its replacement.
        if (panel?.Obf_RuA<object>("_initData") is Obf_Ef init
            && panel.Obf_RuA<object>("_selectTab") is Obf_Ef select
            && panel.Obf_RuA<object>("OnClose") is Obf_Ef close)
        {
            _forgeInit = init;
            _forgeSelect = select;
            _forgeClose = close;
            panel.Obf_luA<string, LuaPatches.SelfMethod>("_initData", ForgeInitHandler);
            panel.Obf_luA<string, ForgeSelectMethod>("_selectTab", ForgeSelectHandler);
            panel.Obf_luA<string, LuaPatches.SelfMethod>("OnClose", ForgeCloseHandler);
        }

        // The log reads _forgeSelect, so it also reports a hook stored by an earlier call.
        Debug.Log("[LansaNix.IdleUI] janela da forja " + (_forgeSelect is not null ? "ligada" : "não encontrada"));
    }

    private static void ShowForge(Response response)
    {
        _forgeOn = true;
        // A response without bless keeps the previous text, while undo is overwritten every time.
        _forgeBless = response.bless ?? _forgeBless;
        _forgeUndo = response.undo;
        if (_blessLabel != null)
        {
            _blessLabel.text = _forgeBless;
        }

        if (!string.IsNullOrEmpty(response.toast))
        {
            VoiceClient.ShowTip(response.toast);
        }

        // Opening the window skips drawing, since the view is drawn later for the selected tab.
        if (response.open)
        {
            OpenForgeWindow();
            return;
        }

        // The view is drawn only for the tab currently shown and only once the copied view exists.
        if (response.view != null && response.view.tab == _forgeTab && _fgView != null && _forgeTab.Length > 0)
        {
            ForgeDraw(response.view);
        }
    }

    private static void OpenForgeWindow()
    {
        // The third part makes OpenRefineWidget run on the panel after it opens.
        OpenNativeOn("TOPBAR:UI_Sys_StrengthenPanel:OpenRefineWidget");
    }

    // The target is "layer:name" or "layer:name:method", the method being
    // called on the panel once it is open.
    private static void OpenNativeOn(string target)
    {
        try
        {
            CloseRecharge();
            var parts = target.Split(':');
            var manager = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
            if (parts.Length > 2)
            {
                // With a method name, a callback passed as the fourth argument calls that method
                // with the panel as self.
                LuaPatches.SelfMethod opened = panel => panel.Obf_RuA<Obf_Ef>(parts[2])?.Obf_HuA(panel);
                manager.Obf_RuA<Obf_Ef>("OpenPanel").Obf_HuA(
                    manager,
                    _global.Obf_LuA<object>("UILayers." + parts[0]),
                    _global.Obf_LuA<object>("UINames." + parts[1]),
                    opened);
                return;
            }

            manager.Obf_RuA<Obf_Ef>("OpenPanel").Obf_HuA(
                manager,
                _global.Obf_LuA<object>("UILayers." + parts[0]),
                _global.Obf_LuA<object>("UINames." + parts[1]));
        }
        catch (Exception error)
        {
            Debug.LogWarning("[LansaNix.IdleUI] " + target + ": " + error.Message);
        }
    }

    private static void ForgeClick(string cmd)
    {
        Send(cmd);
    }

    // The forge's own tabs are kept; the extra ones are appended after them
    // only when the refine tab is there to lend its layout.
    private static void ForgeInit(Obf_ff self)
    {
        // The original init runs first, and the forge state is then reset for a fresh window. When
        // the forge is off, the native tabs are left untouched.
        _forgeInit.Obf_HuA(self);
        _forgePanel = self;
        _forgeSourceSeen = 0f;
        _forgeTabCount = _forgeWidenTries = 0;
        _forgeTabsWide = false;
        _forgeRefinePage = null;
        if (!_forgeOn)
        {
            return;
        }

        try
        {
            var tabs = self.Obf_RuA<Obf_ff>("m_kTabList");
            // rawlen gives the length of the array part, so tabs are walked from Lua index 1 to
            // count.
            var count = LuaPatches.ToLong(_global.Obf_RuA<Obf_Ef>("rawlen").Obf_HuA(tabs).FirstOrDefault());
            var refine = LuaPatches.ToLong(_global.Obf_LuA<object>("enum_FunctionType.Refine"));
            object first = null;
            var seen = new List<string>();
            for (long i = 1; i <= count; i++)
            {
                if (tabs.Obf_ruA<long, object>(i) is not Obf_ff tab)
                {
                    continue;
                }

                var param = tab.Obf_RuA<object>("kParam");
                var special = LuaPatches.ToLong(tab.Obf_RuA<object>("iSpecialId"));
                seen.Add(param?.ToString() + "=" + special);
                if (param is null)
                {
                    continue;
                }

                // The first tab with a parameter is remembered as a fallback selection.
                first ??= param;
                if (special == refine)
                {
                    _forgeRefinePage = param;
                }
            }

            if (_forgeRefinePage is not null)
            {
                // Each added tab uses its Id as both kParam and iSpecialId, is appended after the
                // native tabs, and its callback routes through ForgeSelect.
                foreach (var forgeTab in ForgeTabs)
                {
                    var id = forgeTab.Id;
                    var row = PassChallenges.Row(["kName", forgeTab.Label, "kParam", id, "iSpecialId", id]);
                    row.Obf_luA<string, Action>("kCallBack", () => ForgeSelect(self, id));
                    tabs.Obf_luA<long, object>(++count, row);
                }

                var title = self.Obf_RuA<Obf_ff>("m_kTitleWidget");
                title?.Obf_RuA<Obf_Ef>("SetTabData")?.Obf_HuA(title, tabs);
            }
            else
            {
                Debug.Log("[LansaNix.IdleUI] forja sem a aba Refino (abas " + string.Join(", ", seen) + "): as abas da forja esperam por ela");
            }

            // This count covers native and added tabs together and is what ForgeWidenTabs sizes
            // the bar for.
            _forgeTabCount = (int)count;
            // When the original init opened no page, the first native tab is selected.
            if (self.Obf_RuA<object>("m_kRightView") is null && first is not null)
            {
                _forgeSelect.Obf_HuA(self, first);
            }
        }
        catch (Exception error)
        {
            Debug.LogWarning("[LansaNix.IdleUI] abas da forja: " + error.Message);
        }
    }

    private static void ForgeSelect(Obf_ff self, object page)
    {
        // A page that matches no entry in ForgeTabs gives a default entry with a null Key, which
        // marks it as a native tab.
        var id = LuaPatches.ToLong(page);
        var tab = ForgeTabs.FirstOrDefault(t => t.Id == id);
        _forgePanel = self;
        _forgeWait = 0;
        if (tab.Key is null)
        {
            // A native tab hides the copied view, clears the current tab and is handled by the
            // original select.
            _forgeTab = "";
            if (_fgView != null)
            {
                _fgView.SetActive(false);
            }

            _forgeSelect.Obf_HuA(self, page);
            return;
        }

        if (_fgView == null)
        {
            // The view is built from the refine widget, so that one is shown
            // first and the tab is opened once the view exists.
            _forgeWait = id;
            var source = ForgeSource(self);
            // The refine page is switched to only when its widget is not already showing, and the
            // 2.2-second wait in ForgeTick restarts.
            if ((source == null || !source.gameObject.activeInHierarchy) && _forgeRefinePage is not null)
            {
                _forgeSourceSeen = 0f;
                _forgeSelect.Obf_HuA(self, _forgeRefinePage);
            }

            return;
        }

        // Once the view exists, the original select runs first, then the view is shown and the
        // server is asked for that tab's contents.
        _forgeSelect.Obf_HuA(self, page);
        _forgeTab = tab.Key;
        _fgView.SetActive(true);
        Send("forge:tab:" + tab.Key);
    }

    private static void ForgeClose(Obf_ff self)
    {
        // Cells are cleared before the view is destroyed, and all forge state is reset before the
        // original close, so the next opening builds everything again.
        ForgeClearCells();
        if (_fgView != null)
        {
            UnityEngine.Object.Destroy(_fgView);
        }

        _fgView = null;
        _forgeTab = "";
        _forgeWait = 0;
        _forgeTabCount = _forgeWidenTries = 0;
        _forgeRefinePage = null;
        _forgePanel = null;
        _blessLabel = null;
        _batchLabel = null;
        _forgeClose.Obf_HuA(self);
    }

    private static Transform ForgeContent(Obf_ff self)
    {
        // The content may be a wrapper exposing GetTransform or the transform itself, and anything
        // that is not a Transform gives null.
        var content = self.Obf_LuA<object>("View.m_kRTRANSFORM_Content");
        var transform = content is Obf_ff wrapper
            ? wrapper.Obf_RuA<Obf_Ef>("GetTransform")?.Obf_HuA(wrapper)?.FirstOrDefault()
            : content;
        return transform as Transform;
    }

    private static Transform ForgeSource(Obf_ff self)
    {
        // The refine widget counts as ready only when it already holds both named children.
        var widget = ForgeContent(self)?.Find("UI_Sys_StrengthenRefineWidget(Clone)");
        if (widget == null)
        {
            return null;
        }

        var children = widget.GetComponentsInChildren<Transform>(true);
        if (!children.Any(t => t.name == "Pan_Strengthen_Info")
            || !children.Any(t => t.name == "UI_Sys_StrengthenPartsWidget(Clone)"))
        {
            return null;
        }

        return widget;
    }

    private static void ForgeTick()
    {
        // The hello is sent once, the first time the HUD object is found.
        if (!_forgeHello && GameObject.Find("RO3_HudForge") != null)
        {
            _forgeHello = true;
            Send("forge:hello");
        }

        ForgeWindowButtons();
        BoxesButton();
        BagCounts();
        if (_forgePanel is null)
        {
            return;
        }

        ForgeWidenTabs();
        var source = ForgeSource(_forgePanel);
        if (source == null)
        {
            return;
        }

        if (_fgView == null)
        {
            if (!source.gameObject.activeInHierarchy)
            {
                return;
            }

            // The time is stamped the first time the widget is seen active and is not reset while
            // it is hidden.
            if (_forgeSourceSeen == 0f)
            {
                _forgeSourceSeen = Time.realtimeSinceStartup;
            }

            if (Time.realtimeSinceStartup - _forgeSourceSeen < 2.2f)
            {
                return;
            }

            // The copied view is built 2.2 seconds after that stamp and hidden at once until a tab
            // asks for it.
            ForgeBuild(_forgePanel);
            if (_fgView != null)
            {
                _fgView.SetActive(false);
            }
        }

        if (_forgeWait != 0 && _fgView != null)
        {
            // _forgeWait is cleared before the call because ForgeSelect can set it again.
            var waiting = _forgeWait;
            _forgeWait = 0;
            ForgeSelect(_forgePanel, waiting);
        }

        if (source.gameObject.activeInHierarchy)
        {
            ForgeBatchRow(source);
        }
    }

    // The tab bar is sized for the forge's own tabs; it is stretched to hold
    // the added ones, and given up on when the window keeps shrinking it.
    private static void ForgeWidenTabs()
    {
        // The bar is left alone once ForgeWidenMax attempts have been spent.
        if (!_forgeOn || _forgeTabCount <= 0 || _forgeWidenTries >= ForgeWidenMax)
        {
            return;
        }

        var parent = ForgeContent(_forgePanel)?.parent;
        var bar = parent == null ? null : FgFind(parent, "PanTitleTob_List_ScrollRect_LoopList") as RectTransform;
        if (bar == null)
        {
            return;
        }

        var cell = bar.GetComponentsInChildren<Transform>(true)
            .FirstOrDefault(t => t.name.StartsWith("UI_Com_PanTopTabWidget", StringComparison.Ordinal)) as RectTransform;
        if (cell == null)
        {
            return;
        }

        // Example: 7 tabs with 120-pixel cells need 840 pixels, and a bar of 839 or more passes
        // because of the one-pixel tolerance.
        var width = cell.rect.width * _forgeTabCount;
        if (bar.rect.width >= width - 1f)
        {
            return;
        }

        // Every tick that finds the bar too narrow uses up one attempt, and the warning is logged
        // exactly when the last attempt is reached.
        if (++_forgeWidenTries == ForgeWidenMax)
        {
            Debug.LogWarning("[LansaNix.IdleUI] barra da forja voltou para " + bar.rect.width + " de " + width + " " + ForgeWidenMax + " vezes: fica como a janela quer");
        }

        // The LoopList range field is set by reflection through the type name, with 400 as its
        // lower bound.
        foreach (var list in bar.GetComponents<MonoBehaviour>().Where(b => b.GetType().Name == "LoopList"))
        {
            list.GetType()
                .GetField("widthOrHeightRange", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.SetValue(list, new Vector2(400f, width));
        }

        bar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        // The title list is refreshed only on the first widening of each window.
        if (_forgeTabsWide)
        {
            return;
        }

        _forgeTabsWide = true;
        var loopList = _forgePanel.Obf_RuA<Obf_ff>("m_kTitleWidget")?.Obf_LuA<object>("View.m_kLOOPLIST_PanTitleTob_List") as Obf_ff;
        loopList?.Obf_RuA<Obf_Ef>("RefreshLoopList")?.Obf_HuA(loopList);
    }

    private static Transform FgFind(Transform root, string name)
    {
        // The search includes inactive objects and the root itself, and returns the first match in
        // hierarchy order.
        return root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);
    }

    private static TMP_Text FgText(Transform root, string name)
    {
        return FgFind(root, name)?.GetComponent<TMP_Text>();
    }

    /// <summary>
    /// Null or empty text hides the label rather than leaving an empty box.
    /// </summary>
    private static void FgSet(TMP_Text label, string text)
    {
        if (label == null)
        {
            return;
        }

        label.gameObject.SetActive(!string.IsNullOrEmpty(text));
        label.text = text ?? "";
    }

    private static void FgDrop(Transform root, params string[] names)
    {
        // The matches are copied to an array before any destruction. A child that was already
        // destroyed with its parent compares equal to null and is skipped.
        foreach (var child in root.GetComponentsInChildren<Transform>(true).Where(t => names.Contains(t.name)).ToArray())
        {
            if (child != null)
            {
                UnityEngine.Object.DestroyImmediate(child.gameObject);
            }
        }
    }

    // A copied view keeps only its layout and graphics: the game's own
    // scripts, animations and effects are switched off or removed.
    private static void ForgeUnbind(GameObject view)
    {
        foreach (var button in view.GetComponentsInChildren<Button>(true))
        {
            // A fresh event replaces every listener the copied button carried.
            button.onClick = new Button.ButtonClickedEvent();
        }

        // Only graphics, buttons, layout, fitter and mask components stay enabled; every other
        // script is disabled.
        foreach (var behaviour in view.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (behaviour is not Graphic
                && behaviour is not Button
                && behaviour is not LayoutGroup
                && behaviour is not LayoutElement
                && behaviour is not ContentSizeFitter
                && behaviour is not Mask
                && behaviour is not RectMask2D)
            {
                behaviour.enabled = false;
            }
        }

        foreach (var animator in view.GetComponentsInChildren<Animator>(true))
        {
            animator.enabled = false;
        }

        // A snapshot is taken because objects are destroyed during the loop, and children removed
        // with a destroyed parent show up as null.
        foreach (var child in view.GetComponentsInChildren<Transform>(true).ToArray())
        {
            if (child == null)
            {
                continue;
            }

            var name = child.name;
            // Objects whose names carry these prefixes or suffixes, or the _Light_ fragment, are
            // removed together with their children.
            if (name.StartsWith("VX_", StringComparison.Ordinal)
                || name.StartsWith("Ani_", StringComparison.Ordinal)
                || name.StartsWith("UIAnim", StringComparison.Ordinal)
                || name.StartsWith("Fx_", StringComparison.Ordinal)
                || name.EndsWith("Add", StringComparison.Ordinal)
                || name.Contains("_Light_"))
            {
                UnityEngine.Object.DestroyImmediate(child.gameObject);
            }
        }

        foreach (var group in view.GetComponentsInChildren<CanvasGroup>(true))
        {
            // Every canvas group is made fully opaque, interactive and able to receive raycasts,
            // whatever state it was copied in.
            group.alpha = 1f;
            group.interactable = true;
            group.blocksRaycasts = true;
        }

        // List cell scripts are destroyed before the list and layout scripts.
        foreach (var cell in view.GetComponentsInChildren<MonoBehaviour>(true)
                     .Where(b => b.GetType().Name == "LoopListCell").ToArray())
        {
            UnityEngine.Object.DestroyImmediate(cell);
        }

        foreach (var layout in view.GetComponentsInChildren<MonoBehaviour>(true)
                     .Where(b => b.GetType().Name == "LoopListLayoutElement" || b.GetType().Name == "LoopList").ToArray())
        {
            UnityEngine.Object.DestroyImmediate(layout);
        }
    }
}
