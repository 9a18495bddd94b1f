/*
 * Once at start, shifts the object by a world offset and rotates it about its local axes.
 */
using UnityEngine;

public class OffsetChild : MonoBase
{
    public Vector3 _positionOffset;
    public Vector3 _rotationOffset;

    // Use this for initialization
    void Start ()
    {
        transform.position += _positionOffset;
        transform.Rotate(_rotationOffset);
    }
}
