/*
 * Adds a repeat button to the dungeon victory window. After the button is pressed, the code waits
 * for the result screens to settle and then requests dungeon:again from NativeIdleShop. A host
 * kept across scene loads runs Runner, which calls Tick every tenth frame. Tick first advances a
 * pending request through Ended, then watches for a newly activated victory panel. Offered must be
 * called shortly before that panel appears, because a button is added only within OfferSeconds of
 * the call. All state lives in static fields shared by Tick, Ended and the button's click handler.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LansaNix.ClientHooks;

// 副本胜利窗出现时，在“关闭”钮旁复制一个“重新挑战”钮。
// 点下去先照常关掉结果窗，等结果落地（MVP 面板出现过又离开，或长时间没有 MVP
// 且界面静止）再向代领商店请求 dungeon:again。
public static class DungeonAgain
{
    const string Panel = "UI_Sys_Dungeon_TeamVictoryPanel(Clone)";
    /// <summary>
    /// The timing limits are in realtimeSinceStartup seconds: the offer window, the pending
    /// timeout, the required quiet time, and how long to wait when no MVP panel shows.
    /// </summary>
    const float OfferSeconds = 20;
    const float WaitSeconds = 60;
    const float SettleSeconds = 2;
    const float NoMvpSeconds = 25;
    /// <summary>
    /// Instance ID of the victory panel already handled, or 0 when none is showing.
    /// </summary>
    static int _seen;
    static bool _pending;
    static float _pressedAt;
    static float _quietSince;
    /// <summary>
    /// A value of -1000 places the offer far outside the window, so no button is added before
    /// Offered runs.
    /// </summary>
    static float _offeredAt = -1000;
    /// <summary>
    /// GameObject.Find returns only active objects. The held reference still shows whether the MVP
    /// panel stays attached under UINode after it is hidden.
    /// </summary>
    static GameObject _mvp;
    static bool _mvpSeen;

    const string Mvp = "UI_Sys_Dungeon_MvpPanel(Clone)";

    // 结果落地：胜利窗和 MVP 面板都不在 UINode 下，且已静止 SettleSeconds；
    // 还要求 MVP 面板出现过，或已等过 NoMvpSeconds。
    static bool Ended(float waited)
    {
        var now = Time.realtimeSinceStartup;
        var mvp = GameObject.Find(Mvp);
        if (mvp != null && mvp.activeInHierarchy)
        {
            _mvp = mvp;
            _mvpSeen = true;
        }
        // A held MVP panel counts as busy while its parent is UINode, whether or not it is active.
        var busy = Showing(Panel)
            // 父仍是 UINode 才算还挂着。
            || (_mvp != null && _mvp.transform.parent != null && _mvp.transform.parent.name == "UINode");
        if (busy)
        {
            // Each busy check moves the quiet start forward, so settling is measured from the last
            // busy tick.
            _quietSince = now;
            return false;
        }
        // Suppose the button is pressed at 100 s, and the MVP panel is seen at 103 s and detached
        // at 108 s. At about 110.1 s, 110.1 - 108 > 2 and _mvpSeen holds, so this returns true. If
        // no MVP panel ever appears, it cannot return true before 25 s have passed.
        return (_mvpSeen || waited > NoMvpSeconds) && now - _quietSince > SettleSeconds;
    }

    static bool Showing(string name)
    {
        var go = GameObject.Find(name);
        // 只算挂在 UINode 下的激活面板。
        return go != null && go.activeInHierarchy
            && go.transform.parent != null && go.transform.parent.name == "UINode";
    }

    // 守卫对象挂在场景外，免得被换场景连带销毁
    internal static void Install()
    {
        // The name check keeps a second Install from creating another host and running Tick twice
        // per pass.
        if (GameObject.Find("RO3_DungeonAgain") != null)
        {
            return;
        }
        var host = new GameObject("RO3_DungeonAgain");
        UnityEngine.Object.DontDestroyOnLoad(host);
        host.AddComponent<Runner>();
    }

    // 关底结果下发时记下时间；OfferSeconds 内出现的胜利窗才加钮。
    internal static void Offered()
    {
        _offeredAt = Time.realtimeSinceStartup;
    }
    static void Tick()
    {
        if (_pending)
        {
            var waited = Time.realtimeSinceStartup - _pressedAt;
            // A request that has not settled after 60 s is dropped, and the player sees a tip.
            if (waited > WaitSeconds)
            {
                _pending = false;
                VoiceClient.ShowTip("Repetir cancelado: o resultado não fechou.");
            }
            else if (Ended(waited))
            {
                _pending = false;
                Debug.Log("[LansaNix.DungeonAgain] repetir (fim do resultado)");
                NativeIdleShop.Request("dungeon:again");
            }
        }
        var panel = GameObject.Find(Panel);
        if (panel == null || !panel.activeInHierarchy)
        {
            // Resetting lets the same instance be handled again when it reactivates; the offer
            // window then decides whether it gets a button.
            _seen = 0;
            return;
        }
        if (panel.GetInstanceID() == _seen)
        {
            return;
        }
        _seen = panel.GetInstanceID();
        // OfferSeconds 内出现的才算本次的胜利窗；更晚的是旧实例再激活，不加钮
        if (Time.realtimeSinceStartup - _offeredAt > OfferSeconds)
        {
            return;
        }
        // Clearing the offer means one offer yields one button; a later panel without a new
        // Offered call gets none.
        _offeredAt = -1000;
        var close = panel.GetComponentsInChildren<Button>(false).FirstOrDefault(b => b.name == "Closure_Btn");
        if (close == null)
        {
            return;
        }
        var dup = UnityEngine.Object.Instantiate(close.gameObject, close.transform.parent, false);
        dup.name = "RO3_Again_Btn";
        var a = dup.GetComponent<RectTransform>();
        var b = close.GetComponent<RectTransform>();
        // For example, a close button at (300, 0) with width 120 puts the copy at (156, 0).
        if (a != null && b != null)
        {
            // 放在关闭钮左侧，间隔 24
            a.anchoredPosition = b.anchoredPosition - new Vector2(b.rect.width + 24, 0);
        }
        foreach (var label in dup.GetComponentsInChildren<TMP_Text>(true))
        {
            label.text = "Repetir";
        }
        var button = dup.GetComponent<Button>();
        // A fresh event drops the listeners copied with the button. Pressing the copy therefore
        // runs only the handler below, which invokes the close button itself after setting the
        // pending state.
        button.onClick = new Button.ButtonClickedEvent();
        button.onClick.AddListener(() =>
        {
            // Further presses while a request is pending are ignored.
            if (_pending)
            {
                return;
            }
            Debug.Log("[LansaNix.DungeonAgain] repetir pedido");
            _pending = true;
            // Both timestamps start at the press, and MVP tracking is cleared so a panel from an
            // earlier run is not counted.
            _pressedAt = _quietSince = Time.realtimeSinceStartup;
            _mvp = null;
            _mvpSeen = false;
            VoiceClient.ShowTip("O chefe recomeça quando o resultado fechar.");
            // Closes the result window through the original button's own handlers.
            close.onClick.Invoke();
        });
        Debug.Log("[LansaNix.DungeonAgain] botão na janela de vitória");
    }

    // 每 10 帧查一次：面板默认常驻关闭态，只在新实例激活时处理
    sealed class Runner : MonoBehaviour
    {
        int _frames;
        void Update()
        {
            // Tick runs on every tenth frame. An exception is logged with its message only, and
            // the next pass runs as normal.
            if (++_frames % 10 != 0)
            {
                return;
            }
            try
            {
                Tick();
            }
            catch (Exception e)
            {
                Debug.LogWarning("[LansaNix.DungeonAgain] " + e.Message);
            }
        }
    }
}
