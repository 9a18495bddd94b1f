// Stand-in for Standard Assets' cross-platform input (mobile mode): named virtual axes, fed by the on-screen
// Joystick or set directly by the host as a keyboard would (CrossPlatformInputManager.SetAxis).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();

        /// <summary>
        /// An axis nobody set reads 0.
        /// </summary>
        public static float GetAxisRaw(string name)
        {
            float value;
            sAxes.TryGetValue(name, out value);
            return value;
        }

        public static void SetAxis(string name, float value)
        {
            sAxes[name] = value;
        }

        internal static void Reset()
        {
            sAxes.Clear();
        }
    }

    /// <summary>
    /// On-screen stick: dragging moves the knob up to MovementRange from where the press began and sets the
    /// virtual axes to the offset over MovementRange (-1..1); releasing puts it back and sets them to 0, as do
    /// enabling and disabling it (the engine registers fresh axes and removes them).
    /// The start point is taken at pointer down, because VirtualJoystick moves the stick to the touch first.
    /// </summary>
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public enum AxisOption
        {
            Both,
            OnlyHorizontal,
            OnlyVertical
        }

        public int MovementRange = 100;
        public AxisOption axesToUse = AxisOption.Both;
        public string horizontalAxisName = "Horizontal";
        public string verticalAxisName = "Vertical";

        [NonSerialized] private Vector3 mStartPos;

        private bool UseX
        {
            get { return axesToUse != AxisOption.OnlyVertical; }
        }

        private bool UseY
        {
            get { return axesToUse != AxisOption.OnlyHorizontal; }
        }

        private void OnEnable()
        {
            UpdateVirtualAxes(mStartPos);
        }

        private void OnDisable()
        {
            UpdateVirtualAxes(mStartPos);
        }

        public void OnPointerDown(PointerEventData data)
        {
            mStartPos = transform.position;
        }

        public void OnDrag(PointerEventData data)
        {
            Vector3 newPos = Vector3.zero;
            if (UseX)
                newPos.x = Mathf.Clamp((int)(data.position.x - mStartPos.x), -MovementRange, MovementRange);
            if (UseY)
                newPos.y = Mathf.Clamp((int)(data.position.y - mStartPos.y), -MovementRange, MovementRange);
            transform.position = new Vector3(mStartPos.x + newPos.x, mStartPos.y + newPos.y, mStartPos.z);
            UpdateVirtualAxes(transform.position);
        }

        public void OnPointerUp(PointerEventData data)
        {
            transform.position = mStartPos;
            UpdateVirtualAxes(mStartPos);
        }

        private void UpdateVirtualAxes(Vector3 value)
        {
            Vector3 delta = value - mStartPos;
            if (UseX)
                CrossPlatformInputManager.SetAxis(horizontalAxisName, delta.x / MovementRange);
            if (UseY)
                CrossPlatformInputManager.SetAxis(verticalAxisName, delta.y / MovementRange);
        }
    }
}
