using UnityEngine;

//--------------------------------------------
// Boundary check for blocks
//--------------------------------------------
public class BoundaryCheck : MonoBehaviour
{
    //--------------------------------------------
    // When an object leaves the boundary trigger box, notify it
    //--------------------------------------------
    protected void OnTriggerExit(Collider other)
    {
        // The message goes to the leaving object and its parents, so a block's root script can
        // react even when a child collider exits.
        other.SendMessageUpwards("OnHitBoundary", other.gameObject);
    }
}
