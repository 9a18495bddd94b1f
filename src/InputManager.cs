using UnityEngine;

/// <summary>
/// Device input the player's steering reads besides the "Vertical" axis. The accelerometer is off
/// until the console's "accel 1" turns it on.
/// </summary>
public static class InputManager
{
    public static bool _enableAccelerometer = false;

    /// <summary>
    /// The device's acceleration along its x axis.
    /// </summary>
    public static float pHorAccel
    {
        get { return Input.acceleration.x; }
    }
}
