/*
 * Turns the SphereCollider on this GameObject on while the skill is active and off when it ends;
 * that component must exist.
 */
using UnityEngine;

public class Shield : Skill
{

    public override void Activate()
    {
        base.Activate();

        SphereCollider collider = gameObject.GetComponent<SphereCollider>();
        collider.enabled = true;
    }

    public override void Deactivate()
    {
        base.Deactivate();

        SphereCollider collider = gameObject.GetComponent<SphereCollider>();
        collider.enabled = false;
    }
}
