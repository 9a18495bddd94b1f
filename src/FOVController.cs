/*
 * Each frame sets the camera's vertical field of view to _DesiredFov, scaled by the desired aspect
 * ratio over the actual one.
 */
using UnityEngine;

public class FOVController : MonoBase
{
    public float _DesiredAspectRatio = 6.0f / 9.0f;
    public float _DesiredFov = 45.0f;
    private Camera mCamera;

    private void Start()
    {
        mCamera = GetComponent<Camera>();
    }

    private void Update()
    {
        if (mCamera != null)
        {
            // Example: 45 degrees at 6:9 on a 9:16 screen (0.5625) gives 45 × 0.667 / 0.5625 ≈
            // 53.3.
            mCamera.fieldOfView = _DesiredFov * (_DesiredAspectRatio / ((float)mCamera.pixelWidth / (float)mCamera.pixelHeight));
        }
    }
}
