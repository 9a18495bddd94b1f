/*
 * Heals the player through a drone. Activate spawns the drone at the player and summons it,
 * ProcessEffect adds health only while the drone reports it is healing, and Deactivate ejects it.
 */
using UnityEngine;

public class HealingDroneSkill : Skill
{
    public HealingDrone _dronePrefab;
    public float _hpPerSecond;

    private HealingDrone mDrone;

    private Player mPlayerController;

    #region Public methods

    /// <summary>
    /// Counts as active only while the drone orbits in HEALING, not during its entry or exit.
    /// </summary>
    public override bool pIsActive
    {
        get
        {
            return mDrone != null && mDrone.pCurrentState == HealingDrone.DroneState.HEALING;
        }
    }
    #endregion


    protected override void Awake()
    {
        base.Awake();
        mPlayerController = GameManager.pInstance.pLevelManager.pPlayerController;
    }

    public override void Activate()
    {
        base.Activate();

        GameObject droneObj = Instantiate(_dronePrefab.gameObject);
        mDrone = droneObj.GetComponent<HealingDrone>();

        mDrone.transform.parent = GameManager.pInstance.pLevelManager.pPlayerController.transform;
        mDrone.transform.localPosition = Vector3.zero;
        mDrone.transform.localRotation = Quaternion.identity;

        mDrone.Summon();
    }

    protected override void ProcessEffect()
    {
        if (mDrone.IsHealing())
        {
            // Healing scales with frame time; for example, 10 hp per second at 60 frames per
            // second adds about 0.17 per frame.
            mPlayerController.UpdateHealth(_hpPerSecond * Time.deltaTime);
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();

        // Unity's null check also covers a drone already destroyed, for example by its
        // OnHitBoundary.
        if (mDrone != null)
        {
            mDrone.Eject();
        }
    }
}
