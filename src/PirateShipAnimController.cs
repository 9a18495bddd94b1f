/*
 * Forwards each trigger to the base animator, then plays the matching cannon particle system
 * together with its children; other trigger names only reach the animator.
 */
using UnityEngine;

public class PirateShipAnimController : BossAnimController
{
    public ParticleSystem   _cannonFire1;
    public ParticleSystem   _cannonFire2;
    public ParticleSystem   _cannonFire3;

    public override void TriggerAnim(string triggerName)
    {
        base.TriggerAnim(triggerName);

        if (triggerName == "fireCannon1")
        {
            _cannonFire1.Play(true);
        }
        else if (triggerName == "fireCannon2")
        {
            _cannonFire2.Play(true);
        }
	    else if (triggerName == "fireCannon3")
        {
            _cannonFire3.Play(true);
        }
    }

}
