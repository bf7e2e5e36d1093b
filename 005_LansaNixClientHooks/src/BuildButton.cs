using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LansaNix.ClientHooks {
  // A button that exports this character's build to the browser.
  //
  // It is a clone of the role window's PeakLevel_RTransform panel, placed in the
  // window's RTransform_Title, so it carries the game's own sprites and text style.
  public static class BuildButton {
    private const string Window = "UI_Sys_RoleWindow(Clone)";
    private const string CloneName = "LansaNix_Build_Btn";

    // called every frame, so it waits until the window's own pieces exist
    public static void Tick() {
      var window = GameObject.Find(Window);
      if (window == null) return;
      var all = window.GetComponentsInChildren<Transform>(true);
      // already added on a previous pass
      if (all.Any(t => t.name == CloneName)) return;
      // the PVE page's counter: a panel of the same kind
      var source = all.FirstOrDefault(t => t.name == "PeakLevel_RTransform" && t.GetComponent<RectTransform>() != null);
      var title = all.FirstOrDefault(t => t.name == "RTransform_Title" && t.GetComponent<RectTransform>() != null);
      // Both pieces may appear frames after the window itself, so nothing is cloned until both
      // exist.
      if (source == null || title == null) return; // not drawn yet; the next frame tries again

      var button = Object.Instantiate(source.gameObject, title, false);
      button.name = CloneName;
      // a layout element would keep the clone where the layout puts it; it is placed by hand
      var lock_ = button.GetComponent<LayoutElement>();
      if (lock_ != null) Object.Destroy(lock_);
      var rt = (RectTransform)button.transform;
      // Anchored to the title's top-right corner, so -130, -30 is measured from that corner; 0.62
      // shrinks the copied counter to fit.
      rt.anchorMin = rt.anchorMax = new Vector2(1f, 1f);
      rt.pivot = new Vector2(0.5f, 0.5f);
      rt.localScale = new Vector3(0.62f, 0.62f, 1f);
      rt.anchoredPosition = new Vector2(-130f, -30f);
      button.SetActive(true);
      // the clone carries the counter's code: its click handlers and the localization
      // component that would put the original text back are switched off
      foreach (var ev in button.GetComponentsInChildren<Button>(true)) ev.onClick.RemoveAllListeners();
      foreach (var mb in button.GetComponentsInChildren<MonoBehaviour>(true))
        if ((mb is IPointerClickHandler && !(mb is Button) && !(mb is Graphic)) || mb.GetType().Name == "LangTransUtils_TMP")
          mb.enabled = false;
      // the click goes on every object holding a button, the root when there is none
      var targets = button.GetComponentsInChildren<Button>(true)
        .Select(b => b.gameObject).Distinct().ToList();
      // With no button in the clone, the root takes the click so the export can still be reached.
      if (targets.Count == 0) targets.Add(button);
      foreach (var go in targets) go.AddComponent<Click>();
      foreach (var text in button.GetComponentsInChildren<TMP_Text>(true)) {
        text.text = "Simular";
        text.color = new Color(0.95f, 0.9f, 0.76f, 1f);
      }
      // the counter's red dots never show on ours
      foreach (var dot in button.GetComponentsInChildren<Transform>(true).Where(t => t.name == "RedDotNull").ToList())
        dot.gameObject.SetActive(false);
      Debug.Log("[LansaNix.BuildButton] added");
    }

    private sealed class Click : MonoBehaviour, IPointerClickHandler {
      public void OnPointerClick(PointerEventData eventData) { Export(); }
    }

    private static float _clickedAt = -10f;

    private static void Export() {
      // Clicks within 3 seconds of the last accepted one are ignored; starting at -10 lets the
      // first click through.
      if (Time.realtimeSinceStartup - _clickedAt < 3f) return;
      _clickedAt = Time.realtimeSinceStartup;
      // the server answers with the link
      NativeIdleShop.Request("build:export");
    }

    // The server answers with the page address: the link is put on the clipboard
    // and offered to be opened.
    internal static void Exported(string url, string message) {
      if (string.IsNullOrEmpty(url)) return;
      try {
        // Looked up by reflection so a missing module or property gives null and skips the copy
        // instead of failing.
        var gui = System.Type.GetType("UnityEngine.GUIUtility, UnityEngine.IMGUIModule");
        gui?.GetProperty("systemCopyBuffer")?.SetValue(null, url, null);
      } catch (System.Exception e) {
        Debug.LogWarning("[LansaNix.BuildButton] copy: " + e.Message);
      }
      // The dialog is shown even when copying failed, so the link can still be opened from it.
      NativeIdleShop.LocalAsk("Simulador de Build", (string.IsNullOrEmpty(message) ? "Link copiado." : message) + "\n" + url,
        "Abrir", "", () => Application.OpenURL(url));
    }
  }
}
