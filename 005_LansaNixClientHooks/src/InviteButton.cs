/*
 * Adds an invite button to the friend window and shows the invite link returned for it. Tick is
 * called repeatedly and clones the add-friend tab once per open window, silences the clone's
 * copied handlers and attaches Click. A click passes through a three-second guard in Ask and sends
 * an "invite:ask" request through NativeIdleShop. Answer receives the result and copies the link
 * to the clipboard unless Test started the request. It then shows a dialog whose "Abrir" button
 * opens the link.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace LansaNix.ClientHooks;

// The friend window's Pan_AddFriend tab is cloned into an invite button that
// asks for an invite link. Both tabs are scaled down and set side by side.
public static class InviteButton
{
    private const string Window = "UI_Sys_FriendWindow(Clone)";
    private const string CloneName = "LansaNix_Invite_Btn";

    /// <summary>
    /// Starts at -10, so the first click is at least ten seconds past it and always passes the
    /// guard.
    /// </summary>
    private static float _clickedAt = -10;
    /// <summary>
    /// Set by Test and cleared by the next Answer, so only that one answer skips the clipboard.
    /// </summary>
    private static bool _noCopy;

    internal static void Tick()
    {
        var panel = GameObject.Find(Window);
        if (panel == null) { return; }
        var all = panel.GetComponentsInChildren<Transform>(true);
        // The clone's presence marks the window as done, so the layout change below runs once per
        // window instance.
        if (all.Any(t => t.name == CloneName)) { return; }
        var tab = all.FirstOrDefault(t => t.name == "Pan_AddFriend" && t.GetComponent<RectTransform>() != null);
        if (tab == null || tab.parent == null) { return; }

        var clone = UnityEngine.Object.Instantiate(tab.gameObject, tab.parent);
        clone.name = CloneName;
        var live = (RectTransform)tab;
        // Both tabs shrink to 85%. The live tab moves 108 left and the clone sits 216 right of
        // that, so a tab at x 0 ends at -108 and the clone at 108.
        live.localScale = new Vector3(0.85f, 0.85f, 1);
        live.anchoredPosition = new Vector2(live.anchoredPosition.x - 108, live.anchoredPosition.y);
        var place = (RectTransform)clone.transform;
        place.localScale = new Vector3(0.85f, 0.85f, 1);
        place.anchoredPosition = new Vector2(live.anchoredPosition.x + 216, live.anchoredPosition.y);
        clone.SetActive(true);

        // The clone's own click handlers and translation components are
        // stripped so it only raises our request.
        foreach (var b in clone.GetComponentsInChildren<Button>(true))
        {
            b.onClick.RemoveAllListeners();
        }
        foreach (var mb in clone.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (mb is IPointerClickHandler && !(mb is Button) && !(mb is Graphic) ||
                mb.GetType().Name == "LangTransUtils_TMP")
            {
                mb.enabled = false;
            }
        }
        // Click goes on each distinct object that carried a Button, or on the clone root when it
        // has none.
        var raycast = clone.GetComponentsInChildren<Button>(true).Select(b => b.gameObject).Distinct().ToList();
        if (raycast.Count == 0)
        {
            raycast.Add(clone);
        }
        foreach (var go in raycast)
        {
            go.AddComponent<Click>();
        }
        // The live tab's text is a child of the tab, so it clones too; drop
        // the notification dot the live one lights.
        foreach (var text in clone.GetComponentsInChildren<TMP_Text>(true))
        {
            text.text = "Convidar ao jogo";
        }
        foreach (var red in clone.GetComponentsInChildren<Transform>(true).Where(t => t.name.Contains("RedDot")).ToList())
        {
            red.gameObject.SetActive(false);
        }
        Debug.Log("[LansaNix.Invite] button added");
    }

    private sealed class Click : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            Ask();
        }
    }

    // Clicks within three seconds of the last one are ignored.
    private static void Ask()
    {
        // Real time is used, so the guard still holds while game time is paused or scaled.
        if (Time.realtimeSinceStartup - _clickedAt < 3)
        {
            return;
        }
        _clickedAt = Time.realtimeSinceStartup;
        NativeIdleShop.Request("invite:ask");
    }

    internal static void Test()
    {
        // Resets the guard so the request goes out at once, and marks the answer not to copy.
        _noCopy = true;
        _clickedAt = -10;
        Ask();
    }

    internal static void Answer(bool success, string url, string message)
    {
        // The flag is read and cleared first, so it applies to this answer only, including a
        // failed one.
        var copy = !_noCopy;
        _noCopy = false;
        // On failure or an empty link, only the message is shown, and only if there is one.
        if (!success || string.IsNullOrEmpty(url))
        {
            if (!string.IsNullOrEmpty(message))
            {
                VoiceClient.ShowTip(message);
            }
            return;
        }
        if (copy)
        {
            try
            {
                // GUIUtility is reached by reflection. When the type or property is not found the
                // copy is skipped, and exceptions are only logged.
                Type.GetType("UnityEngine.GUIUtility, UnityEngine.IMGUIModule")?.GetProperty("systemCopyBuffer")?.SetValue(null, url, null);
            }
            catch (Exception e)
            {
                Debug.LogWarning("[LansaNix.Invite] copy: " + e.Message);
            }
        }
        Debug.Log("[LansaNix.Invite] answer: " + url);
        NativeIdleShop.LocalAsk("Convidar ao jogo", (copy ? "Link copiado:" : "Seu link:") + "\n" + url + "\n" + message, "Abrir", "", () =>
        {
            Application.OpenURL(url);
        });
    }
}
