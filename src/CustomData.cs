/*
 * Attaches any object to a game object, kept out of Unity serialization.
 */
using UnityEngine;

public class CustomData : MonoBase
{
    [System.NonSerialized]
    public object _data;
}
