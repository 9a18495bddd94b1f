/*
 * Spawns a Laser at the player on activation and destroys it on deactivation.
 */
using UnityEngine;

public class LaserSkill : Skill
{
    public Laser _laserPrefab;

    private GameObject mLaserObj;


    public override void Activate()
    {
        base.Activate();

        SpawnLaserBeam();
    }

    public override void Deactivate()
    {
        base.Deactivate();

        if (mLaserObj)
        {
            DestroyObject(mLaserObj);
        }
    }

    private void SpawnLaserBeam()
    {
        mLaserObj = Instantiate(_laserPrefab.gameObject);
        // This is only the initial placement; Laser.Update keeps the beam on the player afterward.
        mLaserObj.transform.position = GameManager.pInstance.pLevelManager.pPlayerController.transform.position;
        mLaserObj.transform.rotation = Quaternion.identity;
        Laser laser = mLaserObj.GetComponent<Laser>();
        laser.Init();
    }
}
