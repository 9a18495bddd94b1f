// Stand-in for the engine: the UI and immediate-mode GUI part of the run API (Engine.Tap, Drag, ClickCaption,
// TypeText, DescribeScreen) and the per-frame GUI bookkeeping. Stands in for a player's finger and eyes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    public static partial class Engine
    {
        private static List<string> sLastGui = new List<string>();
        private static GameObject sHeldObject;
        private static PointerEventData sHeldData;

        static partial void UiFrameEnd()
        {
            sLastGui = GUI.sDrawn;
            GUI.sDrawn = new List<string>();
            GUI.sClicks.Clear();
            GUI.sTypedText = null;
            ReleaseHeld();
        }

        static partial void UiReset()
        {
            sLastGui = new List<string>();
            sHeldObject = null;
            sHeldData = null;
            GUI.sDrawn = new List<string>();
            GUI.sClicks.Clear();
            GUI.sTypedText = null;
            GUI.skin = new GUISkin();
            GUI.contentColor = Color.white;
            CrossPlatformInputManager.Reset();
        }

        /// <summary>
        /// Presses and releases the topmost reachable active object of that name: pointer down and up go to the
        /// first object from it upwards that handles pointer down, then its Button clicks if interactable. As a touch
        /// does, it also counts as a mouse press at the object's position during the next frame. An index from 1 up
        /// picks that match in screen order instead (rows of a list share their widgets' names).
        /// </summary>
        public static bool Tap(string widgetName, int index = 0)
        {
            ReleaseHeld();
            GameObject target = FindReachable(widgetName, index);
            if (target == null)
                return false;

            PointerEventData data = new PointerEventData { position = target.transform.position };
            Input.SetMouseDown(data.position);
            Button button = FindHandler<Button>(target)?.GetComponent<Button>();
            GameObject press = FindHandler<IPointerDownHandler>(target);

            Send<IPointerDownHandler>(press, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            if (button != null && press == button.gameObject)
                button.Press();
            return true;
        }

        /// <summary>
        /// Pointer down at the object, then a drag by (dx, dy). The finger stays down through the next frame and is
        /// lifted at its end (or at the next Tap/Drag), so what the drag sets is read once by the game.
        /// </summary>
        public static bool Drag(string widgetName, float dx, float dy)
        {
            ReleaseHeld();
            GameObject target = FindReachable(widgetName);
            if (target == null)
                return false;

            Vector2 start = target.transform.position;
            PointerEventData data = new PointerEventData { position = start };
            Input.SetMouseDown(start);
            GameObject press = FindHandler<IPointerDownHandler>(target);
            Send<IPointerDownHandler>(press, h => h.OnPointerDown(data));

            data.delta = new Vector2(dx, dy);
            data.position = start + data.delta;
            Send<IDragHandler>(FindHandler<IDragHandler>(target), h => h.OnDrag(data));

            sHeldObject = press;
            sHeldData = data;
            return true;
        }

        /// <summary>
        /// During the next frame, the first GUI Button/Toggle (or SelectionGrid entry) with this caption is clicked.
        /// </summary>
        public static void ClickCaption(string caption)
        {
            GUI.sClicks.Add(caption);
        }

        /// <summary>
        /// During the next frame, the first TextField drawn returns this text.
        /// </summary>
        public static void TypeText(string text)
        {
            GUI.sTypedText = text;
        }

        /// <summary>
        /// Each visible UI section (a root object or an object with a CanvasGroup of alpha above 0) with its active
        /// widgets, one a line, then what the immediate-mode GUI drew in the last frame.
        /// </summary>
        public static string DescribeScreen()
        {
            StringBuilder sb = new StringBuilder();
            string printed = null;
            foreach (GameObject root in RootObjects())
                Describe(root.transform, root.name, ref printed, sb);
            if (sLastGui.Count > 0)
            {
                sb.AppendLine("[GUI]");
                foreach (string line in sLastGui)
                    sb.AppendLine("  " + line.Replace("\n", " / "));
            }
            return sb.ToString();
        }

        private static void ReleaseHeld()
        {
            GameObject held = sHeldObject;
            PointerEventData data = sHeldData;
            sHeldObject = null;
            sHeldData = null;
            if (held != null)
                Send<IPointerUpHandler>(held, h => h.OnPointerUp(data));
        }

        // The last match in hierarchy order (drawn on top), or the index-th from 1, under no CanvasGroup that blocks
        // raycasts off.
        private static GameObject FindReachable(string name, int index = 0)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in RootObjects())
                FindReachable(root.transform, name, found);
            if (index > found.Count)
                return null;
            return index > 0 ? found[index - 1] : found.Count > 0 ? found[found.Count - 1] : null;
        }

        private static void FindReachable(Transform t, string name, List<GameObject> found)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf)
                return;
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            if (group != null && group.enabled && !group.blocksRaycasts)
                return;
            if (go.name == name)
                found.Add(go);
            for (int i = 0; i < t.childCount; i++)
                FindReachable(t.GetChild(i), name, found);
        }

        // Like the engine's event routing: the first object from go upwards with an enabled handler of type T.
        private static GameObject FindHandler<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is T && Enabled(c))
                        return t.gameObject;
                }
            }
            return null;
        }

        private static void Send<T>(GameObject go, Action<T> send) where T : class
        {
            if (go == null)
                return;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c != null && c is T && Enabled(c))
                    send(c as T);
            }
        }

        private static bool Enabled(Component c)
        {
            Behaviour behaviour = c as Behaviour;
            return behaviour == null || behaviour.isActiveAndEnabled;
        }

        private static void Describe(Transform t, string section, ref string printed, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf)
                return;
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            if (group != null && group.enabled)
            {
                if (group.alpha <= 0.0f)
                    return;
                section = go.name;
            }

            string line = DescribeWidget(go);
            if (line != null)
            {
                if (printed != section)
                {
                    sb.AppendLine("[" + section + "]");
                    printed = section;
                }
                sb.AppendLine("  " + line);
            }

            for (int i = 0; i < t.childCount; i++)
                Describe(t.GetChild(i), section, ref printed, sb);
        }

        // Name and what shows of its enabled Graphic/Selectable components; null when it has none.
        private static string DescribeWidget(GameObject go)
        {
            List<string> parts = new List<string>();
            bool isWidget = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (!(c is Graphic || c is Selectable) || !((Behaviour)c).enabled)
                    continue;
                isWidget = true;
                Text text = c as Text;
                Image image = c as Image;
                Slider slider = c as Slider;
                Button button = c as Button;
                if (text != null)
                    parts.Add("\"" + text.text.Replace("\n", " / ") + "\"");
                else if (image != null && image.fillAmount != 1.0f)
                    parts.Add("fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                else if (image != null && go.transform.localScale.x != 1.0f)
                    parts.Add("scale " + go.transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture));
                else if (slider != null)
                    parts.Add("slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
                else if (button != null)
                    parts.Add(button.IsInteractable() ? "button" : "button (disabled)");
            }
            if (!isWidget)
                return null;
            return parts.Count == 0 ? go.name : go.name + ": " + string.Join(", ", parts);
        }
    }
}
