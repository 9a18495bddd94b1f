// Stand-in for the engine: the immediate-mode GUI (GUI, GUILayout, GUILayoutOption). Nothing is drawn: each call
// made during OnGUI is recorded as a line for Engine.DescribeScreen. A caption queued by Engine.ClickCaption makes
// the next Button/Toggle/SelectionGrid entry with it clicked once; text queued by Engine.TypeText is what the next
// TextField returns.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUILayoutOption
    {
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        internal static List<string> sDrawn = new List<string>();
        internal static List<string> sClicks = new List<string>();
        internal static string sTypedText;

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color contentColor { get; set; } = Color.white;
        public static bool changed { get; set; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            DoLabel(text);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            if (!string.IsNullOrEmpty(text))
                sDrawn.Add("box: " + text);
        }

        public static bool Button(Rect position, string text)
        {
            return DoButton(text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return DoButton(text);
        }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            return DoButton(content.text);
        }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            return DoToggle(value, text);
        }

        public static string TextField(Rect position, string text, int maxLength)
        {
            return DoTextField(text, maxLength);
        }

        public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                if (sClicks.Remove(contents[i].text))
                {
                    selected = i;
                    changed = true;
                    break;
                }
            }
            sDrawn.Add("choice: " + string.Join(" | ", contents.Select((c, i) => i == selected ? "[" + c.text + "]" : c.text)));
            return selected;
        }

        /// <summary>
        /// DragWindow, FocusControl and SetNextControlName have empty bodies. In Unity they make
        /// the window draggable, move keyboard focus and name the next control.
        /// </summary>
        public static void DragWindow(Rect position)
        {
        }

        public static void FocusControl(string name)
        {
        }

        public static void SetNextControlName(string name)
        {
        }

        internal static void DoLabel(string text)
        {
            sDrawn.Add("label: " + text);
        }

        internal static bool DoButton(string text)
        {
            sDrawn.Add("button: " + text);
            return sClicks.Remove(text);
        }

        internal static bool DoToggle(bool value, string text)
        {
            if (sClicks.Remove(text))
            {
                value = !value;
                changed = true;
            }
            sDrawn.Add("toggle: " + text + (value ? " [on]" : " [off]"));
            return value;
        }

        internal static string DoTextField(string text, int maxLength)
        {
            if (sTypedText != null)
            {
                string typed = sTypedText;
                sTypedText = null;
                if (maxLength >= 0 && typed.Length > maxLength)
                    typed = typed.Substring(0, maxLength);
                if (typed != text)
                    changed = true;
                text = typed;
            }
            sDrawn.Add("field: \"" + text + "\"");
            return text;
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// The rect comes back exactly as given. Unity returns the window's laid-out and possibly
        /// dragged rect instead.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            GUI.sDrawn.Add("window: " + text);
            func(id);
            return screenRect;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.DoLabel(text);
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.DoLabel(text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.DoButton(text);
        }

        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            return GUI.DoButton(content.text);
        }

        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options)
        {
            return GUI.DoToggle(value, content.text);
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return GUI.DoTextField(text, -1);
        }

        /// <summary>
        /// The scroll position comes back unchanged. Unity returns the position after the player
        /// has scrolled.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        /// <summary>
        /// Only this one comment is given for the GUILayout option helpers. Width, Height and
        /// ExpandWidth ignore their argument and return an option that carries nothing. In Unity
        /// the option sizes the control in the layout, so every control here is laid out the same.
        /// </summary>
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption();
        }
    }
}
