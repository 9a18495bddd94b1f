/*
 * Serializable type-and-value pair, so Unity can store it inside serialized fields.
 */
using UnityEngine;
using System;

[Serializable]
public class SkillUpgrade
{
    public SkillUpgradeType _type;
    public float _value;
}
