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
        private static readonly Dictionary<string, VirtualAxis> sAxes = new Dictionary<string, VirtualAxis>();

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            sAxes[axis.name] = axis;
        }

        public static void UnRegisterVirtualAxis(string name)
        {
            sAxes.Remove(name);
        }

        /// <summary>
        /// An axis nobody registered yet is made on first use and reads 0.
        /// </summary>
        public static float GetAxisRaw(string name)
        {
            return Axis(name).GetValue;
        }

        public static void SetAxis(string name, float value)
        {
            Axis(name).Update(value);
        }

        internal static void Reset()
        {
            sAxes.Clear();
        }

        private static VirtualAxis Axis(string name)
        {
            VirtualAxis axis;
            if (!sAxes.TryGetValue(name, out axis))
            {
                axis = new VirtualAxis(name);
                sAxes[name] = axis;
            }
            return axis;
        }

        public class VirtualAxis
        {
            private float mValue;

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public string name { get; private set; }

            public float GetValue
            {
                get { return mValue; }
            }

            public void Update(float value)
            {
                mValue = value;
            }

            public void Remove()
            {
                if (sAxes.TryGetValue(name, out VirtualAxis current) && current == this)
                    UnRegisterVirtualAxis(name);
            }
        }
    }

    /// <summary>
    /// On-screen stick: dragging moves the knob up to MovementRange from where the press began and sets the
    /// virtual axes to the offset over MovementRange (-1..1); releasing puts it back and sets them to 0.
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
        [NonSerialized] private bool mUseX;
        [NonSerialized] private bool mUseY;
        [NonSerialized] private CrossPlatformInputManager.VirtualAxis mHorizontalAxis;
        [NonSerialized] private CrossPlatformInputManager.VirtualAxis mVerticalAxis;

        private void OnEnable()
        {
            mUseX = axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal;
            mUseY = axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical;
            if (mUseX)
            {
                mHorizontalAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
                CrossPlatformInputManager.RegisterVirtualAxis(mHorizontalAxis);
            }
            if (mUseY)
            {
                mVerticalAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
                CrossPlatformInputManager.RegisterVirtualAxis(mVerticalAxis);
            }
        }

        private void Start()
        {
            mStartPos = transform.position;
        }

        private void OnDisable()
        {
            if (mUseX)
                mHorizontalAxis.Remove();
            if (mUseY)
                mVerticalAxis.Remove();
        }

        public void OnPointerDown(PointerEventData data)
        {
            mStartPos = transform.position;
        }

        public void OnDrag(PointerEventData data)
        {
            Vector3 newPos = Vector3.zero;
            if (mUseX)
                newPos.x = Mathf.Clamp((int)(data.position.x - mStartPos.x), -MovementRange, MovementRange);
            if (mUseY)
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
            if (mUseX)
                mHorizontalAxis.Update(delta.x / MovementRange);
            if (mUseY)
                mVerticalAxis.Update(delta.y / MovementRange);
        }
    }
}
