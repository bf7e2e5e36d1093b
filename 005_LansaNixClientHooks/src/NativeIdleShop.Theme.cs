/*
 * Builds simple uGUI elements for the idle shop: panels anchored at their parent's centre, images,
 * TextMeshPro labels and buttons. Sprites come from the game first, or else from PNG files on disk
 * whose slice borders are read from skin.json. Sprites, de-styled font materials, the skin and the
 * template label are each looked up once and then held in static fields, so later calls reuse
 * them. Label and RefreshText both pass font materials through Readable, which strips outline,
 * underlay and glow. Unbind turns a cloned hierarchy into passive visuals. The same file also
 * declares delegate signatures for NativeIdleShop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Obf_R;
using UnityEngine.Events;

namespace LansaNix.ClientHooks
{
    public static partial class NativeIdleShop
    {
        public delegate object ShowInList(object self, object npc);
        public delegate void StoreItemsMethod(Obf_ff self, Obf_ff config);
        public delegate void StoreOpenMethod(Obf_ff self, object initData, object jumpParam);
        public delegate void TipSetData(Obf_ff self, object data);
        public delegate object FunctionCheck(object id, object showTip, object extra);
        public delegate void RewardPanelOpened(object ctrl);
        public delegate void PromptConfirm(object ctrl, object value);
        public delegate void PromptCancel(object ctrl);
        public delegate void CardDrop(object item, object count);
        public delegate void ForgeSelectMethod(Obf_ff self, object page);
        public delegate object PageGet(object page);
    }

    // Simple UI pieces for the idle shop: frames, labels and buttons built from the
    // game's own sprites and fonts, or from loose images next to the build.
    internal static class NativeIdleTheme
    {
        /// <summary>
        /// Keyed by sprite name. Only successful lookups are stored, so a name that finds nothing
        /// is searched again on every call.
        /// </summary>
        private static readonly Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();
        /// <summary>
        /// Maps each source material to its stripped copy, and each copy to itself. Passing an
        /// already stripped material therefore returns the same instance, so RefreshText finds
        /// nothing changed on a second pass.
        /// </summary>
        private static readonly Dictionary<Material, Material> ReadableMaterials = new Dictionary<Material, Material>();
        internal static readonly Color Ink = new Color(0.18f, 0.14f, 0.08f);
        internal static readonly Color Gold = new Color(0.949f, 0.898f, 0.761f);

        /// <summary>
        /// Shape expected by JsonUtility for skin.json: a "sprites" array of entries, each with a
        /// name and a border given as x, y, z, w. Sprite.Create reads these as left, bottom, right
        /// and top pixel widths.
        /// </summary>
        [Serializable] private sealed class Skin { public Entry[] sprites = Array.Empty<Entry>(); }
        [Serializable] private sealed class Entry { public string name = ""; public Vector4 border = Vector4.zero; }

        internal static Sprite Sprite(string name)
        {
            if (Sprites.TryGetValue(name, out var cached)) return cached;

            // A sprite already loaded by the game wins; a file on disk is only used when this
            // lookup returns null.
            var sprite = Diagnostics.FindSprite(name);
            if (sprite == null)
            {
                // Loose images are read from lansanix/idle-ui beside the data folder, as
                // "<name>.png".
                var root = Path.Combine(Path.GetDirectoryName(Application.dataPath)!, "lansanix", "idle-ui");
                var path = Path.Combine(root, name + ".png");
                if (!File.Exists(path)) return null;
                // skin.json is read at most once. If it is missing or malformed the exception is
                // swallowed and an empty Skin is kept, so every loose sprite gets a zero border
                // and is never re-read.
                if (_skin == null)
                {
                    try { _skin = JsonUtility.FromJson<Skin>(File.ReadAllText(Path.Combine(root, "skin.json"))); }
                    catch (Exception) { }
                    _skin ??= new Skin();
                }
                // The 2x2 size is only a placeholder; LoadImage resizes the texture to the PNG's
                // dimensions. On a failed decode the texture is destroyed and nothing is cached.
                var texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                if (!ImageConversion.LoadImage(texture, File.ReadAllBytes(path)))
                {
                    UnityEngine.Object.Destroy(texture);
                    return null;
                }
                texture.name = name;
                texture.filterMode = FilterMode.Bilinear;
                var border = Vector4.zero;
                // The first entry with a matching name wins, and a name with no entry keeps a zero
                // border.
                foreach (var e in _skin.sprites) if (e.name == name) { border = e.border; break; }
                // Uses a centre pivot and 100 pixels per unit, so a 64x64 PNG spans 0.64 units.
                // The border is what later lets Image choose sliced drawing.
                sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f), 100f, 0, SpriteMeshType.FullRect, border);
                sprite.name = name;
            }
            Sprites[name] = sprite;
            return sprite;
        }

        // Swap the font materials of the active texts below a root for readable copies.
        internal static void RefreshText(Transform content)
        {
            foreach (var text in content.GetComponentsInChildren<TMP_Text>())
            {
                if (!text.isActiveAndEnabled || text.font == null) continue;
                text.ForceMeshUpdate();
                var materials = text.fontSharedMaterials;
                var changed = false;
                for (var m = 0; m < materials.Length; m++)
                {
                    var safe = Readable(materials[m]);
                    // Compares by reference: a different instance means a new copy was made for
                    // this slot.
                    if (safe != materials[m])
                    {
                        materials[m] = safe;
                        changed = true;
                    }
                }
                // The array is written back only when at least one slot changed, which avoids
                // reassigning materials that are already readable.
                if (changed) text.fontSharedMaterials = materials;
            }
        }

        // Body text must not inherit style contracts from a visibly styled label.
        private static Material Readable(Material source)
        {
            if (source == null) return null;
            if (ReadableMaterials.TryGetValue(source, out var material)) return material;

            // Works on a copy so the shared source material, and every other label using it, keeps
            // its look.
            material = new Material(source) { name = source.name + " RO3 Idle Body" };
            foreach (var property in new[] { "_OutlineWidth", "_OutlineSoftness", "_FaceDilate",
                                             "_UnderlayDilate", "_UnderlaySoftness" })
                if (material.HasProperty(property)) material.SetFloat(property, 0f);
            foreach (var property in new[] { "_OutlineColor", "_UnderlayColor", "_GlowColor" })
                if (material.HasProperty(property)) material.SetColor(property, Color.clear);
            // A white face leaves the label's own vertex colour as the only tint.
            if (material.HasProperty("_FaceColor")) material.SetColor("_FaceColor", Color.white);
            material.DisableKeyword("OUTLINE_ON");
            material.DisableKeyword("UNDERLAY_ON");
            material.DisableKeyword("GLOW_ON");
            ReadableMaterials[source] = material;
            ReadableMaterials[material] = material;
            return material;
        }

        /// <summary>
        /// Both anchors sit at the parent's centre, so position is an offset from that centre and
        /// sizeDelta equals the final size in pixels.
        /// </summary>
        internal static RectTransform Rect(Transform parent, string name, Vector2 position, Vector2 size)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var rt = (RectTransform)go.transform;
            rt.SetParent(parent, false);
            var center = new Vector2(0.5f, 0.5f);
            rt.anchorMin = center;
            rt.anchorMax = center;
            rt.anchoredPosition = position;
            rt.sizeDelta = size;
            return rt;
        }

        internal static Image Image(Transform parent, string name, Vector2 position,
            Vector2 size, string sprite, Color color)
        {
            var image = Rect(parent, name, position, size).gameObject.AddComponent<Image>();
            image.sprite = Sprite(sprite);
            image.color = color;
            // Sliced drawing is chosen only for a sprite with a non-zero border, for example 12 on
            // each side. A missing sprite leaves a plain coloured rectangle drawn Simple.
            image.type = image.sprite != null && image.sprite.border != Vector4.zero
                ? UnityEngine.UI.Image.Type.Sliced : UnityEngine.UI.Image.Type.Simple;
            // Images do not receive clicks by default; Button turns this back on for its own
            // background.
            image.raycastTarget = false;
            return image;
        }

        internal static TMP_Text Label(Transform parent, string text, Vector2 position,
            Vector2 size, float fontSize, Color color)
        {
            var t = Rect(parent, "Texto", position, size).gameObject.AddComponent<TextMeshProUGUI>();
            // Borrow the game's real fonts and material from an existing label.
            if (_textStyle == null)
            {
                foreach (var template in Resources.FindObjectsOfTypeAll<TMP_Text>())
                    if (template.font != null && template.gameObject.activeInHierarchy && template.name == "Title_TTxt")
                    { _textStyle = template; break; }
            }
            // Fallback when there is no active "Title_TTxt": any text that has a font, other than
            // the label just created.
            if (_textStyle == null)
            {
                foreach (var template in Resources.FindObjectsOfTypeAll<TMP_Text>())
                    if (template.font != null && template != t) { _textStyle = template; break; }
            }
            if (_textStyle != null)
            {
                t.font = _textStyle.font;
                // The template's material goes through Readable, so new labels never show the
                // template's outline or glow.
                t.fontSharedMaterial = Readable(_textStyle.fontSharedMaterial);
            }
            t.text = text;
            t.fontSize = fontSize;
            t.color = color;
            t.alignment = TextAlignmentOptions.Center;
            t.fontStyle = FontStyles.Normal;
            t.fontWeight = FontWeight.Regular;
            t.enableWordWrapping = true;
            t.raycastTarget = false;
            return t;
        }
        private static TMP_Text _textStyle;

        internal static Button Button(Transform parent, string name, Vector2 position,
            Vector2 size, string text, Action click, bool primary = false)
        {
            var image = Image(parent, name, position, size,
                primary ? "common_btn_yellow_02l_n" : "common_btn_white_m06", Color.white);
            // Image turns raycasting off, and the button needs it back on to be clickable.
            image.raycastTarget = true;
            var button = image.gameObject.AddComponent<Button>();
            button.targetGraphic = image;
            // The delegate is wrapped in a lambda, so a null click only fails when the button is
            // pressed.
            button.onClick.AddListener(() => click());
            var colors = button.colors;
            // The tint is slightly above 1 so that hovering brightens the sprite a little.
            colors.highlightedColor = new Color(1.08f, 1.08f, 1.08f);
            colors.pressedColor = new Color(0.85f, 0.81f, 0.7f);
            button.colors = colors;
            // The label is inset 18 by 8 pixels, so a 200x60 button holds a 182x52 label at size
            // 24 in Ink.
            Label(image.transform, text, Vector2.zero, size - new Vector2(18, 8), 24, Ink);
            return button;
        }
        private static Skin _skin;

        internal static void Unbind(GameObject clone)
        {
            // Only the clone's logic is disabled: buttons lose their callbacks and
            // scripts and animators stop, while graphics and layout stay as they are.
            foreach (var button in clone.GetComponentsInChildren<Button>(true))
                button.onClick = new Button.ButtonClickedEvent();
            // Buttons stay enabled but have already lost their listeners. Graphics and layout
            // components keep drawing and sizing, while every other MonoBehaviour, including other
            // Selectables, is switched off.
            foreach (var behaviour in clone.GetComponentsInChildren<MonoBehaviour>(true))
                if (behaviour is not Graphic && behaviour is not UnityEngine.UI.Button
                    && behaviour is not LayoutGroup && behaviour is not LayoutElement
                    && behaviour is not ContentSizeFitter)
                    behaviour.enabled = false;
            foreach (var animator in clone.GetComponentsInChildren<Animator>(true))
                animator.enabled = false;
            // A copy spawned while the card was folding (fade-in) can come out hidden
            // with its CanvasGroup still fading, so the card itself must be fully
            // visible and accept input.
            foreach (var group in clone.GetComponentsInChildren<CanvasGroup>(true))
            {
                // Applied to every group, so an alpha caught mid-fade is forced to fully visible.
                group.alpha = 1;
                group.interactable = true;
                group.blocksRaycasts = true;
            }
        }

    }
}
