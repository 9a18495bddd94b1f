// Stand-in for the engine: the immediate-mode GUI's current event (always a repaint here) and control ids.
// Clicks and typing reach GUI controls through Engine.ClickCaption / Engine.TypeText instead of events.
namespace UnityEngine
{
    public enum EventType
    {
        MouseUp = 1,
        Repaint = 7
    }

    public enum FocusType
    {
        Passive = 2
    }

    public class Event
    {
        public static Event current { get; } = new Event();

        public EventType GetTypeForControl(int controlID)
        {
            return EventType.Repaint;
        }
    }

    public static class GUIUtility
    {
        private static int sNextControlId;

        public static int GetControlID(FocusType focus)
        {
            return ++sNextControlId;
        }
    }
}
