/*
 * Help panel that starts hidden, opens through Show with a callback, and on the close or back
 * button runs that callback, then plays the exit transition and closes.
 */
using UnityEngine;

public class JoystickHelp : AvUI
{
    private OnJoystickHelpClosed mCallback = null;

    private AvButton mBtnClose = null;

    protected override void Start()
    {
        base.Start();
        mBtnClose = FindWidget<AvButton>("BtnClose");
        SetVisible(false);
    }

    protected override void OnClick(AvButton button)
    {
        base.OnClick(button);
        if (button == mBtnClose)
        {
            if (mCallback != null)
                mCallback();
            Close();
        }
    }

    public void Show(OnJoystickHelpClosed callback)
    {
        // Replaced on each Show, so only the latest caller is notified; null means nobody is.
        mCallback = callback;
        SetVisible(true);
        GetComponent<UiTransition>().Enter();
    }

    public override void Close(bool showPrevious = false)
    {
        GetComponent<UiTransition>().Exit();
        base.Close(showPrevious);
    }

    protected override void OnBackButtonPressed()
    {
        if (mCallback != null)
            mCallback();
        Close();
    }
}
