/*
 * A pickup that, on first touching the player, rolls a random modifier from weighted tiers and
 * hands it to ModifierController. Weights are normalized to sum to 100 and sorted once in Init.
 * Each roll then rebuilds them from copies in which tiers whose start time is still ahead get zero
 * weight and the rest are scaled back to 100. Init(Modifier) instead builds a single tier holding
 * one given modifier. A successful pickup shows floating text, an animation and a sound, raises
 * two collectible events and destroys the box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MysteryBox : Entity
{
    [Serializable]
    public class ModifierTier : Tier
    {
        public Modifier[] _modifiers;

        public ModifierTier() : base() { }
        public ModifierTier(ModifierTier tier) : base(tier)
        {
            // Shares the same modifier array rather than copying it; only the probability is meant
            // to change on a copy.
            _modifiers = tier._modifiers;
        }
    }

    [Serializable]
    public class ModifierSpawnInfo
    {
        public ModifierTier[] _tiers;
        public ModifierTier[] pTiers
        {
            get
            {
                return _tiers;
            }
            set
            {
                _tiers = value;
            }
        }

        // Normalize probabilities to 100 and order them
        public void NormalizeProbabilities()
        {
            float totalProbability = 0;
            foreach (ModifierTier tier in pTiers)
            {
                totalProbability += tier._probability;
            }
            foreach (ModifierTier tier in pTiers)
            {
                // Scales each weight so all sum to 100, e.g. weights 1 and 3 become 25 and 75.
                tier._probability *= (100 / totalProbability);
            }
            List<ModifierTier> tierList = new List<ModifierTier>(pTiers);
            // Descending order, so the most likely tier is tested first when rolling.
            tierList.Sort((x, y) => y._probability.CompareTo(x._probability));
            pTiers = tierList.ToArray();
        }

        // Create new probability list for gameplay time
        public ModifierTier[] GetNormalizedProbabilityForTime(float elapsedtime)
        {
            List<ModifierTier> tierList = new List<ModifierTier>();
            float totalProbability = 0;
            foreach (ModifierTier tier in pTiers)
            {
                // Copies let later-starting tiers be zeroed for this roll without changing the
                // configured weights kept in pTiers.
                ModifierTier tierCopy = new ModifierTier(tier);
                tierList.Add(tierCopy);
            }
            foreach (ModifierTier tier in tierList)
            {
                if (elapsedtime >= tier._startTime)
                {
                    totalProbability += tier._probability;
                }
            }
            foreach (ModifierTier tier in tierList)
            {
                if (elapsedtime < tier._startTime)
                {
                    tier._probability = 0;
                }
                else
                {
                    // Example: weights 50, 30, 20 with start times 0, 0, 60 at elapsed time 30
                    // give a total of 80 and become 62.5, 37.5, 0.
                    tier._probability *= (100 / totalProbability);
                }
            }
            return tierList.ToArray();
        }
    }

    public ModifierSpawnInfo _contents;
    public GameObject _pickupAnim;
    public AudioClip _pickupSfx;

    /// <summary>
    /// Makes the box react to the player only once, even if several collision callbacks arrive
    /// before it is destroyed.
    /// </summary>
    private bool mCollidedWithPlayer;

    protected override void Start()
    {
        mCollidedWithPlayer = false;
        base.Start();
        Utilities.SetTagOnChildren(gameObject, "MysteryBox");
    }

    protected void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player" && !mCollidedWithPlayer)
        {
            // Set before the phase check, so a box touched while phasing yields nothing on later
            // contacts either.
            mCollidedWithPlayer = true;
            Skill playerSkill = GameManager.pInstance.pLevelManager.pPlayerController.pCurrentSuit._skill;
            if (playerSkill.pIsActive && playerSkill._type == SkillType.PHASE)
            {
                return;
            }

            Modifier modifier = GetRandomModifier();
            // No tier has started yet, so the box holds nothing to give.
            if (modifier == null)
            {
                return;
            }

            ModifierController.pInstance.ProcessModifier(modifier);
            Utilities.ShowFloatingText(modifier._name, transform.position);
            ShowPickupAnim();
            if(_pickupSfx != null)
            {
                AudioManager.pInstance.PlaySound(_pickupSfx);
            }

            TriggerEvent(EntityEventType.ACQUIRED_COLLECTIBLE, _itemID, 1);
            // One event for the box itself and one for the modifier it gave.
            TriggerEvent(EntityEventType.ACQUIRED_COLLECTIBLE, modifier._itemID, 1);
            Destroy(gameObject);
        }
    }

    public override void Init()
    {
        base.Init();
        // Only the tiered contents are normalized; Init(Modifier) skips this and relies on the
        // weight the new tier starts with.
        if (_contents.pTiers.Length > 0)
        {
            _contents.NormalizeProbabilities();
        }
        else
        {
            AvDebug.LogError("MysteryBox contents are not configured.");
        }
    }

    public void Init(Modifier modifier)
    {
        base.Init();
        _contents = new ModifierSpawnInfo();
        _contents._tiers = new ModifierTier[1];
        _contents._tiers[0] = new ModifierTier();
        _contents._tiers[0]._modifiers = new Modifier[1] { modifier };
    }

    protected Modifier GetRandomModifier()
    {
        // The int overload returns a whole number from 0 to 99, with the upper bound excluded.
        float roll = UnityEngine.Random.Range(0, 100);
        float counter = 0;
        ModifierTier[] possibleModifiers = _contents.GetNormalizedProbabilityForTime(GameManager.pInstance.pLevelManager.pElapsedTime);
        foreach (ModifierTier tier in possibleModifiers)
        {
            counter += tier._probability;
            // Walks cumulative weights, e.g. weights 62.5 and 37.5 with roll 70 pass the first
            // tier at 62.5 and pick the second at 100.
            if (roll < counter)
            {
                // The upper bound is excluded, so any index of the tier's array can be picked.
                int index = UnityEngine.Random.Range(0, tier._modifiers.Length);
                return tier._modifiers[index];
            }
        }
        return null;
    }

    protected void ShowPickupAnim()
    {
        if(_pickupAnim != null)
        {
            GameObject anim = Instantiate(_pickupAnim, transform.position, Quaternion.identity);
            MovingObject movingModifierAnim = anim.AddComponent<MovingObject>();
            // The animation drifts at 30 percent of the box's speed in the same direction.
            movingModifierAnim._speed = pCurrentSpeed * 0.3f;
            movingModifierAnim._moveDirection = _moveDirection;
        }
    }
}
