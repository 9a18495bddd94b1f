/*
 * Floating on-screen stick. The first pointer down moves the stick to the touch, shows it and
 * claims that pointer's ID. Drags from that pointer are scaled by the sensitivity setting and
 * passed to the Joystick. When that pointer lifts, the stick is released and hidden, and pointers
 * other than the claimed one are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class VirtualJoystick : AvUI, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    private const float DEAD_ZONE = 1.0f;

    public RectTransform _joystickUI;

    public Joystick _joystick;

    private bool mIsJoystickActive;
    /// <summary>
    /// Only meaningful while mIsJoystickActive is true.
    /// </summary>
    private int mPointerId;

    protected override void Awake()
    {
        base.Awake();

        SetVisible(false, false);

        mIsJoystickActive = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerId != mPointerId)
        {
            return;
        }

        // The joystick sensitivity from the settings scales the drag from where the touch began.
        Vector2 touchStart = _joystickUI.position;
        // Example: stick at (100,100), drag to (150,100), sensitivity 2 gives (200,100).
        eventData.position = touchStart + (eventData.position - touchStart) * PlayerData.pInstance.pJoystickSensitivity;

        _joystick.OnDrag(eventData);
    }

    /// <summary>
    /// Only the finger that holds the stick lets it go.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.pointerId != mPointerId)
        {
            return;
        }

        mIsJoystickActive = false;

        _joystick.OnPointerUp(eventData);

        SetVisible(false, false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A second finger touching while the stick is held is ignored, so the stick does not jump
        // to it.
        if (!mIsJoystickActive)
        {
            mIsJoystickActive = true;
            mPointerId = eventData.pointerId;

            // Set joystick pos
            _joystickUI.position = eventData.position;

            SetVisible(true, true);

            _joystick.OnPointerDown(eventData);
        }
    }
}
