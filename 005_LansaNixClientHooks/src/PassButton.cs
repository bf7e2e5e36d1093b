/*
 * Called repeatedly to find the season pass widget by name and keep a "Desafios" button in it.
 * Each call first shows or hides the special reward art depending on whether the novice pass is on
 * screen. The first time the widget appears outside the novice pass, it clones the Equities
 * button, moves the copy and strips the copied handlers. It then attaches Click, which calls
 * PassChallenges.Request. On later calls the clone is found by name and only its visibility is
 * switched.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    public static class PassButton
    {
        const string Widget = "UI_Sys_Season_PassWidget(Clone)";
        /// <summary>
        /// This name marks the clone, so later ticks find it instead of creating a second one.
        /// </summary>
        const string CloneName = "LansaNix_PassChallenges_Btn";
        const string IconSprite = "season_icon_daily";

        // Adds a "Desafios" button to the pass widget, cloned from the benefits
        // button; it stays hidden while the novice pass is shown.
        public static void Tick()
        {
            var widget = GameObject.Find(Widget);
            if (widget == null) return;
            var all = widget.GetComponentsInChildren<Transform>(true);
            var novice = NovicePass.Shown(widget);
            NovicePass.ShowSpecialReward(all, !novice);
            var clone = all.FirstOrDefault(t => t.name == CloneName);
            if (clone != null)
            {
                // Only toggled when its state differs, so the clone is visible exactly while the
                // novice pass is not.
                if (clone.gameObject.activeSelf == novice) clone.gameObject.SetActive(!novice);
                return;
            }
            // No clone is created while the novice pass shows; a later tick creates it once the
            // ordinary pass appears.
            if (novice) return;
            var equities = Button(all, "Equities");
            var gift = Button(all, "GiveFriend");
            if (equities == null || gift == null) return;

            var go = UnityEngine.Object.Instantiate(equities.gameObject, equities.parent, false);
            go.name = CloneName;
            // Steps one button spacing past Equities on the side away from GiveFriend. For
            // example, Equities at (100,0) and GiveFriend at (40,0) give (160,0).
            go.transform.position = equities.position + (equities.position - gift.position);
            go.SetActive(true);
            foreach (var button in go.GetComponentsInChildren<Button>(true))
                button.onClick.RemoveAllListeners();
            // The clone keeps the original's click handlers and text localizer;
            // strip all of them so only the new click handler remains.
            foreach (var behaviour in go.GetComponentsInChildren<MonoBehaviour>(true))
                if ((behaviour is IPointerClickHandler && behaviour is not UnityEngine.UI.Button && behaviour is not Graphic)
                    || behaviour.GetType().Name == "LangTransUtils_TMP")
                    behaviour.enabled = false;
            // Click is now the only component on the clone that handles pointer clicks.
            go.AddComponent<Click>();

            var label = go.GetComponentsInChildren<TMPro.TMP_Text>(true).FirstOrDefault(t => t.name == "Equities_TTxt");
            var reference = gift.GetComponentsInChildren<TMPro.TMP_Text>(true).FirstOrDefault();
            if (label != null)
            {
                label.text = "Desafios";
                // Auto-sizing is turned off so the new text matches the font size of the
                // GiveFriend label.
                if (reference != null) { label.enableAutoSizing = false; label.fontSize = reference.fontSize; }
            }
            var icon = go.GetComponentsInChildren<Image>(true).FirstOrDefault(i => i.name == "Pic_Icon");
            var sprite = Diagnostics.FindSprite(IconSprite);
            if (icon != null && sprite != null)
            {
                icon.sprite = sprite;
                icon.preserveAspect = true;
            }
            Debug.Log("[LansaNix.PassButton] added" + (sprite == null ? " (no season_icon_daily loaded, kept the benefits icon)" : ""));
        }

        /// <summary>
        /// For example, "Equities" matches an active "Equities_Btn" that has a RectTransform;
        /// inactive or non-UI matches are ignored.
        /// </summary>
        static Transform Button(Transform[] all, string key)
            => all.FirstOrDefault(t => t.name == key + "_Btn" && t.gameObject.activeInHierarchy
                && t.GetComponent<RectTransform>() != null);

        // Opens the challenges on click.
        sealed class Click : MonoBehaviour, IPointerClickHandler
        {
            public void OnPointerClick(PointerEventData eventData) => PassChallenges.Request();
        }
    }
}
