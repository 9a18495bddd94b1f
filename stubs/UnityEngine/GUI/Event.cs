// Stand-in for the engine: the immediate-mode GUI's current event (always a repaint here) and control ids.
// Clicks and typing reach GUI controls through Engine.ClickCaption / Engine.TypeText instead of events.
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        Repaint = 7,
        Layout = 8
    }

    public enum FocusType
    {
        Keyboard = 1,
        Passive = 2
    }

    public class Event
    {
        private static readonly Event sCurrent = new Event();

        public static Event current
        {
            get { return sCurrent; }
        }

        public EventType type { get; set; } = EventType.Repaint;

        public EventType GetTypeForControl(int controlID)
        {
            return type;
        }
    }

    public static class GUIUtility
    {
        private static int sNextControlId;

        public static int GetControlID(FocusType focus)
        {
            return ++sNextControlId;
        }

        internal static void Reset()
        {
            sNextControlId = 0;
        }
    }
}
