/*
 * Holds two polling routines. Each reads the live scene on every call and keeps only enough static
 * state to undo its own change. Tick hides the marquee head while no active text in the widget has
 * content. PropsTick scales the props queue's parent to zero while the main HUD is missing or a
 * large window is open under UINode, and restores the parent's earlier scale afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace LansaNix.ClientHooks;

static class EmptyMarquee
{
    // 跑马灯控件里所有可见文本都为空时，把 Root/Pic_1 整棵隐藏；
    // 有内容后再把自己隐藏的那棵恢复。
    const string Widget = "UI_Com_MainTips_Marquee_CommonWidget(Clone)";
    /// <summary>
    /// The head this class hid, so that only its own hiding is ever undone.
    /// </summary>
    static GameObject _hidden;
    const string PropsQueue = "UI_Sys_Main_GetPropsWidget(Clone)";
    const string MainHud = "UI_Sys_MainWidget_PC(Clone)";

    internal static void Tick()
    {
        var go = GameObject.Find(Widget);
        if (go == null)
        {
            // When the widget is gone, the remembered head is forgotten.
            _hidden = null;
            return;
        }
        var head = go.transform.Find("Root/Pic_1");
        if (head == null)
        {
            return; // 结构对不上就不动
        }
        // 没有任何非空文本 = 空气泡
        bool filled = go.GetComponentsInChildren<TMP_Text>(false).Any(
            text => !string.IsNullOrWhiteSpace(text.text));
        // Only texts on active objects count, so whitespace-only or hidden texts leave the bubble
        // treated as empty.
        if (!filled && head.gameObject.activeSelf)
        {
            head.gameObject.SetActive(false);
            _hidden = head.gameObject;
        }
        else if (filled && _hidden == head.gameObject)
        {
            // Restores only the head hidden here; a head deactivated elsewhere stays off.
            head.gameObject.SetActive(true);
            _hidden = null;
        }
    }

    // 大窗：UINode 下激活的 *Window(Clone) 或下列面板。
    static Transform _uiNode;
    static readonly HashSet<string> BigPanels = new HashSet<string>
    {
        "UI_Sys_ThreeDaysPanel(Clone)",
        "UI_Sys_ShopPanel(Clone)",
        "UI_Sys_CatShopPanel(Clone)",
        "UI_Sys_ChangeJobPanel(Clone)",
        "UI_Com_PopTipPanel(Clone)"
    };

    static bool BigWindowOpen()
    {
        // The UINode transform is cached; a destroyed one compares equal to null and is looked up
        // again.
        if (_uiNode == null)
        {
            var node = GameObject.Find("GameMain/NodeRoot/UINode");
            if (node == null)
            {
                return false;
            }
            _uiNode = node.transform;
        }
        foreach (Transform child in _uiNode)
        {
            // Only direct children of UINode are checked, each by its own active flag.
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            if (child.name.EndsWith("Window(Clone)", System.StringComparison.Ordinal) || BigPanels.Contains(child.name))
            {
                return true;
            }
        }
        return false;
    }

    // 主 HUD 出现过之后，HUD 不在或有大窗打开时，把领取道具队列的父节点缩到零，
    // 条件解除后还原原来的缩放（只缩放、不销毁）。
    static Transform _propsHolder;
    static Vector3 _holderScale = Vector3.one;
    static bool _propsShrunk;
    static bool _seenHud;

    internal static void PropsTick()
    {
        bool hud = GameObject.Find(MainHud) != null;
        if (hud)
        {
            _seenHud = true;
        }
        // Once the HUD has shown, opening the shop panel sets shrink. Before the HUD has ever
        // appeared, nothing is shrunk.
        bool shrink = _seenHud && (!hud || BigWindowOpen());
        if (_propsHolder == null)
        {
            var q = GameObject.Find(PropsQueue);
            if (q == null)
            {
                _propsShrunk = false;
                return;
            }
            _propsHolder = q.transform.parent;
            if (_propsHolder == null)
            {
                return;
            }
            // The holder's scale is captured when the holder is first found and restored when the
            // condition clears.
            _holderScale = _propsHolder.localScale;
        }
        // The scale is written only when the shrink state changes.
        if (shrink == _propsShrunk)
        {
            return;
        }
        _propsHolder.localScale = shrink ? Vector3.zero : _holderScale;
        _propsShrunk = shrink;
    }
}
