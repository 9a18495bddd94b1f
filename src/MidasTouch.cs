/*
 * Adds only two settings to Skill and no behaviour of its own.
 */
using UnityEngine;

public class MidasTouch : Skill
{
    public GameObject _coinGenerateVFX;
    public float _coinConversionFactor = 1f;
}
