/*
 * Each test starts a run, feeds in one kind of input (the axis, a joystick drag or simulated
 * tilt), advances play with Engine.Seconds or Engine.Frame, and compares the suit's viewport
 * position with a baseline read just before. Tilt counts only after the console command "accel 1"
 * has run, so the order of that command and the setting of Engine.Acceleration matters.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// Steering the suit in a run (J4): the "Vertical" axis, the on-screen joystick and, after the console's
/// "accel 1", the device's tilt; the suit keeps to its band of the screen.
/// </summary>
public class SteeringTests : GameRun
{
    // Where the suit shows on screen (viewport: 0..1 across and up).
    private static Vector3 SuitOnScreen()
    {
        return Camera.main.WorldToViewportPoint(ThePlayer.transform.position);
    }

    [Fact]
    public void J4_SuitSteersByAxisJoystickAndTiltWithinItsBand()
    {
        StartRun();
        // This is the baseline height; half a second of the axis held at -1 must lower the suit by
        // more than 0.05 of the screen.
        float y = SuitOnScreen().y;

        CrossPlatformInputManager.SetAxis("Vertical", -1);
        Engine.Seconds(0.5f);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Assert.True(SuitOnScreen().y < y - 0.05f);

        y = SuitOnScreen().y;
        Assert.True(Engine.Drag("VirtualJoystick", 0, 60));
        Engine.Frame();
        // Only one frame has passed since the drag, so the rise required here is a small 0.005.
        Assert.True(SuitOnScreen().y > y + 0.005f);

        OpenConsole();
        Command("accel 1");
        Engine.Acceleration = new Vector3(1, 0, 0);
        Engine.Seconds(2);
        // Two seconds of full tilt pin the suit at the top edge of its band, 0.75, and its
        // horizontal place stays at 0.18; the opposite tilt below pins it at the bottom edge, 0.1.
        Assert.Equal(0.75f, SuitOnScreen().y, 0.001f);
        Assert.Equal(0.18f, SuitOnScreen().x, 0.001f);

        Engine.Acceleration = new Vector3(-1, 0, 0);
        Engine.Seconds(2);
        Assert.Equal(0.1f, SuitOnScreen().y, 0.001f);
        Assert.DoesNotContain(mLog, l => l.StartsWith("[Exception]"));
    }

    [Fact]
    public void Steer_JoystickReleaseStopsTheSuit()
    {
        StartRun();
        Engine.Drag("VirtualJoystick", 0, 200);
        Engine.Frame();
        float y = SuitOnScreen().y;
        Engine.Seconds(0.5f);
        Assert.Equal(0.0f, CrossPlatformInputManager.GetAxisRaw("Vertical"));
        Assert.Equal(y, SuitOnScreen().y, 0.0001f);
    }

    [Fact]
    public void Steer_TiltOnlyWhileAccelerometerIsOnAndThenAlone()
    {
        StartRun();
        float y = SuitOnScreen().y;
        Engine.Acceleration = new Vector3(1, 0, 0);
        Engine.Seconds(0.5f);
        Assert.Equal(y, SuitOnScreen().y, 0.0001f);

        OpenConsole();
        Command("accel 1");
        Engine.Acceleration = Vector3.zero;
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        y = SuitOnScreen().y;
        Engine.Seconds(0.5f);
        // With tilt on, a full Vertical axis and a level device leave the suit where it was.
        Assert.Equal(y, SuitOnScreen().y, 0.0001f);
    }

    [Fact]
    public void Steer_ControlFlipReversesAxisAndTilt()
    {
        StartRun();
        OpenCheats();
        Click("Magnet");
        Click("ControlFlip");
        Engine.ClickCaption("Spawn Modifier");
        PlayUntil(() => ModifierController.pInstance.HasActiveModifier(ModifierType.CONTROL_FLIP), 10);

        float y = SuitOnScreen().y;
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Engine.Seconds(0.3f);
        // Under the flip, a positive axis lowers the suit, and the tilt step below expects the
        // same.
        Assert.True(SuitOnScreen().y < y - 0.02f);

        CrossPlatformInputManager.SetAxis("Vertical", 0);
        OpenConsole();
        Command("accel 1");
        Engine.Acceleration = new Vector3(1, 0, 0);
        y = SuitOnScreen().y;
        Engine.Seconds(0.3f);
        Assert.True(SuitOnScreen().y < y - 0.02f);
    }
}
