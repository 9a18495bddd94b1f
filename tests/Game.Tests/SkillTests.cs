using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// J8: the suit's ability, each kind, and the rules it rests on (energy, cooldown, upgrades, its looping sound, what
/// an obstacle that stays on hit does to a shield or Midas touch), and ItemData's answers for an unknown id.
/// </summary>
public class SkillTests : GameRun
{
    /// <summary>What shows of each kind's effect while it runs (and not once it has ended).</summary>
    private static Func<bool> Effect(Skill skill, float speed)
    {
        Transform suit = ThePlayer.pCurrentSuit.transform;
        switch (skill._type)
        {
            case SkillType.TIME_WARP: return () => Level.pCurrentGameSpeed < speed * 0.6f;
            case SkillType.PHASE: return () => Level.pCurrentGameSpeed > speed * 1.4f
                && suit.GetComponentInChildren<SkinnedMeshRenderer>().material.color.a < 0.5f;
            case SkillType.SHRINK: return () => suit.localScale.x < 0.55f;
            case SkillType.LASER_GUN: return () => UnityEngine.Object.FindObjectOfType<Laser>() != null;
            case SkillType.SHIELD: return () => skill.GetComponent<SphereCollider>().enabled;
            case SkillType.CLUSTER_MISSILE: return () => UnityEngine.Object.FindObjectOfType<ClusterMissile>() != null;
            case SkillType.HEALING_DRONE: return () => UnityEngine.Object.FindObjectOfType<HealingDrone>() != null;
            default: return () => ThePlayer.transform.Cast<Transform>().Any(t => t.name.StartsWith(skill._effectVfx.name));
        }
    }

    [Theory]
    [InlineData(201, 20, 0)]    // Time Warp: the world slows to half speed; a hit still hurts
    [InlineData(202, 0, 0)]     // Phase: the world speeds up, the suit fades and flies through the asteroid
    [InlineData(203, 30, 0)]    // Shrink: the suit shrinks to half; a hit hurts half as much again
    [InlineData(204, 0, 0)]     // Laser: the beam burns the asteroid down before it arrives
    [InlineData(205, 0, 0)]     // Shield: the bubble breaks the asteroid
    [InlineData(206, 0, 0)]     // Cluster missiles blow the asteroid up
    [InlineData(207, 20, 0)]    // Healing drone: the hit is healed back up
    [InlineData(208, 0, 20)]    // Midas touch: the asteroid turns into its damage in coins
    public void J8_EachSkillSpendsItsEnergyRunsItsEffectAndCoolsDown(int suitId, float damage, int coins)
    {
        StartRun(suitId);
        OpenCheats();
        Skill skill = ThePlayer.pCurrentSuit._skill;
        Obstacle asteroid = Spawn<Obstacle>("Spawn Entity");
        Assert.True(PlayUntil(() => Ahead(asteroid) < 14, 10));
        Func<bool> effect = Effect(skill, Level.pCurrentGameSpeed);
        Assert.False(effect());

        float energy = ThePlayer.pCurrentEnergy;
        Assert.True(Engine.Tap("BtnAbility"));
        Assert.Equal(energy - skill._energyCost, ThePlayer.pCurrentEnergy);
        Assert.True(PlayUntil(effect, 1));
        Engine.Frame();
        Assert.Contains("BtnAbility: button (disabled)", Screen());

        // The hit (or what the skill made of it), in the frame the asteroid goes (regeneration or the drone may add a point).
        float health = 0, coinCount = 0;
        Assert.True(PlayUntil(() =>
        {
            if (asteroid == null) return true;
            health = ThePlayer.pCurrentHealth;
            coinCount = InventoryManager.pInstance.GetNumCoins();
            return false;
        }, 6));
        Assert.Equal(damage, health - ThePlayer.pCurrentHealth, 1.5f);
        Assert.Equal(coins, InventoryManager.pInstance.GetNumCoins() - coinCount);
        if (skill is HealingDroneSkill)
        {
            Assert.True(PlayUntil(() => ThePlayer.pCurrentHealth == ThePlayer.pCurrentSuit._health, 4));
        }

        // Spent: the cooldown shows and neither the button nor Space starts it again.
        Assert.True(PlayUntil(() => skill.pCooldownTimer > 0, skill.pAbilityDuration));
        Engine.Frame();
        Assert.Contains("BtnAbility: button (disabled)", Screen());
        Assert.Matches("ImgAbilityCooldown: fill [\\d.]+\\n  TxtAbilityCooldown: \"\\d+\\.\\d\"", Screen());
        energy = ThePlayer.pCurrentEnergy;
        Engine.PressKey(KeyCode.Space);
        Engine.Frame();
        Assert.True(ThePlayer.pCurrentEnergy >= energy);

        Assert.True(PlayUntil(() => Screen().Contains("BtnAbility: button\n"), skill._cooldown + 0.5f));
        Assert.False(effect());
        Assert.DoesNotContain("ImgAbilityCooldown", Screen());
        energy = ThePlayer.pCurrentEnergy;
        Engine.PressKey(KeyCode.Space);
        Engine.Frame();
        Assert.Equal(energy - skill._energyCost, ThePlayer.pCurrentEnergy, ThePlayer.pCurrentSuit._energyRegen);
        AssertNoExceptions();
    }

    [Fact]
    public void J8_AnOwnedUpgradeLengthensTheAbilityAndCutsItsCost()
    {
        Boot();
        // Two levels of the Laser Beam upgrade (item 14): +1 s, then -5 energy.
        InventoryManager.pInstance.AddItem(14, 2, true);
        PlayerData.pInstance.SetEquippedSuit(204);
        Play();
        float energy = ThePlayer.pCurrentEnergy;
        Engine.Tap("BtnAbility");
        Assert.Equal(energy - 45, ThePlayer.pCurrentEnergy);
        Engine.Seconds(4.8f);
        Assert.Contains("ImgAbilityInUseMeter: fill 0.0", Screen());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Laser>());
        Engine.Seconds(0.3f);
        Assert.DoesNotContain("ImgAbilityInUseMeter", Screen());
        Assert.Null(UnityEngine.Object.FindObjectOfType<Laser>());
        Assert.Contains("TxtAbilityCooldown", Screen());
        AssertNoExceptions();
    }

    [Fact]
    public void Audio_TheSkillsLoopingSoundStopsWhenTheSkillEnds()
    {
        // Phase; a missile fired meanwhile starts sounds of its own (the button's click, the shot).
        StartRun(202);
        Skill skill = ThePlayer.pCurrentSuit._skill;
        Func<bool> looping = () => AudioManager.pInstance.GetComponents<AudioSource>()
            .Any(s => s.isPlaying && s.loop && s.clip == skill._effectSfx);
        Engine.Tap("BtnAbility");
        Engine.Frame();
        Assert.True(looping());
        Tap("BtnMissile");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Missile>());
        Assert.True(PlayUntil(() => skill.pCooldownTimer > 0, skill.pAbilityDuration));
        Assert.False(looping());
        Assert.Contains(AudioManager.pInstance.GetComponents<AudioSource>(), s => s.isPlaying && s.loop);
    }

    [Theory]
    [InlineData(205, 0)]    // Shield: no harm, and the barrier stays
    [InlineData(208, 25)]   // Midas touch: no gold from it, and it hurts
    public void Skill_AnObstacleThatStaysOnHitIsNotBrokenByShieldOrMidas(int suitId, float damage)
    {
        StartRun(suitId);
        OpenCheats();
        Click("Asteroid");
        Click("Blockade");
        Blockade blockade = Spawn<Blockade>("Spawn Entity");
        Assert.True(PlayUntil(() => Ahead(blockade) < 10, 10));
        Engine.Tap("BtnAbility");
        float health = ThePlayer.pCurrentHealth;
        int coins = InventoryManager.pInstance.GetNumCoins();
        Assert.True(PlayUntil(() => Ahead(blockade) < -2, 5));
        Assert.True(ThePlayer.pCurrentSuit._skill.pIsActive);
        Assert.Equal(damage, health - ThePlayer.pCurrentHealth, 1.5f);
        Assert.Equal(coins, InventoryManager.pInstance.GetNumCoins());
    }

    [Fact]
    public void ItemData_AnUnknownIdAnswersWithItsNotFoundValues()
    {
        Boot();
        Assert.Null(ItemData.GetItem(999));
        Assert.Equal(-1, ItemData.GetCategory(999));
        Assert.Equal(-1, ItemData.GetCost(999));
        Assert.Equal(-1, ItemData.GetMaxCount(999));
        Assert.Null(ItemData.GetParam(999, "Upgrade1_Cost"));
        Assert.Null(ItemData.GetParam(14, "NoSuchKey"));
        // The missile item has no params at all.
        Assert.Null(ItemData.GetParam(104, "Upgrade1_Cost"));
        Assert.Equal("Invalid Item Id", ItemData.GetResPath(999));
        // An upgrade with no entry counts as maxed out.
        Assert.Equal(-1, Skill.GetNextUpgradeCost(999));
    }
}
