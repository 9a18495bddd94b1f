using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// J10: boss battles. Bosses are queued as the game queues them (the cheat panel's Spawn Entity, or the level's
/// BossSpawner) and come once the screen is clear; the suit's laser and missiles and the boss's attacks meet through
/// physics.
/// </summary>
public class BossTests : GameRun
{
    private static Boss TheBoss()
    {
        return Object.FindObjectOfType<Boss>();
    }

    /// <summary>Chooses the boss in the panel's entity list and queues it; gives it once it has come.</summary>
    private static Boss QueueBoss(string name)
    {
        Click("Asteroid");
        Click(name);
        Engine.ClickCaption("Spawn Entity");
        Assert.True(PlayUntil(() => TheBoss() != null, 15));
        return TheBoss();
    }

    /// <summary>
    /// Keeps level with the boss; in line, turns the laser on it and fires missiles when ready; true once the boss
    /// is beaten.
    /// </summary>
    private static bool Fight(Boss boss)
    {
        if (boss.pCurrentState == BossState.DESTROYED)
        {
            return true;
        }
        float dy = boss.transform.position.y - ThePlayer.transform.position.y;
        CrossPlatformInputManager.SetAxis("Vertical", Mathf.Clamp(dy * 2, -1, 1));
        if (Mathf.Abs(dy) < 0.5f)
        {
            Engine.PressKey(KeyCode.Space);
            if (ThePlayer.CanUseMissile() && InventoryManager.pInstance.GetNumMissiles() > 0)
            {
                Engine.Tap("BtnMissile");
            }
        }
        return false;
    }

    private static float BossMeter()
    {
        return Level._hud._bossHealthUI.Find("ImgBossHealthFill").localScale.x;
    }

    [Fact]
    public void J10_ABossComesAfterItsPickupsFightsIsBeatenPaysAndTheWarpDriveFollows()
    {
        // In the Laser suit: its beam burns the throwing stars and the boss.
        StartRun(204);
        OpenCheats();

        Boss boss = QueueBoss("Samurai");
        Engine.Frame();
        Assert.Equal(BossState.WAIT, boss.pCurrentState);
        Assert.Equal(3, Object.FindObjectOfType<PreBattlePickups>().GetComponentsInChildren<MysteryBox>().Length);
        Vector3 waitingAt = boss.transform.position;
        Assert.True(PlayUntil(() => boss.pCurrentState != BossState.WAIT, 6));
        Assert.Equal(waitingAt, boss.transform.position);
        Assert.DoesNotContain("ImgBossHealthFill", Screen());

        // It flies in, shows its meter, patrols up or down, then attacks.
        Assert.True(PlayUntil(() => boss.pCurrentState == BossState.IDLE, 10));
        Engine.Frame();
        Assert.Contains("ImgBossIcon", Screen());
        Assert.Contains("ImgBossHealthFill", Screen());
        Assert.True(PlayUntil(() => boss.pCurrentState == BossState.PATROL, 3));
        float y = boss.transform.position.y;
        Assert.True(PlayUntil(() => boss.pCurrentState == BossState.ATTACK, 4));
        Assert.NotEqual(y, boss.transform.position.y);
        Assert.True(PlayUntil(() => GameObject.Find("Shuriken(Clone)") != null || Object.FindObjectOfType<SamuraiClusterRocket>() != null, 3));

        int coins = InventoryManager.pInstance.GetNumCoins();
        float meter = 1;
        Assert.True(PlayUntil(() =>
        {
            if (boss.pCurrentState != BossState.DESTROYED) meter = BossMeter();
            return Fight(boss);
        }, 25));
        // The HUD's meter went down with the boss's health.
        Assert.InRange(meter, 0, 0.3f);
        Assert.Equal(coins + boss._coinRewardDefeat, InventoryManager.pInstance.GetNumCoins());
        Assert.Contains("\"" + boss._coinRewardDefeat + " Coins\"", Screen());
        Engine.Frame();
        Assert.DoesNotContain("ImgBossHealthFill", Screen());

        // The beaten boss sinks out of sight, then the warp drive comes.
        Assert.True(PlayUntil(() => Object.FindObjectOfType<WarpDrive>() != null, 10));
        Assert.True(boss == null);
        AssertNoExceptions();
    }

    [Fact]
    public void J10_ABossNotBeatenInItsBattleTimeLeavesAndPaysItsEvadeReward()
    {
        StartRun();
        OpenCheats();
        // God mode, so the run outlasts the battle.
        Click("God Mode : Off");
        Boss boss = QueueBoss("PirateShip");
        Assert.True(PlayUntil(() => boss.pCurrentState == BossState.IDLE, 15));

        // Its EMP missiles home in on the suit.
        int coins = InventoryManager.pInstance.GetNumCoins();
        float battle = 0;
        bool emp = false;
        Assert.True(PlayUntil(() =>
        {
            emp |= ModifierController.pInstance.HasActiveModifier(ModifierType.EMP);
            battle += Engine.FixedStep;
            return boss.pCurrentState == BossState.LEAVE_BATTLE;
        }, boss._battleTime + 1));
        Assert.True(emp);
        Assert.Equal(boss._battleTime, battle, 0.1f);
        Assert.Equal(coins + boss._coinRewardEvade, InventoryManager.pInstance.GetNumCoins());
        Assert.Contains("\"" + boss._coinRewardEvade + " Coins\"", Screen());
        Engine.Frame();
        Assert.DoesNotContain("ImgBossHealthFill", Screen());

        // It flies back out; an evaded boss leaves no warp drive behind.
        Assert.True(PlayUntil(() => boss == null, 10));
        Engine.Seconds(3);
        Assert.Null(Object.FindObjectOfType<WarpDrive>());
        AssertNoExceptions();
    }

    [Fact]
    public void BossSpawner_SendsTheFirstBossOfItsSequenceOnceTheRunIsAMinuteOld()
    {
        StartRun();
        OpenCheats();
        Click("God Mode : Off");
        Assert.True(PlayUntil(() => TheBoss() != null, 75));
        Assert.True(Level.pElapsedTime >= 60);
        Assert.IsType<Samurai>(TheBoss());
    }

    [Fact]
    public void Boss_ComesOnlyToAClearScreenAndHoldsBackOtherSpawnsMeanwhile()
    {
        StartRun();
        OpenCheats();
        Obstacle asteroid = Spawn<Obstacle>("Spawn Entity");
        Click("Asteroid");
        Click("Samurai");
        Engine.ClickCaption("Spawn Entity");
        Engine.Frame();
        Entity[] before = Level._entityManager.pActiveEntities.ToArray();
        Assert.True(PlayUntil(() => asteroid == null || TheBoss() != null, 8));
        Assert.Null(TheBoss());
        Assert.All(Level._entityManager.pActiveEntities, e => Assert.Contains(e, before));
        Assert.True(PlayUntil(() => TheBoss() != null, 8));
        Assert.Single(Level._entityManager.pActiveEntities);
    }

    [Fact]
    public void Boss_TakesNoDamageWhileWaitingForItsPickups()
    {
        StartRun();
        OpenCheats();
        Boss boss = QueueBoss("Samurai");
        Engine.Tap("BtnMissile");
        Engine.Frame();
        Missile missile = Object.FindObjectOfType<Missile>();
        Assert.NotNull(missile);
        Assert.True(PlayUntil(() => missile == null, 4));
        Assert.Equal(BossState.WAIT, boss.pCurrentState);
        Assert.Equal(boss._hitpoints, boss.pCurrentHealth);
    }

    [Fact]
    public void Boss_ADeathAfterItIsBeatenAndARevivePayOnce_TheWarpDriveComes_TheNextBossMeterFallsFromFull()
    {
        Boot();
        EnterCommand("addgems 5");
        PlayerData.pInstance.SetEquippedSuit(204);
        Play();
        OpenCheats();
        Boss boss = QueueBoss("Samurai");
        Assert.True(PlayUntil(() => Fight(boss), 40));
        CrossPlatformInputManager.SetAxis("Vertical", 0);

        // Asteroids bring the suit down while the beaten boss sinks; the revive leaves its reward as it was.
        Click("Samurai");
        Click("Asteroid");
        for (int i = 0; i < 13; i++) Spawn<Obstacle>("Spawn Entity");
        for (int i = 0; i < 300 && ThePlayer.pCurrentHealth > 0; i++) Engine.Frame();
        Engine.Frame();
        int coins = InventoryManager.pInstance.GetNumCoins();
        Engine.Tap("BtnUseGem");
        Engine.Frame();
        Assert.Equal(BossState.DESTROYED, boss.pCurrentState);
        Assert.Equal(coins, InventoryManager.pInstance.GetNumCoins());
        Assert.True(PlayUntil(() => Object.FindObjectOfType<WarpDrive>() != null, 20));

        // The next boss's first hit takes its meter down from full.
        Click("Asteroid");
        Click("PirateShip");
        Engine.ClickCaption("Spawn Entity");
        Assert.True(PlayUntil(() => TheBoss() != null && TheBoss().pCurrentState == BossState.IDLE, 40));
        boss = TheBoss();
        Assert.True(PlayUntil(() => Fight(boss) || boss.pCurrentHealth < boss._hitpoints, 25));
        Assert.InRange(BossMeter(), 0.5f, 1);
        AssertNoExceptions();
    }
}
