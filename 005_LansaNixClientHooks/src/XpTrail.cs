using UnityEngine;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    /// <summary>
    /// "Rastro na barra de XP" (a row of the feel settings): while on, a gain on the HUD's XP bar
    /// leaves a fading trail over the part just gained.
    /// </summary>
    public static class XpTrail
    {
        private const string Bar = "UI_Sys_Main_ExpWidget(Clone)";
        private const float Seconds = 1.2f;
        private static bool _on;
        private static float _last = -1f;
        private static Image _trail;
        private static float _shownAt;

        internal static void Answer(bool on)
        {
            _on = on;
            if (!on && _trail != null) _trail.gameObject.SetActive(false);
        }

        public static void Tick()
        {
            if (!_on) return;
            var widget = GameObject.Find(Bar);
            // The first Filled image under the widget, inactive ones included.
            var fill = widget == null ? null : System.Array.Find(widget.GetComponentsInChildren<Image>(true), i => i.type == Image.Type.Filled);
            // Forgetting the last value means a bar that comes back does not draw a trail from a
            // stale fill.
            if (fill == null) { _last = -1f; return; }
            var now = fill.fillAmount;
            // Only a rise draws a trail. A drop, such as the bar emptying, just records the new
            // fill. Fill amounts are used as anchors: 0.30 to 0.45 covers 30% to 45% of the bar's
            // width.
            if (_last >= 0f && now > _last)
            {
                if (_trail == null)
                {
                    _trail = new GameObject("LansaNix_XpTrail", typeof(RectTransform)).AddComponent<Image>();
                    _trail.raycastTarget = false;
                }
                // Parented again on every gain, because the bar found this time may be a new
                // object.
                _trail.transform.SetParent(fill.transform, false);
                var rect = _trail.rectTransform;
                rect.anchorMin = new Vector2(_last, 0f);
                rect.anchorMax = new Vector2(now, 1f);
                rect.sizeDelta = Vector2.zero;
                rect.anchoredPosition = Vector2.zero;
                _trail.gameObject.SetActive(true);
                _shownAt = Time.realtimeSinceStartup;
            }
            _last = now;
            if (_trail != null && _trail.gameObject.activeSelf)
            {
                var age = Time.realtimeSinceStartup - _shownAt;
                // Alpha falls linearly from 0.8 to 0 over 1.2 s of real time, so it is 0.4 at 0.6
                // s.
                _trail.color = new Color(1f, 0.92f, 0.55f, Mathf.Clamp01(1f - age / Seconds) * 0.8f);
                if (age >= Seconds) _trail.gameObject.SetActive(false);
            }
        }
    }
}
