/*
 * Suit attached to the player that holds stats, a skill and exhaust jets. Init parents it to the
 * player with zeroed local pose and subscribes to the static player-death event. It then swaps the
 * _skill prefab for a spawned child copy, mounts the equipped jetpack model from Resources on each
 * NORMAL exhaust position, and shows the NORMAL jet. ActivateExhaustType keeps one jet object
 * visible at a time, death hides the active jet, and Cleanup unsubscribes before destroying the
 * suit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MiningSuit : MonoBase
{
    [Serializable]
    public class ExhaustJet
    {
        public ExhaustType _type;
        public GameObject _object;
        public Transform[] _positions;
    }

    public int _id;

    public float _health;
    public float _energy;
    public float _healthRegen;
    public float _energyRegen;

    public Skill _skill;
    public List<ExhaustJet> _exhaustJets;

    private ExhaustJet mActiveExhaust;
    private Player mPlayerController;

    public void Init(Player player)
    {
        mPlayerController = player;

        transform.SetParent(mPlayerController.transform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        Player._onPlayerDeath += OnPlayerDeath;

        //Instantiate the skill
        GameObject skillObj = UnityEngine.Object.Instantiate(_skill.gameObject);
        skillObj.transform.parent = transform;
        skillObj.transform.localPosition = Vector3.zero;
        skillObj.transform.localRotation = Quaternion.identity;

        // From here on _skill refers to the child instance under this suit, not the prefab asset.
        _skill = skillObj.GetComponent<Skill>();

        //Find the normal exhaust
        ExhaustJet exhaust = _exhaustJets.Find(x => x._type == ExhaustType.NORMAL);
        if(exhaust != null)
        {
            //Instantiate rocket(s) based on number of equipped rockets and attach them to the exhaust's positions
            int jetpackID = PlayerData.pInstance.GetEquippedJetpack();
            // One rocket per mount position, all of the same equipped jetpack.
            foreach(Transform pos in exhaust._positions)
            {
                GameObject rocketObj = UnityEngine.Object.Instantiate(Resources.Load(ItemData.GetResPath(jetpackID))) as GameObject;
                rocketObj.transform.parent = pos;
                rocketObj.transform.localPosition = Vector3.zero;
                rocketObj.transform.localRotation = Quaternion.identity;
            }
        }

        ActivateExhaustType(ExhaustType.NORMAL);
    }

    public void ActivateExhaustType(ExhaustType type)
    {
        ExhaustJet activeExhaust = _exhaustJets.Find(x => x._type == type);
        // A type with no matching jet leaves the current jet unchanged.
        if(activeExhaust != null)
        {
            if(mActiveExhaust != null)
            {
                mActiveExhaust._object.SetActive(false);
            }
            activeExhaust._object.SetActive(true);
            mActiveExhaust = activeExhaust;
        }
    }

    public void DisableExhaust()
    {
        // Only hides the jet; mActiveExhaust stays set, so the next ActivateExhaustType hides it
        // again before showing the new one.
        if(mActiveExhaust != null && mActiveExhaust._object != null)
        {
            mActiveExhaust._object.SetActive(false);
        }
    }

    void OnPlayerDeath()
    {
        DisableExhaust();
    }

    public override void Cleanup()
    {
        // The static event would otherwise keep calling OnPlayerDeath on this suit after its
        // GameObject is destroyed.
        Player._onPlayerDeath -= OnPlayerDeath;

        GameObject.Destroy(gameObject);
    }
}
