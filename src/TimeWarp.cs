/*
 * Adds only one setting to Skill and no behaviour of its own.
 */
using UnityEngine;

public class TimeWarp : Skill
{
    public float _timeSlowValue;
}
