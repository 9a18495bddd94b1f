/*
 * Overwrites the rotation every frame, so a rotating parent never changes its world orientation.
 */
using UnityEngine;

public class FixedWorldRotation : MonoBehaviour
{
    public Vector3 _worldRotation;

    private void Update()
    {
        transform.rotation = Quaternion.Euler(_worldRotation);
    }
}
