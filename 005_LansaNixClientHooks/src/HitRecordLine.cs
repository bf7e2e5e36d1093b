/*
 * Adds a text line under the server name in the role window and fills it with the server's hit
 * record. Each time the window opens, Tick makes sure the line exists and then sends
 * "hitrecord:ask" once, using _open to remember that this opening has asked. Answer shows or hides
 * the line and sets its text. Test clears _open, so the next Tick asks again.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    // The game shows no hit record, so the server's answer lands on a line under the server name.
    public static class HitRecordLine
    {
        private const string Window    = "UI_Sys_RoleWindow(Clone)";
        private const string CloneName = "LansaNix_HitRecord_Txt";

        private static bool _open;
        private static TMP_Text _line;

        // The second line sits one line step below the native name.
        private const float LineStep = 56f;

        internal static void Tick()
        {
            var window = GameObject.Find(Window);
            // A missing or hidden window resets _open, so the next opening asks again.
            if (window == null || !window.activeInHierarchy) { _open = false; return; }
            // Retried on each Tick until the name text exists; a destroyed line compares equal to
            // null and is found or made again.
            if (_line == null) _line = Make(window.transform);
            // No request goes out until the line exists, so the reply always has a place to land.
            if (_open || _line == null) return;
            _open = true;
            NativeIdleShop.Request("hitrecord:ask");
        }

        private static TMP_Text Make(Transform window)
        {
            var texts = window.GetComponentsInChildren<TMP_Text>(true);
            // A copy left from an earlier opening is reused instead of duplicated.
            var existing = texts.FirstOrDefault(t => t.name == CloneName);
            if (existing != null) return existing;

            var name = texts.FirstOrDefault(t => t.name == "ServerMame_TTxt");
            if (name == null) return null;

            // Cloned next to the name so it shares the same parent and anchors.
            var clone = UnityEngine.Object.Instantiate(name.gameObject, name.transform.parent, false);
            clone.name = CloneName;
            // Left behind, the copy's translator would turn the text back.
            foreach (var translator in clone.GetComponents<MonoBehaviour>())
                if (translator.GetType().Name == "LangTransUtils_TMP")
                    translator.enabled = false;
            var rect = (RectTransform)clone.transform;
            rect.anchoredPosition = ((RectTransform)name.transform).anchoredPosition + new Vector2(0f, -LineStep);

            var label = clone.GetComponent<TMP_Text>();
            label.enableAutoSizing = false;
            label.fontSize = name.fontSize * 0.9f;
            label.color = new Color(0.78f, 0.55f, 0.12f, 1f);
            label.enableWordWrapping = false;
            label.text = "";
            // Hidden until Answer turns it on.
            clone.SetActive(false);
            UnityEngine.Debug.Log($"[LansaNix.HitRecord] line added under {name.name}");
            return label;
        }

        internal static void Answer(bool on, string value)
        {
            // A reply that arrives before the line exists is dropped.
            if (_line == null) return;
            _line.gameObject.SetActive(on);
            if (on) _line.text = "Maior golpe: " + (string.IsNullOrEmpty(value) ? "-" : value);
        }

        internal static void Test() { _open = false; }
    }
}
