// Stand-in for TextMesh Pro's TMPro.TMP_Text and TextMeshProUGUI: the text and its settings as plain state; the text
// info and the preferred size are estimated from the visible characters and the font size (nothing is drawn, so the
// "mesh" is always up to date).
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextOverflowModes
    {
        Overflow = 0,
        Ellipsis = 1,
        Masking = 2,
        Truncate = 3,
        ScrollRect = 4,
        Page = 5,
        Linked = 6
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        // Rough glyph metrics of a typical font, in units of the font size.
        const float CharacterWidth = 0.5f;
        const float LineHeight = 1.2f;

        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected float m_fontSizeMin = 18f;
        [SerializeField] protected float m_fontSizeMax = 72f;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [SerializeField] protected bool m_havePropertiesChanged;

        TMP_TextInfo m_textInfo;

        public virtual string text
        {
            get => m_text;
            set
            {
                if (m_text == value)
                    return;
                m_text = value;
                // Only the vertices and the layout are marked dirty. TMP_Text's setter also sets
                // havePropertiesChanged, which this stub leaves unchanged.
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public float fontSize
        {
            get => m_fontSize;
            // This setter only stores the size. TMP_Text's setter also marks the vertices and
            // layout dirty, so here a size change alone does not rebuild the layout.
            set => m_fontSize = value;
        }

        public float fontSizeMin
        {
            get => m_fontSizeMin;
            set => m_fontSizeMin = value;
        }

        public float fontSizeMax
        {
            get => m_fontSizeMax;
            set => m_fontSizeMax = value;
        }

        public bool enableAutoSizing
        {
            get => m_enableAutoSizing;
            set => m_enableAutoSizing = value;
        }

        public bool enableWordWrapping
        {
            get => m_enableWordWrapping;
            set => m_enableWordWrapping = value;
        }

        public TextOverflowModes overflowMode
        {
            get => m_overflowMode;
            set => m_overflowMode = value;
        }

        public int maxVisibleCharacters
        {
            get => m_maxVisibleCharacters;
            set => m_maxVisibleCharacters = value;
        }

        public bool havePropertiesChanged
        {
            get => m_havePropertiesChanged;
            set => m_havePropertiesChanged = value;
        }

        public TMP_TextInfo textInfo
        {
            get
            {
                m_textInfo ??= new TMP_TextInfo(this);
                Measure(m_text, Width(), m_textInfo);
                return m_textInfo;
            }
        }

        public float preferredWidth => GetPreferredValues(m_text, 0f, 0f).x;

        public float preferredHeight => GetPreferredValues(m_text, Width(), 0f).y;

        public Bounds textBounds
        {
            get
            {
                var wrap = Width();
                var size = GetPreferredValues(m_text, wrap, 0f);
                if (wrap > 0f)
                    size.x = Mathf.Min(size.x, wrap);
                // The bounds are centred on the origin whatever the alignment or pivot, unlike
                // TMP_Text, whose bounds follow where the text is laid out.
                return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
            }
        }

        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);

        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            var info = new TMP_TextInfo();
            var lineWidth = Measure(text, enableWordWrapping ? width : 0f, info);
            return new Vector2(lineWidth, info.lineCount * m_fontSize * LineHeight);
        }

        // SETTING THE TEXT

        public void SetText(string sourceText, bool syncTextInputBox = true) => text = sourceText;

        // MEASURING

        float Width()
        {
            var rect = rectTransform;
            return rect != null ? rect.rect.width : 0f;
        }

        // Fills the counts of the text info and returns the width of the widest line; lines wider than wrapWidth
        // (when above 0) wrap.
        float Measure(string source, float wrapWidth, TMP_TextInfo info)
        {
            var parsed = Parse(source, m_isRichText);
            // The size used is always m_fontSize, so auto sizing, the overflow mode and
            // maxVisibleCharacters change none of the counts or sizes, as they would in TMP_Text.
            var characterWidth = m_fontSize * CharacterWidth;
            info.characterCount = parsed.Length;
            info.spaceCount = 0;
            info.wordCount = 0;
            info.lineCount = 0;
            info.pageCount = parsed.Length > 0 ? 1 : 0;
            var inWord = false;
            info.spriteCount = 0;
            foreach (var c in parsed)
            {
                if (c == ' ')
                    info.spaceCount++;
                if (c == '\uFFFC')
                    info.spriteCount++;
                var letter = char.IsLetterOrDigit(c);
                if (letter && !inWord)
                    info.wordCount++;
                inWord = letter;
            }
            if (parsed.Length == 0)
                return 0f;
            var widest = 0f;
            foreach (var line in parsed.Split('\n'))
            {
                var width = line.Length * characterWidth;
                if (wrapWidth > 0f && width > wrapWidth)
                {
                    // Lines break by width alone, not at word breaks as in TMP_Text. For example,
                    // at font size 36 a 10-character line is 180 wide, so at a wrap width of 100
                    // it counts as 2 lines.
                    info.lineCount += (int)Math.Ceiling(width / wrapWidth);
                    widest = Math.Max(widest, wrapWidth);
                }
                else
                {
                    info.lineCount++;
                    widest = Math.Max(widest, width);
                }
            }
            return widest;
        }

        static readonly string[] tags =
        {
            "a", "align", "allcaps", "alpha", "b", "br", "color", "cspace", "font", "font-weight", "gradient", "i", "indent",
            "line-height", "line-indent", "link", "lowercase", "margin", "margin-left", "margin-right", "mark", "mspace",
            "nobr", "noparse", "page", "pos", "rotate", "s", "size", "smallcaps", "space", "sprite", "strikethrough",
            "style", "sub", "sup", "u", "uppercase", "voffset", "width"
        };

        // The characters that show: rich-text tags removed, <br> as a line break, a sprite as one character.
        static string Parse(string source, bool richText)
        {
            if (string.IsNullOrEmpty(source))
                return "";
            if (!richText || source.IndexOf('<') < 0)
                return source;
            var result = new StringBuilder(source.Length);
            var noparse = false;
            for (var i = 0; i < source.Length; i++)
            {
                var c = source[i];
                var end = c == '<' ? source.IndexOf('>', i + 1) : -1;
                if (end > i)
                {
                    var tag = source.Substring(i + 1, end - i - 1).Trim().ToLowerInvariant();
                    var closing = tag.StartsWith("/");
                    var name = tag.TrimStart('/');
                    var stop = name.IndexOfAny(new[] { '=', ' ' });
                    if (stop >= 0)
                        name = name.Substring(0, stop);
                    if (noparse ? closing && name == "noparse" : name.StartsWith("#") || Array.IndexOf(tags, name) >= 0)
                    {
                        if (name == "noparse")
                            noparse = !closing;
                        else if (name == "br")
                            result.Append('\n');
                        else if (name == "sprite")
                            result.Append('\uFFFC');
                        i = end;
                        continue;
                    }
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount;
        public int spriteCount;
        public int spaceCount;
        public int wordCount;
        /// <summary>
        /// This count is never filled here, so it stays 0 even when the text has link tags, unlike
        /// TMP_Text.
        /// </summary>
        public int linkCount;
        public int lineCount;
        public int pageCount;
        public int materialCount;

        public TMP_TextInfo() { }

        public TMP_TextInfo(TMP_Text textComponent)
        {
            this.textComponent = textComponent;
        }
    }
}
