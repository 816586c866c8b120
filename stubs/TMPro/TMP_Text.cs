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
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected float m_fontSizeMin = 18f;
        [SerializeField] protected float m_fontSizeMax = 72f;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [SerializeField] protected int m_maxVisibleWords = 99999;
        [SerializeField] protected int m_maxVisibleLines = 99999;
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
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TMP_FontAsset font
        {
            get => m_fontAsset;
            set => m_fontAsset = value;
        }

        public float fontSize
        {
            get => m_fontSize;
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

        public bool richText
        {
            get => m_isRichText;
            set => m_isRichText = value;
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

        public int maxVisibleWords
        {
            get => m_maxVisibleWords;
            set => m_maxVisibleWords = value;
        }

        public int maxVisibleLines
        {
            get => m_maxVisibleLines;
            set => m_maxVisibleLines = value;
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
                return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
            }
        }

        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);

        public Vector2 GetPreferredValues(float width, float height) => GetPreferredValues(m_text, width, height);

        public Vector2 GetPreferredValues(string text) => GetPreferredValues(text, 0f, 0f);

        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            var info = new TMP_TextInfo();
            var lineWidth = Measure(text, enableWordWrapping ? width : 0f, info);
            return new Vector2(lineWidth, info.lineCount * m_fontSize * LineHeight);
        }

        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
            => m_havePropertiesChanged = false;

        public string GetParsedText() => Parse(m_text, m_isRichText);

        // SETTING THE TEXT

        public void SetText(string sourceText, bool syncTextInputBox = true) => text = sourceText;

        public void SetText(StringBuilder sourceText) => text = sourceText?.ToString();

        public void SetText(string sourceText, float arg0) => SetFormatted(sourceText, arg0);
        public void SetText(string sourceText, float arg0, float arg1) => SetFormatted(sourceText, arg0, arg1);
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => SetFormatted(sourceText, arg0, arg1, arg2);
        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3) => SetFormatted(sourceText, arg0, arg1, arg2, arg3);

        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3, float arg4)
            => SetFormatted(sourceText, arg0, arg1, arg2, arg3, arg4);

        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3, float arg4, float arg5)
            => SetFormatted(sourceText, arg0, arg1, arg2, arg3, arg4, arg5);

        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3, float arg4, float arg5, float arg6)
            => SetFormatted(sourceText, arg0, arg1, arg2, arg3, arg4, arg5, arg6);

        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3, float arg4, float arg5, float arg6, float arg7)
            => SetFormatted(sourceText, arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7);

        // TMP's own number formatting: "{i}" prints argument i with up to 9 decimals; "{i:N}" (N = 1..9) or
        // "{i:00.000}" sets the decimals (rounded) and the least number of integral digits.
        void SetFormatted(string sourceText, params float[] args)
        {
            if (sourceText == null)
            {
                text = "";
                return;
            }
            var result = new StringBuilder(sourceText.Length + 8);
            int argIndex = 0, padding = 0, precision = 0, readFlag = 0;
            foreach (var c in sourceText)
            {
                if (c == '{')
                {
                    readFlag = 1;
                    continue;
                }
                if (c == '}')
                {
                    AppendFloat(result, argIndex < args.Length ? args[argIndex] : 0f, padding, precision);
                    argIndex = padding = precision = readFlag = 0;
                    continue;
                }
                if (readFlag == 1 && c >= '0' && c <= '7')
                {
                    argIndex = c - '0';
                    readFlag = 2;
                    continue;
                }
                if (readFlag == 2)
                {
                    if (c == ':' || c == '#' || c == ',')
                        continue;
                    if (c == '.')
                    {
                        readFlag = 3;
                        continue;
                    }
                    if (c == '0')
                    {
                        padding++;
                        continue;
                    }
                    if (c >= '1' && c <= '9')
                    {
                        precision = c - '0';
                        continue;
                    }
                }
                if (readFlag == 3 && c == '0')
                {
                    precision++;
                    continue;
                }
                result.Append(c);
            }
            text = result.ToString();
        }

        static void AppendFloat(StringBuilder result, float value, int padding, int precision)
        {
            if (value < 0f)
            {
                result.Append('-');
                value = -value;
            }
            var number = (decimal)value;
            if (padding == 0 && precision == 0)
                precision = 9;
            else
                number += 0.5m / Pow10(Math.Min(9, precision));
            var integer = (long)number;
            result.Append(integer.ToString().PadLeft(padding, '0'));
            number -= integer;
            if (precision <= 0 || number == 0m)
                return;
            result.Append('.');
            for (var p = 0; p < precision && number != 0m; p++)
            {
                number *= 10;
                var digit = (long)number;
                result.Append((char)('0' + digit));
                number -= digit;
            }
        }

        static decimal Pow10(int n)
        {
            var r = 1m;
            for (var i = 0; i < n; i++)
                r *= 10;
            return r;
        }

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
        public int linkCount;
        public int lineCount;
        public int pageCount;
        public int materialCount;

        public TMP_TextInfo() { }

        public TMP_TextInfo(TMP_Text textComponent)
        {
            this.textComponent = textComponent;
        }

        public void Clear()
        {
            characterCount = spriteCount = spaceCount = wordCount = linkCount = lineCount = pageCount = 0;
        }
    }
}
