/*
 * Every call runs Diagnostics.AutoDump and TextFit.Tick; every tenth call then finds the mode
 * selection, stall and ScalePanel windows by their clone names, applies each fix once per instance
 * id and runs the other modules' Tick methods. Done holds the ids already handled, shared by all
 * three fixes, and is emptied once it passes 64 entries, after which any window still open is
 * handled again. The whole tenth-call pass sits in one try, so an exception is logged and skips
 * the rest of that pass, including the later Ticks.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    /// <summary>
    /// Non-Lua corrections to the client's own interface, polled every tenth tick:
    ///   - the mode selection offers a Mobile column the emulator never had; hide it
    ///     and centre the remaining columns.
    ///   - the stall window's name box is widened to 24 characters.
    ///   - the avatar ScalePanel's info text still carries its editor placeholder
    ///     ("Texto de descri...").
    /// Every tweak is applied once per live object and guarded against re-firing.
    /// </summary>
    public static class UiTweaks
    {
        // Both variants of each window are looked up by name.
        private static readonly System.Collections.Generic.HashSet<int> Done = new System.Collections.Generic.HashSet<int>();
        private static readonly string[] ModeWidgets =
        {
            "UI_Sys_SetModeWidget_PC(Clone)",
            "UI_Sys_SetModeWidget(Clone)",
        };
        /// <summary>
        /// Path below the widget root to the container searched for the Mobile column.
        /// </summary>
        private const string ModeList =
            "Root/Content_RTransform/Pop_Center/Root/Pan_Content/Pan_BgMask/Content_RTransform";
        private const string MobileColumn = "PCMobile_RTransform";
        private static readonly string[] ScalePanels =
        {
            "UI_Sys_Main_Custom_ScalePanel(Clone)",
            "UI_Sys_Main_Custom_ScalePanel_PC(Clone)",
        };
        private static readonly string[] StallWindows =
        {
            "UI_Sys_StallWindow(Clone)",
            "UI_Sys_StallWindow_PC(Clone)",
        };
        private const int StallNameLimit = 24;
        /// <summary>
        /// Counts Tick calls; only every tenth goes past the early return.
        /// </summary>
        private static int _frame;

        public static void Tick()
        {
            Diagnostics.AutoDump();
            TextFit.Tick();
            if (++_frame % 10 != 0) return;
            try
            {
                foreach (var name in ModeWidgets)
                {
                    var widget = GameObject.Find(name);
                    // Done.Add is false for an id already present, so each instance is changed
                    // once.
                    if (widget != null && Done.Add(widget.GetInstanceID())) HideMobileMode(widget.transform);
                }
                foreach (var name in StallWindows)
                {
                    // The name box's limit is raised so a longer stall name fits.
                    var window = GameObject.Find(name);
                    if (window != null && Done.Add(window.GetInstanceID())) WidenStallName(window.transform);
                }
                foreach (var name in ScalePanels)
                {
                    var panel = GameObject.Find(name);
                    // Marked done only when a label changed, so a panel whose placeholder text
                    // isn't there yet is checked again on later passes.
                    if (panel != null && !Done.Contains(panel.GetInstanceID()) && DescribeScale(panel.transform))
                        Done.Add(panel.GetInstanceID());
                }
                // Clearing forgets every id, so windows still open are treated as new on the next
                // pass.
                if (Done.Count > 64) Done.Clear();
                // These run only on every tenth call and share the try above.
                QuitButton.Tick();
                LoginSignUp.Tick();
                LuaPatches.Tick();
                PreviewZoom.Tick();
                JobChangeCutscene.Tick();
                VersionLabel.Tick();
                PassChallenges.Tick();
                PassButton.Tick();
                TitleStats.Tick();
                BuildButton.Tick();
                FeedbackButton.Tick();
                DeviceReport.Tick();
                InviteButton.Tick();
                HitRecordLine.Tick();
                XpTrail.Tick();
                FeelSettings.Tick();
                EventLottery.Tick();
                EmptyMarquee.Tick();
                EmptyMarquee.PropsTick();
            }
            catch (System.Exception ex) { Debug.LogError($"[LansaNix.UiTweaks] {ex}"); }
        }

        /// <summary>Replaces the ScalePanel's leftover placeholder text with a real
        /// description. Returns whether any label was changed.</summary>
        private static bool DescribeScale(Transform panel)
        {
            var done = false;
            // The true argument includes inactive children, so hidden labels are changed too.
            foreach (var label in panel.GetComponentsInChildren<TMP_Text>(true))
            {
                if (label.text != null && label.text.StartsWith("Texto de descri", System.StringComparison.OrdinalIgnoreCase))
                {
                    label.text = "Ajuste o tamanho e a transparência deste quadro na tela.";
                    done = true;
                }
            }
            return done;
        }

        private static void WidenStallName(Transform window)
        {
            foreach (var input in window.GetComponentsInChildren<TMP_InputField>(true))
            {
                // Every input field in the window is checked; a limit of 0, which TMP_InputField
                // treats as no limit, and limits already at 24 or more are left alone.
                if (input.characterLimit > 0 && input.characterLimit < StallNameLimit)
                {
                    Debug.Log($"[LansaNix.UiTweaks] stall input {input.name}: limit {input.characterLimit} -> {StallNameLimit}");
                    input.characterLimit = StallNameLimit;
                }
            }
        }

        /// <summary>Hides the Mobile column, centres the remaining columns and moves the
        /// close and return buttons along with the edges of the row.</summary>
        private static void HideMobileMode(Transform widget)
        {
            // The id is already in Done, so a widget without this path or column is not retried.
            var list = widget.Find(ModeList);
            if (list == null) return;
            Transform mobile = null;
            // Searches all descendants, inactive ones included, and takes the first match by name.
            foreach (var child in list.GetComponentsInChildren<Transform>(true))
            {
                if (child.name == MobileColumn) { mobile = child; break; }
            }
            if (mobile == null) return;
            var row = mobile.parent;
            var columns = new List<RectTransform>();
            // Columns are the Mobile column's active siblings that are RectTransforms.
            for (var i = 0; i < row.childCount; i++)
            {
                var column = row.GetChild(i) as RectTransform;
                if (column != null && column != mobile && column.gameObject.activeSelf) columns.Add(column);
            }
            // Old edges take in the Mobile column as well, so they span the row as it looked
            // before hiding.
            float oldLeft = float.MaxValue, oldRight = float.MinValue;
            foreach (var column in columns) Edges(column, ref oldLeft, ref oldRight);
            Edges(mobile as RectTransform, ref oldLeft, ref oldRight);
            mobile.gameObject.SetActive(false);
            var group = row.GetComponent<HorizontalOrVerticalLayoutGroup>();
            if (group != null)
            {
                // With a layout group the group does the centring; the immediate rebuild places
                // the columns now so the edges measured below are the new ones.
                group.childAlignment = TextAnchor.MiddleCenter;
                var rowRect = row as RectTransform;
                if (rowRect != null) LayoutRebuilder.ForceRebuildLayoutImmediate(rowRect);
            }
            else if (columns.Count > 0)
            {
                var rowRect = row as RectTransform;
                if (!ReferenceEquals(rowRect, null))
                {
                    // Without a group the columns are moved by hand so their joint span in the
                    // row's local space is centred on the row's rect. Example: columns spanning
                    // -300 to 100 in a row centred at 0 have midpoint -100, so each moves +100.
                    float min = float.MaxValue, max = float.MinValue;
                    foreach (var column in columns)
                    {
                        var x = column.localPosition.x;
                        min = System.Math.Min(min, x + column.rect.xMin);
                        max = System.Math.Max(max, x + column.rect.xMax);
                    }
                    var shift = rowRect.rect.center.x - (min + max) / 2f;
                    foreach (var column in columns) column.localPosition += new Vector3(shift, 0f, 0f);
                }
            }
            float newLeft = float.MaxValue, newRight = float.MinValue;
            foreach (var column in columns) Edges(column, ref newLeft, ref newRight);
            var content = widget.Find("Root/Content_RTransform/Pop_Center/Root/Pan_Content");
            if (content != null && columns.Count > 0)
            {
                var close = content.Find("Close_Btn");
                // The close button follows the right edge and the return button the left, by the
                // change in world x. Example: a right edge moving from 500 to 350 shifts the close
                // button by -150.
                if (close != null) close.position += new Vector3(newRight - oldRight, 0f, 0f);
                var back = content.Find("Return_Btn");
                if (back != null) back.position += new Vector3(newLeft - oldLeft, 0f, 0f);
            }
            Debug.Log($"[LansaNix.UiTweaks] mode selection: Mobile removed, {columns.Count} column(s) centred"
                + (group != null ? " (layout group)" : ""));
        }

        /// <summary>
        /// Shared buffer reused by every Edges call.
        /// </summary>
        private static readonly Vector3[] Corners = new Vector3[4];

        /// <summary>
        /// Widens left and right to the rect's world x extent; a null rect, such as a Mobile column
        /// that isn't a RectTransform, leaves them unchanged.
        /// </summary>
        private static void Edges(RectTransform rect, ref float left, ref float right)
        {
            if (rect == null) return;
            rect.GetWorldCorners(Corners);
            left = System.Math.Min(left, Corners[0].x);
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0
            // gives the left x and index 2 the right x.
            right = System.Math.Max(right, Corners[2].x);
        }
    }
}
