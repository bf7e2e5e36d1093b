// Stand-in for TextMesh Pro (TMPro): text components with a plain fixed-advance layout (a glyph
// is half the font size wide, a line 1.2 font sizes high) that wraps words, auto-sizes and
// reports overflow, and an input field.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
        CenterGeoAligned = 4610,
    }

    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }
    public enum FontWeight { Thin = 100, Regular = 400, Medium = 500, SemiBold = 600, Bold = 700, Black = 900 }
    public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5, Linked = 6 }
    public enum TextWrappingModes { NoWrap = 0, Normal = 1 }

    public class TMP_FontAsset : UnityEngine.Object
    {
        public Material material { get; set; }
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int lineNumber;
        public bool isVisible;
    }

    public struct TMP_LineInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public int characterCount;
        public float width;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int lineCount;
        public int wordCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        protected string m_text = "";
        TMP_TextInfo _info = new TMP_TextInfo();
        Bounds _bounds;
        bool _overflowing;

        public virtual string text
        {
            get => m_text;
            set
            {
                if (m_text == value) return;
                m_text = value;
                SetVerticesDirty();
            }
        }

        public void SetText(string sourceText) => SetText(sourceText, true);
        public void SetText(string sourceText, bool syncTextInputBox)
        {
            m_text = sourceText;
            SetVerticesDirty();
        }
        public void SetText(StringBuilder sourceText) => text = sourceText.ToString();

        public float fontSize { get; set; } = 36;
        public float fontSizeMin { get; set; } = 18;
        public float fontSizeMax { get; set; } = 72;
        public bool enableAutoSizing { get; set; }
        public bool enableWordWrapping { get; set; } = true;
        public TextWrappingModes textWrappingMode { get => enableWordWrapping ? TextWrappingModes.Normal : TextWrappingModes.NoWrap; set => enableWordWrapping = value != TextWrappingModes.NoWrap; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public FontStyles fontStyle { get; set; }
        public FontWeight fontWeight { get; set; } = FontWeight.Regular;
        public TextOverflowModes overflowMode { get; set; }
        public TMP_FontAsset font { get; set; }
        public Material fontSharedMaterial { get; set; }
        public Material fontMaterial { get => fontSharedMaterial; set => fontSharedMaterial = value; }
        public Material[] fontSharedMaterials { get => fontSharedMaterial == null ? new Material[0] : new[] { fontSharedMaterial }; set => fontSharedMaterial = value.Length > 0 ? value[0] : null; }
        public Vector4 margin { get; set; }
        public bool richText { get; set; } = true;
        public bool autoSizeTextContainer { get; set; }
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }
        public int maxVisibleLines { get; set; } = 99999;
        public int maxVisibleCharacters { get; set; } = 99999;
        public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);
        public Color outlineColor { get; set; }
        public float outlineWidth { get; set; }
        public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }
        public bool isTextOverflowing => _overflowing;
        public TMP_TextInfo textInfo => _info;
        public Bounds textBounds => _bounds;
        public float preferredWidth => Measure(fontSize, float.PositiveInfinity).width;
        public float preferredHeight => Measure(fontSize, Wrap).height;
        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);
        public Vector2 GetPreferredValues(string value) { string keep = m_text; m_text = value; Vector2 v = GetPreferredValues(); m_text = keep; return v; }
        public int GetParsedText_Length => Plain(m_text).Length;
        public string GetParsedText() => Plain(m_text);

        float Wrap => enableWordWrapping && rectTransform != null && rectTransform.rect.width > 0 ? rectTransform.rect.width : float.PositiveInfinity;

        public void ForceMeshUpdate() => ForceMeshUpdate(false, false);

        // Lays the text out again: with auto-sizing the largest size in range that fits the rect.
        public void ForceMeshUpdate(bool ignoreActiveState, bool forceTextReparsing)
        {
            float height = rectTransform == null ? 0 : rectTransform.rect.height;
            if (enableAutoSizing)
            {
                float size = fontSizeMax;
                while (size > fontSizeMin && height > 0 && Measure(size, Wrap).height > height) size = Math.Max(fontSizeMin, size - 1);
                fontSize = size;
            }
            var layout = Measure(fontSize, Wrap);
            _bounds = new Bounds(Vector3.zero, new Vector3(layout.width, layout.height, 0));
            _overflowing = height > 0 && layout.height > height;
        }

        (float width, float height) Measure(float size, float wrap)
        {
            string plain = Plain(m_text ?? "");
            float advance = size * 0.5f, lineHeight = size * 1.2f;
            List<TMP_LineInfo> lines = new List<TMP_LineInfo>();
            TMP_CharacterInfo[] chars = new TMP_CharacterInfo[plain.Length];
            int start = 0;
            float widest = 0;
            while (start < plain.Length || lines.Count == 0)
            {
                int end = start;
                int lastBreak = -1;
                while (end < plain.Length && plain[end] != '\n')
                {
                    if ((end - start + 1) * advance > wrap && end > start)
                    {
                        if (lastBreak > start) end = lastBreak;
                        break;
                    }
                    if (plain[end] == ' ') lastBreak = end + 1;
                    end++;
                }
                for (int i = start; i < end; i++) chars[i] = new TMP_CharacterInfo { character = plain[i], lineNumber = lines.Count, isVisible = plain[i] != ' ' };
                lines.Add(new TMP_LineInfo { firstCharacterIndex = start, lastCharacterIndex = end - 1, characterCount = end - start, width = (end - start) * advance });
                widest = Math.Max(widest, (end - start) * advance);
                if (end < plain.Length && plain[end] == '\n') { chars[end] = new TMP_CharacterInfo { character = '\n', lineNumber = lines.Count - 1 }; end++; }
                if (end >= plain.Length) break;
                start = end;
            }
            if (size == fontSize)
                _info = new TMP_TextInfo { characterCount = plain.Length, characterInfo = chars, lineCount = lines.Count, lineInfo = lines.ToArray(), wordCount = plain.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length };
            return (widest, lines.Count * lineHeight);
        }

        /// <summary>
        /// Every span from '&lt;' to '&gt;' is dropped, whether or not richText is on or the tag is
        /// one TMP knows. TMP shows such text as typed.
        /// </summary>
        static string Plain(string text)
        {
            StringBuilder sb = new StringBuilder();
            bool tag = false;
            foreach (char c in text)
            {
                if (c == '<') tag = true;
                else if (c == '>' && tag) tag = false;
                else if (!tag) sb.Append(c);
            }
            return sb.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
        protected override void Awake()
        {
            base.Awake();
            m_text = m_text ?? "";
        }
    }

    public class TextMeshPro : TMP_Text
    {
        protected override void Awake()
        {
            base.Awake();
            m_text = m_text ?? "";
        }
        public int sortingOrder { get; set; }
    }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum InputType { Standard, AutoCorrect, Password }
        public InputType inputType { get; set; }
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public class SelectionEvent : UnityEvent<string> { }

        string _text = "";
        public string text
        {
            get => _text;
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (_text == v) return;
                _text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        /// <summary>
        /// This sets only the stored string. TMP also updates the shown text, but here
        /// textComponent keeps its old value.
        /// </summary>
        public void SetTextWithoutNotify(string value) => _text = value ?? "";
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public LineType lineType { get; set; }
        public TMP_Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public RectTransform textViewport { get; set; }
        public bool isFocused { get; private set; }
        public bool readOnly { get; set; }
        public int caretPosition { get; set; }
        public float pointSize { get; set; } = 14;
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SelectionEvent onSelect { get; set; } = new SelectionEvent();
        public SelectionEvent onDeselect { get; set; } = new SelectionEvent();
        /// <summary>
        /// Here focus and onSelect happen at once. TMP activates the field on its next update
        /// instead.
        /// </summary>
        public void ActivateInputField() { isFocused = true; onSelect.Invoke(_text); }
        public void DeactivateInputField() { isFocused = false; onEndEdit.Invoke(_text); onDeselect.Invoke(_text); }
        public void Select() => ActivateInputField();

    }
}
