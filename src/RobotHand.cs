/*
 * Shows the crate when flag is 1 and hides it for any other value.
 */
using UnityEngine;

public class RobotHand : MonoBehaviour
{
    public GameObject _crate = null;

    public void ShowCrate(int flag)
    {
        if (flag == 1)
            _crate.gameObject.SetActive(true);
        else
            _crate.gameObject.SetActive(false);
    }
}
