using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LansaNix.ClientHooks {
  // A checkbox in the automatic potion window: while it is ticked the server
  // keeps a reserve of potions bought for the player.
  internal static class AutoBuyRow {
    private const string Row = "RO3_AutoBuyRow";
    private const string Window = "UI_Sys_AutoDrink_SettingWindow(Clone)";
    private const float Height = 112f;
    private static readonly Color Ink = new Color(0.35f, 0.31f, 0.24f, 1f);
    private static bool _available;
    private static bool _on;
    private static int _step;
    private static int _steps;
    private static string _text = "";
    // where the native pieces sat, so the window can be put back as the game made it
    private static readonly Dictionary<RectTransform, (Vector2 pos, Vector2 size)> _homes = new Dictionary<RectTransform, (Vector2, Vector2)>();
    private static Transform _asked;

    // the server's verdict, shown under the checkbox
    internal static void Apply(bool available, bool on, int step, int steps, string text) {
      _available = available;
      _on = on;
      _step = step;
      _steps = steps;
      _text = text ?? "";
      var window = GameObject.Find(Window);
      if (window != null) Dress(window.transform);
    }

    // Watches for the window while the game has it open and asks the server once per opening.
    internal static void Start() {
      // A second call finds the existing watcher and returns, so only one watcher polls no matter
      // how often this runs.
      if (Object.FindObjectOfType<Watcher>() != null) return;
      var go = new GameObject("RO3_AutoBuyWatcher");
      Object.DontDestroyOnLoad(go);
      go.AddComponent<Watcher>();
    }

    private sealed class Watcher : MonoBehaviour {
      private float _next;
      private void Update() {
        if (Time.realtimeSinceStartup < _next) return;
        _next = Time.realtimeSinceStartup + 0.5f;
        var window = GameObject.Find(Window);
        if (window == null || !window.activeInHierarchy) {
          _asked = null;
          return;
        }
        // The same window instance counts as one opening; a closed or destroyed window cleared
        // this, so reopening asks again.
        if (_asked == window.transform) return;
        _asked = window.transform;
        NativeIdleShop.Request("restock:ask");
      }
    }

    private static Transform Find(Transform root, string name) {
      return root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);
    }

    private static void Dress(Transform window) {
      var panel = Find(window, "Pan_AutoMainTips") as RectTransform;
      var tips = panel == null ? null : Find(panel, "Img_Tips") as RectTransform;
      if (panel == null || tips == null) return;
      // Destroyed transforms compare equal to null in Unity, so entries for windows that no longer
      // exist are dropped before reuse.
      foreach (var dead in _homes.Keys.Where(k => k == null).ToList()) _homes.Remove(dead);
      // an unavailable shop puts the window back the way the game made it
      var row = Find(panel, Row);
      if (!_available) {
        if (row != null) row.gameObject.SetActive(false);
        // Only pieces moved earlier have a saved home; a window never grown is left untouched.
        Home(tips);
        Home(panel);
        return;
      }
      // the tips block and the panel grow to make room for the row
      Grow(tips, new Vector2(0, -64), new Vector2(0, 128));
      Grow(panel, new Vector2(0, 56), Vector2.zero);
      if (row == null) row = Build(panel);
      row.gameObject.SetActive(true);
      // Build names these children, so the lookups are expected to succeed on a row made here.
      Find(row, "Checkmark").gameObject.SetActive(_on);
      Find(row, "Reserva").GetComponent<TMP_Text>().text = _text;
      // Minus is dimmed at step 0 and plus at the last step, steps - 1, matching the guards in
      // their click handlers.
      Find(row, "Menos").GetComponent<Image>().color = _step > 0 ? Color.white : new Color(1, 1, 1, 0.4f);
      Find(row, "Mais").GetComponent<Image>().color = _step < _steps - 1 ? Color.white : new Color(1, 1, 1, 0.4f);
    }

    // The checkbox switches the service; the minus and plus buttons change the reserve step.
    private static Transform Build(RectTransform panel) {
      var row = new GameObject(Row, typeof(RectTransform)).transform as RectTransform;
      row.SetParent(panel, false);
      row.anchoredPosition = new Vector2(1f, -244f);
      row.sizeDelta = new Vector2(407f, 104f);
      NativeIdleTheme.Image(row, "Moldura", Vector2.zero, new Vector2(407f, 104f),
        "autodrinksetting_img_frame_02", Color.white);
      var box = NativeIdleTheme.Image(row, "Caixa", new Vector2(-168, 22), new Vector2(44, 44),
        "common_tog_06sn_01", Color.white);
      box.raycastTarget = true;
      // Sends the opposite of the last known state; the tick itself only changes when the server's
      // answer reaches Apply.
      box.gameObject.AddComponent<Button>().onClick.AddListener(() => NativeIdleShop.Request("restock:on:" + (_on ? "0" : "1")));
      NativeIdleTheme.Image(box.transform, "Checkmark", Vector2.zero, new Vector2(44, 44), "common_tog_06sn_01s", Color.white);
      NativeIdleTheme.Label(row, "Compra automática de poção", new Vector2(36f, 22f),
        new Vector2(320f, 40f), 18f, Ink).alignment = TextAlignmentOptions.Left;
      var minus = NativeIdleTheme.Image(row, "Menos", new Vector2(-150, -26), new Vector2(56, 56),
        "common_icon_reducebtn", Color.white);
      minus.raycastTarget = true;
      minus.gameObject.AddComponent<Button>().onClick.AddListener(() => {
        // The step is not changed locally; the row updates once the server replies through Apply.
        if (_step > 0) NativeIdleShop.Request("restock:reserve:" + (_step - 1));
      });
      var plus = NativeIdleTheme.Image(row, "Mais", new Vector2(150, -26), new Vector2(56, 56),
        "common_icon_addbtn", Color.white);
      plus.raycastTarget = true;
      plus.gameObject.AddComponent<Button>().onClick.AddListener(() => {
        if (_step < _steps - 1) NativeIdleShop.Request("restock:reserve:" + (_step + 1));
      });
      var reserve = NativeIdleTheme.Label(row, "", new Vector2(0f, -26f), new Vector2(230f, 40f), 18f, Ink);
      reserve.name = "Reserva";
      reserve.alignment = TextAlignmentOptions.Center;
      Debug.Log("[LansaNix.AutoBuy] box added to the potion window");
      return row;
    }

    // moves and resizes a panel relative to the game's own numbers, remembered on first use
    private static void Grow(RectTransform rect, Vector2 move, Vector2 grow) {
      // The first call stores the untouched position and size; a later call with the same rect
      // reuses them, never its current values.
      if (!_homes.TryGetValue(rect, out var home)) _homes[rect] = home = (rect.anchoredPosition, rect.sizeDelta);
      rect.anchoredPosition = home.pos + move;
      rect.sizeDelta = home.size + grow;
    }

    /// <summary>
    /// Puts back the game's own position and size saved by Grow.
    /// </summary>
    private static void Home(RectTransform rect) {
      if (_homes.TryGetValue(rect, out var home)) {
        rect.anchoredPosition = home.pos;
        rect.sizeDelta = home.size;
      }
    }
  }
}
