// Stand-in for the engine: immediate-mode GUI styles and content (GUIStyle, GUIStyleState, GUISkin, GUIContent,
// RectOffset, TextAnchor). Styles are kept as set; nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// TextAnchor has only UpperLeft here. Unity's enum has nine anchors, so an alignment other
    /// than upper left cannot be set in this stub.
    /// </summary>
    public enum TextAnchor
    {
        UpperLeft
    }

    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public RectOffset padding { get; set; } = new RectOffset();
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            normal = Copy(other.normal);
            hover = Copy(other.hover);
            onHover = Copy(other.onHover);
            padding = new RectOffset { left = other.padding.left, right = other.padding.right, top = other.padding.top, bottom = other.padding.bottom };
            fontSize = other.fontSize;
            alignment = other.alignment;
        }

        /// <summary>
        /// A style named by a string is looked up in the current skin ("button", "box", ...).
        /// </summary>
        public static implicit operator GUIStyle(string str)
        {
            return GUI.skin.GetStyle(str);
        }

        private static GUIStyleState Copy(GUIStyleState state)
        {
            return new GUIStyleState { textColor = state.textColor, background = state.background };
        }
    }

    public class GUISkin
    {
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();

        public GUIStyle GetStyle(string styleName)
        {
            switch (styleName.ToLowerInvariant())
            {
                case "box": return box;
                case "button": return button;
                case "label": return label;
                case "textfield": return textField;
                case "toggle": return toggle;
                case "window": return window;
                default: return new GUIStyle();
            }
        }
    }

    // A tooltip is taken but never shown.
    public class GUIContent
    {
        public string text { get; }

        public GUIContent(string text, string tooltip = "")
        {
            this.text = text;
        }
    }
}
