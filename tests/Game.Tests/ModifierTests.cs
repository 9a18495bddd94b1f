/*
 * Drives the modifier system through the cheat panel: DropBox picks a modifier in the panel's
 * dropdown and spawns its mystery box in the suit's lane, and PickUpBox flies into it. Expected
 * durations, counts and percentages are read from each modifier's prefab, so the tests use the
 * same data as the game. The tests then play frame by frame to time effects, chase coins, measure
 * climb speed or spawn obstacles. They check rules such as one modifier of a kind at a time,
 * effects ending on death, and effects dropped on leaving the level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// J9: mystery boxes and the modifiers they give (each kind, coin multiplier, EMP, clear skies) and the rules
/// the modifier controller keeps (one of a kind, what an active one ignores, death, leaving the level).
/// </summary>
public class ModifierTests : GameRun
{
    /// <summary>
    /// Holds the caption the dropdown shows now, starting at the panel's default Magnet; DropBox
    /// must click this caption to open the list.
    /// </summary>
    private string mModifierCaption = "Magnet";

    /// <summary>Chooses the modifier in the cheat panel and drops its box in the suit's lane.</summary>
    private MysteryBox DropBox(string modifier)
    {
        Click(mModifierCaption);
        Click(modifier);
        // Without this update, the next DropBox would click a caption the panel no longer draws.
        mModifierCaption = modifier;
        return Spawn<MysteryBox>("Spawn Modifier");
    }

    /// <summary>Drops the modifier's box in the suit's lane and flies into it.</summary>
    private void PickUpBox(string modifier)
    {
        MysteryBox box = DropBox(modifier);
        // The box has eight seconds to reach the suit and vanish.
        Assert.True(PlayUntil(() => box == null, 8));
    }

    /// <summary>
    /// Chases the coins ahead (steering at the nearest) until done; gives the value of the coins the suit took
    /// (those gone while at the suit) and what the inventory gained meanwhile.
    /// </summary>
    private static (int, int) ChaseCoins(Func<bool> done, float seconds)
    {
        // taken adds up the values of coins that were within 1.5 units of the suit on the previous
        // frame and have since been destroyed.
        int start = InventoryManager.pInstance.GetNumCoins(), taken = 0;
        Dictionary<Coin, int> atSuit = new Dictionary<Coin, int>();
        PlayUntil(() =>
        {
            // A coin recorded at the suit last frame that now compares equal to null, as a
            // destroyed Unity object does, counts at its recorded value.
            taken += atSuit.Where(c => c.Key == null).Sum(c => c.Value);
            Coin[] coins = EntitySpawner.pParentTransform.GetComponentsInChildren<Coin>();
            atSuit = coins.Where(c => Mathf.Abs(Ahead(c)) < 1.5f).ToDictionary(c => c, c => c._coinValue);
            // The suit steers at the nearest coin ahead with the height gap doubled and clamped to
            // -1..1, so a coin 0.3 above gives an axis of 0.6.
            Coin next = coins.Where(c => Ahead(c) > 0).OrderBy(c => Ahead(c)).FirstOrDefault();
            float dy = next == null ? 0 : next.transform.position.y - ThePlayer.transform.position.y;
            CrossPlatformInputManager.SetAxis("Vertical", Mathf.Clamp(dy * 2, -1, 1));
            return done();
        }, seconds);
        // Returns the value of the coins taken and the inventory's gain over the same time.
        return (taken, InventoryManager.pInstance.GetNumCoins() - start);
    }

    /// <summary>The suit's climb in units per second over a few frames at full "Vertical" axis.</summary>
    private static float Climb()
    {
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        float y = ThePlayer.transform.position.y;
        Engine.Frames(3);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        // The height gained over 3 frames divided by 3 fixed steps gives units per second; the
        // axis is reset first, so later frames do not keep climbing.
        return (ThePlayer.transform.position.y - y) / (3 * Engine.FixedStep);
    }

    private static Modifier Kind(string prefab)
    {
        // The prefab holds the kind's configured values that the assertions compare against.
        return Resources.Load<GameObject>("Prefabs/Modifiers/" + prefab).GetComponent<Modifier>();
    }

    private static bool Active(ModifierType type)
    {
        return ModifierController.pInstance.HasActiveModifier(type);
    }

    [Theory]
    [InlineData("Magnet")]
    [InlineData("CoinMultiplier")]
    [InlineData("Health")]
    [InlineData("EnergyRefill")]
    [InlineData("Missiles")]
    [InlineData("Invincibility")]
    [InlineData("GameSpeed")]
    [InlineData("NoObstacles")]
    [InlineData("Freeze")]
    [InlineData("EMP")]
    [InlineData("ControlFlip")]
    public void J9_ABoxGivesItsModifierWithFloatingTextAndTheHudWarnsBeforeItEnds(string prefab)
    {
        StartRun();
        OpenCheats();
        Modifier kind = Kind(prefab);
        int missiles = InventoryManager.pInstance.GetNumMissiles();
        PickUpBox(prefab);
        Assert.Contains("\"" + kind._name + "\"", Screen());

        // Kinds that do not activate on collect add _count missiles to the inventory.
        if (!kind._activatesOnCollect)
        {
            // Missiles go to the inventory: no timed effect, no warning.
            Assert.Equal(missiles + kind._count, InventoryManager.pInstance.GetNumMissiles());
            Assert.Contains("TxtMissileCount: \"" + (missiles + kind._count) + "\"", Screen());
            Assert.False(Active(kind._type));
            Assert.DoesNotContain("ModifierAnim", Screen());
            AssertNoExceptions();
            return;
        }

        Assert.True(Active(kind._type));
        Assert.Contains("ModifierAnim", Screen());
        // The warning blinks (shows, hides) only in the effect's last second.
        float elapsed = 0, firstBlink = -1;
        // elapsed counts fixed steps while the modifier is active; firstBlink records the first
        // frame the warning is missing. The limit of duration plus one second leaves room for the
        // end.
        Assert.True(PlayUntil(() =>
        {
            if (!Active(kind._type)) return true;
            if (firstBlink < 0 && !Screen().Contains("ModifierAnim")) firstBlink = elapsed;
            elapsed += Engine.FixedStep;
            return false;
        }, kind._effectDuration + 1));
        Assert.Equal(kind._effectDuration, elapsed, 0.07f);
        Assert.InRange(firstBlink, kind._effectDuration - 1, kind._effectDuration);
        // One more frame lets the HUD hide the warning after the modifier ends.
        Engine.Frame();
        Assert.DoesNotContain("ModifierAnim", Screen());
        AssertNoExceptions();
    }

    [Fact]
    public void Audio_AModifierThatEndsStopsItsOwnSound_NotTheBoxPickupsStartedAfterIt()
    {
        StartRun();
        OpenCheats();
        // The pickup sound comes from the box prefab, the effect sound from the Health modifier
        // prefab.
        AudioClip pickup = Resources.Load<GameObject>("Prefabs/Entities/MysteryBox").GetComponent<MysteryBox>()._pickupSfx;
        PickUpBox("Health");
        Assert.True(PlayUntil(() => !Active(ModifierType.HEALTH), 1));
        // Every AudioSource on the manager is checked: the pickup clip still plays while the
        // Health effect clip has stopped.
        AudioSource[] channels = AudioManager.pInstance.GetComponents<AudioSource>();
        Assert.Contains(channels, s => s.isPlaying && s.clip == pickup);
        Assert.DoesNotContain(channels, s => s.isPlaying && s.clip == Kind("Health")._effectSfx);
    }

    [Fact]
    public void J9_ACoinMultiplierDoublesEachCoinsValueWhileItLasts()
    {
        StartRun();
        OpenCheats();
        PickUpBox("CoinMultiplier");
        (int taken, int gained) = ChaseCoins(() => !Active(ModifierType.COIN_MULTIPLIER), 12);
        // While the multiplier lasts, the inventory gains twice the value of the coins taken.
        Assert.True(taken > 0);
        Assert.Equal(2 * taken, gained);

        (taken, gained) = ChaseCoins(() => false, 8);
        // done is never true, so this chase runs the full 8 seconds after the multiplier, and the
        // gain equals the value taken.
        Assert.True(taken > 0);
        Assert.Equal(taken, gained);
        AssertNoExceptions();
    }

    [Fact]
    public void J9_AnEmpDrainsEnergySlowsSteeringAndBlocksAbilityAndMissiles()
    {
        StartRun();
        OpenCheats();
        // The climb speed before the EMP is the baseline.
        float speed = Climb();
        float energy = ThePlayer.pCurrentEnergy;
        int missiles = InventoryManager.pInstance.GetNumMissiles();
        PickUpBox("EMP");
        Engine.Frame();

        EMP emp = (EMP)Kind("EMP");
        // Energy drops by _energyDrainPercent of the suit's full energy, so 30 percent of 100
        // takes off 30; one regen amount is allowed as tolerance.
        Assert.Equal(energy - ThePlayer.pCurrentSuit._energy * emp._energyDrainPercent / 100, ThePlayer.pCurrentEnergy, ThePlayer.pCurrentSuit._energyRegen);
        // The climb speed is cut by _speedReductionPercent; for example, 50 percent of 10 leaves
        // 5.
        Assert.Equal(speed * (1 - emp._speedReductionPercent / 100), Climb(), 0.01f);
        Assert.Contains("ImgEmpAbility", Screen());
        Assert.Contains("ImgEmpMissile", Screen());
        Assert.Contains("BtnAbility: button (disabled)", Screen());
        Assert.Contains("BtnMissile: button (disabled)", Screen());
        // Space and the missile button are both tried while blocked; the skill stays off and no
        // missile is spent.
        Engine.PressKey(KeyCode.Space);
        Engine.Tap("BtnMissile");
        Engine.Frame();
        Assert.False(ThePlayer.pCurrentSuit._skill.pIsActive);
        Assert.Equal(missiles, InventoryManager.pInstance.GetNumMissiles());

        // Once the EMP ends, the climb returns to the baseline and Space activates the skill
        // again.
        Assert.True(PlayUntil(() => !Active(ModifierType.EMP), emp._effectDuration));
        Engine.Frame();
        Assert.Equal(speed, Climb(), 0.01f);
        Assert.DoesNotContain("ImgEmp", Screen());
        Engine.PressKey(KeyCode.Space);
        Engine.Frame();
        Assert.True(ThePlayer.pCurrentSuit._skill.pIsActive);
        AssertNoExceptions();
    }

    [Fact]
    public void J9_ClearSkiesBreaksTheAsteroidsAheadAndHoldsBackNewObstacles()
    {
        StartRun();
        OpenCheats();
        // The box is dropped first and the asteroid a second later, so the asteroid is still ahead
        // when the box is picked up.
        MysteryBox box = DropBox("NoObstacles");
        Engine.Seconds(1);
        Obstacle asteroid = Spawn<Obstacle>("Spawn Entity");
        float health = ThePlayer.pCurrentHealth;
        Assert.True(PlayUntil(() => box == null, 8));
        Engine.Frame();
        // The pickup destroys the asteroid that was already ahead.
        Assert.True(asteroid == null);
        Assert.True(Active(ModifierType.NO_OBSTACLES));

        // Obstacles present now are excluded; no new one may appear while the modifier lasts, and
        // health stays unchanged.
        Obstacle[] before = EntitySpawner.pParentTransform.GetComponentsInChildren<Obstacle>();
        Assert.True(PlayUntil(() => !Active(ModifierType.NO_OBSTACLES), 7));
        Assert.Empty(EntitySpawner.pParentTransform.GetComponentsInChildren<Obstacle>().Except(before));
        Assert.Equal(health, ThePlayer.pCurrentHealth);
        // Within six seconds after the end, new obstacles appear again.
        Assert.True(PlayUntil(() => EntitySpawner.pParentTransform.GetComponentsInChildren<Obstacle>().Except(before).Any(), 6));
        AssertNoExceptions();
    }

    [Theory]
    [InlineData("Magnet", "Magnet", false)]           // one of a kind at a time: the first one's time is not stretched
    [InlineData("Invincibility", "EMP", false)]       // invincibility shrugs off the bad ones
    [InlineData("Freeze", "Invincibility", true)]     // while other kinds run side by side
    public void Modifier_ASecondIsTakenOnlyIfNoActiveOneIgnoresItsKind(string first, string second, bool takesEffect)
    {
        StartRun();
        OpenCheats();
        MysteryBox firstBox = DropBox(first);
        Engine.Seconds(0.5f);
        // The second box, dropped half a second later, reaches the suit after the first.
        MysteryBox secondBox = DropBox(second);
        float sinceFirst = 0;
        Assert.True(PlayUntil(() =>
        {
            // sinceFirst counts time from the first box's pickup.
            if (firstBox == null) sinceFirst += Engine.FixedStep;
            return secondBox == null;
        }, 8));
        // The second box's floating text shows whether or not it takes effect.
        Assert.Contains("\"" + Kind(second)._name + "\"", Screen());
        // For different kinds, only whether the second one became active is checked.
        if (first != second)
        {
            Assert.Equal(takesEffect, Active(Kind(second)._type));
            return;
        }
        // For the same kind, the first effect must end close to its own duration after its pickup;
        // a timer stretched by the second box would miss the 0.25 tolerance.
        Assert.True(PlayUntil(() =>
        {
            sinceFirst += Engine.FixedStep;
            return !Active(Kind(first)._type);
        }, Kind(first)._effectDuration));
        Assert.Equal(Kind(first)._effectDuration, sinceFirst, 0.25f);
    }

    [Fact]
    public void Modifier_EndsWhenThePlayerDies()
    {
        StartRun();
        OpenCheats();
        PickUpBox("Magnet");
        // Seven asteroids, 0.3 seconds apart, wear the health down.
        for (int i = 0; i < 7; i++)
        {
            Spawn<Obstacle>("Spawn Entity");
            Engine.Seconds(0.3f);
        }
        Assert.True(PlayUntil(() => Screen().Contains("[ReviveScreen]"), 6));
        // The death ends the magnet and hides its warning.
        Assert.False(Active(ModifierType.MAGNET));
        Assert.DoesNotContain("ModifierAnim", Screen());
    }

    [Fact]
    public void Modifier_LeavingTheLevelDropsTheOnesStillRunning()
    {
        StartRun();
        OpenCheats();
        PickUpBox("EMP");
        Assert.True(Active(ModifierType.EMP));
        Engine.Tap("BtnPause");
        Engine.Frame();
        Engine.Tap("BtnHome");
        // Three seconds after Home from pause give the menu time to come back before the next
        // Play.
        Engine.Seconds(3);
        Play();
        Assert.False(Active(ModifierType.EMP));
        // The ability button is drawn enabled again, with no "(disabled)" suffix.
        Assert.Contains("BtnAbility: button\n", Screen());
        Engine.PressKey(KeyCode.Space);
        Engine.Frame();
        Assert.True(ThePlayer.pCurrentSuit._skill.pIsActive);

        // A new EMP in this run counts.
        OpenCheats();
        // The tracked caption is reset to Magnet, the caption the panel shows when it is opened in
        // this run.
        mModifierCaption = "Magnet";
        PickUpBox("EMP");
        Assert.True(Active(ModifierType.EMP));
    }

    [Fact]
    public void Box_PhasingThroughOneUsesItUpForNothing()
    {
        // This test uses suit 202, whose ability is used as the box comes close.
        StartRun(202);
        OpenCheats();
        MysteryBox box = DropBox("Magnet");
        Assert.True(PlayUntil(() => Ahead(box) < 8, 8));
        // The ability is used when the box is less than 8 units ahead.
        Engine.Tap("BtnAbility");
        Assert.True(PlayUntil(() => Ahead(box) < -2, 3));
        // Once the box is 2 units behind the suit, no magnet has started and no "Magnet" text was
        // shown, and the box object still exists.
        Assert.False(Active(ModifierType.MAGNET));
        Assert.DoesNotContain("\"Magnet\"", Screen());
        Assert.True(box != null);
    }
}
