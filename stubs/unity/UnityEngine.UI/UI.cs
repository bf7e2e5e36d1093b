// Stand-in for Unity's UnityEngine.UI: graphics, images, buttons, layout components. Layout is
// plain: a layout group stacks its active children when rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public static Material defaultGraphicMaterial { get; } = new Material(Shader.Find("UI/Default"));

        protected Material m_Material;
        Color _color = Color.white;
        public virtual Color color { get => _color; set => _color = value; }
        public bool raycastTarget { get; set; } = true;
        public virtual Texture mainTexture => null;
        public virtual Material material { get => m_Material ?? defaultGraphicMaterial; set => m_Material = value; }
        public Material materialForRendering => material;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
        public int depth => transform.GetSiblingIndex();

        // Registers the graphic for raycasts while it is enabled.
        protected override void OnEnable()
        {
            GraphicRegistry.Graphics.Add(this);
            SetAllDirty();
        }

        protected override void OnDisable() => GraphicRegistry.Graphics.Remove(this);

        public virtual void SetAllDirty() { SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetLayoutDirty() { }
        public virtual void SetNativeSize() { }
        /// <summary>
        /// Sets the color at once and ignores the duration, unlike Unity, which tweens the canvas
        /// renderer's color and leaves color unchanged.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color = new Color(color.r, color.g, color.b, alpha);
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) => color = target;
    }

    static class GraphicRegistry
    {
        internal static readonly List<Graphic> Graphics = new List<Graphic>();
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        Sprite m_Sprite;
        public Sprite sprite
        {
            get => m_Sprite;
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }
        /// <summary>
        /// Shares one field with sprite in this stub; in Unity the override is separate, and
        /// setting it leaves sprite untouched.
        /// </summary>
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        public override Material material
        {
            get => m_Material ?? defaultGraphicMaterial;
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }
        public override Texture mainTexture => sprite == null ? null : sprite.texture;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public float fillAmount { get; set; } = 1;
        public bool preserveAspect { get; set; }
        public bool fillCenter { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool fillClockwise { get; set; } = true;
        public float pixelsPerUnitMultiplier { get; set; } = 1;
        public float alphaHitTestMinimumThreshold { get; set; }
        public override void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        Texture m_Texture;
        public Texture texture
        {
            get => m_Texture;
            set
            {
                if (m_Texture == value) return;
                m_Texture = value;
                SetAllDirty();
            }
        }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
        public override Texture mainTexture => m_Texture;
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Transition transition { get; set; } = Transition.ColorTint;
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// Any button clicks here, while Unity's Button ignores all but the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool _on;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }
        /// <summary>
        /// The group is only stored: turning one toggle on never turns the others in its group off,
        /// as Unity does.
        /// </summary>
        public ToggleGroup group { get; set; }
        public bool isOn
        {
            get => _on;
            set { if (_on == value) return; _on = value; onValueChanged.Invoke(value); }
        }
        public void SetIsOnWithoutNotify(bool value) => _on = value;
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) isOn = !isOn; }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            selectedColor = new Color(0.96f, 0.96f, 0.96f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1, fadeDuration = 0.1f,
        };
    }

    public class Slider : Selectable
    {
        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public class SliderEvent : UnityEvent<float> { }
        float _value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get => _value;
            set { float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (v == _value) return; _value = v; onValueChanged.Invoke(v); }
        }
        /// <summary>
        /// Skips the wholeNumbers rounding that Unity applies here.
        /// </summary>
        public void SetValueWithoutNotify(float v) => _value = Mathf.Clamp(v, minValue, maxValue);
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
        public float size { get; set; }
    }

    public class ScrollRect : UIBehaviour, IScrollHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float scrollSensitivity { get; set; } = 1;
        public float verticalNormalizedPosition { get; set; } = 1;
        public float horizontalNormalizedPosition { get; set; }
        public Vector2 normalizedPosition { get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
        public Vector2 velocity { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public void StopMovement() => velocity = Vector2.zero;
        /// <summary>
        /// Ignores horizontal, vertical and movementType and never raises onValueChanged, unlike
        /// Unity.
        /// </summary>
        public virtual void OnScroll(PointerEventData data)
        {
            if (content != null) content.anchoredPosition += new Vector2(0, -data.scrollDelta.y * scrollSensitivity);
        }
        public virtual void OnBeginDrag(PointerEventData data) { }
        public virtual void OnDrag(PointerEventData data) { if (content != null) content.anchoredPosition += data.delta; }
        public virtual void OnEndDrag(PointerEventData data) { }
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }

    public class RectMask2D : UIBehaviour
    {
        public Vector4 padding { get; set; }
        public Vector2Int softness { get; set; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
        public int characterLimit { get; set; }
        public bool isFocused { get; set; }
    }

    public interface ILayoutElement { }
    public interface ILayoutController { }

    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1;
        public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
        public float flexibleWidth { get; set; } = -1;
        public float flexibleHeight { get; set; } = -1;
        public int layoutPriority { get; set; } = 1;
    }

    public class ContentSizeFitter : UIBehaviour, ILayoutController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutController
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
        internal abstract void Arrange();

        internal IEnumerable<RectTransform> Children() =>
            Enumerable.Range(0, transform.childCount).Select(transform.GetChild).OfType<RectTransform>().Where(c => c.gameObject.activeSelf
                && !(c.GetComponent<LayoutElement>() is LayoutElement e && e.ignoreLayout));

        internal static float Size(RectTransform child, bool horizontal)
        {
            LayoutElement e = child.GetComponent<LayoutElement>();
            float preferred = e == null ? -1 : horizontal ? e.preferredWidth : e.preferredHeight;
            return preferred >= 0 ? preferred : horizontal ? child.rect.width : child.rect.height;
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; }
        public bool childControlHeight { get; set; }
        public bool childScaleWidth { get; set; }
        public bool childScaleHeight { get; set; }
        public bool reverseArrangement { get; set; }
        internal abstract bool Horizontal { get; }

        // Stacks the children along the axis from the start edge, then shifts the row by the
        // alignment's share of the free space.
        internal override void Arrange()
        {
            // The childControl and childForceExpand settings are ignored, so children are only
            // moved and never resized, unlike Unity.
            RectTransform self = (RectTransform)transform;
            List<RectTransform> items = Children().ToList();
            if (reverseArrangement) items.Reverse();
            bool h = Horizontal;
            float total = items.Sum(c => Size(c, h)) + spacing * Math.Max(0, items.Count - 1);
            Rect area = self.rect;
            float length = h ? area.width - padding.horizontal : area.height - padding.vertical;
            int column = (int)childAlignment % 3, row = (int)childAlignment / 3;
            float share = (h ? column : row) * 0.5f;
            float at = (h ? area.xMin + padding.left : area.yMax - padding.top) + (h ? 1 : -1) * (length - total) * share;
            foreach (RectTransform c in items)
            {
                float size = Size(c, h);
                float mid = at + (h ? 1 : -1) * size / 2;
                c.localPosition = h ? new Vector3(mid, c.localPosition.y, 0) : new Vector3(c.localPosition.x, mid, 0);
                at += (h ? 1 : -1) * (size + spacing);
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool Horizontal => true; }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool Horizontal => false; }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;

        internal override void Arrange()
        {
            RectTransform self = (RectTransform)transform;
            int columns = constraint == Constraint.FixedColumnCount ? constraintCount
                : Math.Max(1, (int)((self.rect.width - padding.horizontal + spacing.x) / (cellSize.x + spacing.x)));
            int i = 0;
            foreach (RectTransform c in Children())
            {
                int x = i % columns, y = i / columns;
                c.sizeDelta = cellSize;
                c.localPosition = new Vector3(self.rect.xMin + padding.left + x * (cellSize.x + spacing.x) + cellSize.x / 2,
                    self.rect.yMax - padding.top - y * (cellSize.y + spacing.y) - cellSize.y / 2, 0);
                i++;
            }
        }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform root)
        {
            foreach (LayoutGroup g in Enumerable.Reverse(root.GetComponentsInChildren<LayoutGroup>(true))) g.Arrange();
        }
        /// <summary>
        /// Rebuilds at once, while Unity defers the rebuild to the next layout pass.
        /// </summary>
        public static void MarkLayoutForRebuild(RectTransform rect) => ForceRebuildLayoutImmediate(rect);
    }

    public static class LayoutUtility
    {
        /// <summary>
        /// Returns the current size, not the size Unity computes from the layout elements.
        /// </summary>
        public static float GetPreferredHeight(RectTransform rect) => rect.rect.height;
        public static float GetPreferredWidth(RectTransform rect) => rect.rect.width;
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        // Every enabled graphic that takes raycasts and holds the point, topmost first.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas own = GetComponent<Canvas>();
            var hits = GraphicRegistry.Graphics
                .Where(g => g.raycastTarget && g.isActiveAndEnabled && g.canvas != null && g.canvas.rootCanvas == own
                    && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position))
                .Select(g => (g, order: Order(g.transform)))
                .OrderByDescending(x => x.order, Comparer<List<int>>.Create(Compare));
            foreach (var (g, _) in hits)
                resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, module = this, screenPosition = eventData.position });
        }

        static List<int> Order(Transform t)
        {
            List<int> path = new List<int>();
            for (; t != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path;
        }

        static int Compare(List<int> a, List<int> b)
        {
            for (int i = 0; i < Math.Min(a.Count, b.Count); i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
