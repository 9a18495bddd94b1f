using UnityEngine;

/// <summary>
/// Each frame turns the object to face opposite the camera's forward direction, then applies an
/// extra local rotation.
/// </summary>
public class LookAtCamera : MonoBase
{
    public Camera _Camera;
    public Vector3 _RotationOffset = Vector3.zero;
    public bool _ClampToPos;

    private void Update()
    {
        // look at the camera
        Vector3 lookDirection = (_Camera != null) ? -_Camera.transform.forward : -Camera.main.transform.forward;
        transform.rotation = Quaternion.LookRotation(lookDirection);

        // apply offset
        transform.Rotate(_RotationOffset);
    }
}
