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
    /// Starts hidden; it appears only where a touch lands.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        SetVisible(false, false);

        mIsJoystickActive = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The joystick sensitivity from the settings scales the drag from where the touch began.
        Vector2 touchStart = _joystickUI.position;
        eventData.position = touchStart + (eventData.position - touchStart) * PlayerData.pInstance.pJoystickSensitivity;

        _joystick.OnDrag(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mIsJoystickActive = false;

        _joystick.OnPointerUp(eventData);

        SetVisible(false, false);
    }

    /// <summary>
    /// Only the first pointer is taken, so a second finger cannot move the stick while one is held.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!mIsJoystickActive)
        {
            mIsJoystickActive = true;

            // Set joystick pos
            _joystickUI.position = eventData.position;

            SetVisible(true, true);

            _joystick.OnPointerDown(eventData);
        }
    }
}
