using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A run (J3), coins (J5), obstacles (J6), missiles (J7) and the wormhole (J11), with the spawning rules they rest on.
/// Entities are put in the suit's lane (the spawn area's centre) by the cheat panel or as the level's spawners place
/// them, and the engine's physics delivers the hits.
/// </summary>
public class RunTests : GameRun
{
    private static EntitySpawner Spawner(string name)
    {
        return GameObject.Find(name).GetComponent<EntitySpawner>();
    }

    /// <summary>
    /// A copy of the prefab at the spawn area's centre (the suit's lane), made and registered with the level's
    /// EntityManager as the spawners make theirs: an entity as EntitySpawner does (its lane blocked, its weight
    /// counted), or a coin group's coins or a gem as CoinSpawner and GemBlockSpawner do (neither).
    /// </summary>
    private static GameObject Place(Component prefab, bool blockSpawnArea = true)
    {
        EntityManager manager = Level._entityManager;
        GameObject obj = Object.Instantiate(prefab.gameObject, SpawnArea.INVALID_SPAWN_LOCATION, prefab.transform.rotation);
        obj.transform.parent = EntitySpawner.pParentTransform;
        obj.transform.position = manager._spawnArea._centerSpawnPosition;
        Entity[] entities = blockSpawnArea ? new[] { obj.GetComponent<Entity>() } : obj.GetComponentsInChildren<Entity>();
        foreach (Entity entity in entities)
        {
            entity.Init();
            manager.OnEntitySpawn(entity, blockSpawnArea);
        }
        return obj;
    }

    private static Entity[] Entities()
    {
        return EntitySpawner.pParentTransform.GetComponentsInChildren<Entity>();
    }

    /// <summary>An EventTracker (as achievements use) for these obstacle ids; the list counts its updates.</summary>
    private static List<int> Track(EventTracker.EventType type, params int[] items)
    {
        List<int> counts = new List<int>();
        EventTracker tracker = new EventTracker { _type = type, _items = items.ToList(), _count = 1000 };
        tracker.Init(t => { });
        tracker.ListenForEventUpdates((t, steps, progress) => counts.Add(steps));
        return counts;
    }

    private static float HealthMeter()
    {
        return GameObject.Find("ImgHealthFill").transform.localScale.x;
    }

    [Fact]
    public void J3_StartGameDropsTheSuitLoadsTheLevelAndPlaysAfterTheHelpAndCountdown()
    {
        Boot();
        float suitY = MainMenu.pInstance.pCurrentSuit.transform.localPosition.y;

        // The tap rebuilds the preview of the equipped suit: that one drops.
        Engine.Tap("BtnStartGame");
        Transform suit = MainMenu.pInstance.pCurrentSuit.transform;
        Engine.Seconds(0.3f);
        Animator door = GameObject.Find("TrapDoor").GetComponent<Animator>();
        Assert.Equal(Animator.StringToHash("doorOpen"), door.GetCurrentAnimatorStateInfo(0).shortNameHash);
        Assert.Contains("BtnStartGame: button (disabled)", Screen());
        Engine.Seconds(1);
        Assert.True(suit.localPosition.y < suitY - 1);

        for (int i = 0; i < 600 && !LevelManager.pIsReady; i++) Engine.Frame();
        Engine.Frame();
        Assert.Equal(GameState.PLAYING, GameManager.pInstance.pCurrentGameState);
        Assert.Contains("[JoystickHelp]", Screen());
        Assert.Contains("[HUD]", Screen());
        Engine.Seconds(2);
        Assert.False(Level.pCountdownActive);
        Assert.False(Level.pIsPlaying);

        Engine.Tap("BtnClose");
        Engine.Frame();
        Assert.DoesNotContain("[JoystickHelp]", Screen());
        Assert.True(Level.pCountdownActive);
        Assert.Contains("  Countdown", Screen());
        Engine.Seconds(2.5f);
        Assert.False(Level.pIsPlaying);

        Engine.Seconds(1);
        Assert.True(Level.pIsPlaying);
        Assert.DoesNotContain("  Countdown", Screen());
        Assert.Equal(ThePlayer.pCurrentSuit._health, ThePlayer.pCurrentHealth);
        Assert.Equal(1f, HealthMeter());
        Assert.Equal(ThePlayer._startingMissileCount, InventoryManager.pInstance.GetNumMissiles());
        Assert.Contains("TxtMissileCount: \"" + ThePlayer._startingMissileCount + "\"", Screen());
        Engine.Seconds(1);
        Assert.True(Level.pDistanceCovered > 0);
        Assert.DoesNotContain("TxtDistance: \"0\"", Screen());
        AssertNoExceptions();
    }

    [Fact]
    public void J5_CoinsGemsAndChestsFlownIntoAddToTheLevelTheHudAndTheInventory()
    {
        StartRun();

        // A coin line as CoinSpawner places it, a gem as GemBlockSpawner places its blocks' gems, a chest as
        // ChestSpawner places it; each in the suit's lane, one after the other.
        List<Entity> mine = new List<Entity>();
        mine.AddRange(Place(((CoinSpawner)Spawner("CoinSpawner"))._coinGroups[0], false).GetComponentsInChildren<Coin>());
        Engine.Seconds(1.5f);
        mine.Add(Place(Spawner("GemBlockSpawner")._spawnInfo._tiers[0]._entities[0], false).GetComponent<Coin>());
        Engine.Seconds(0.5f);
        mine.Add(Place(Spawner("ChestSpawner")._spawnInfo._tiers[0]._entities[0]).GetComponent<CoinChest>());

        foreach (Entity entity in mine.OrderBy(e => e.transform.position.z).ToList())
        {
            int value = entity is Coin ? ((Coin)entity)._coinValue : ((CoinChest)entity)._coinValue;
            float[] gained = UntilGone(entity, () => InventoryManager.pInstance.GetNumCoins());
            Assert.Equal(value, gained[0]);
        }

        // A first run on a new save: the inventory holds just what this run collected.
        Assert.True(Level.pCoinsCollected >= 8 + 5 + 50);
        Assert.Equal(InventoryManager.pInstance.GetNumCoins(), Level.pCoinsCollected);
        Assert.Contains("TxtCoins: \"" + Level.pCoinsCollected + "\"", Screen());
        AssertNoExceptions();
    }

    [Fact]
    public void J6_AnObstacleHitHurtsShakesAndRegens_APassedOneIsEvaded_DeathStopsPlayAndSpawning()
    {
        StartRun();
        OpenCheats();
        List<int> collided = Track(EventTracker.EventType.COLLIDE, 701);
        List<int> evaded = Track(EventTracker.EventType.EVADE, 701);

        // Steered out of the lane, the suit lets an asteroid pass: the boundary removes it and it counts as evaded.
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Engine.Seconds(0.5f);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Obstacle rock = Spawn<Obstacle>("Spawn Entity");
        float health = ThePlayer.pCurrentHealth;
        float[] change = UntilGone(rock, () => evaded.Count, () => collided.Count);
        Assert.Equal(new float[] { 1, 0 }, change);
        Assert.True(ThePlayer.pCurrentHealth >= health);
        Assert.DoesNotContain(rock, Level._entityManager.pActiveEntities);

        // Back in the lane, the next one hits: its damage, a screen shake, the HUD meter falls; then regen.
        CrossPlatformInputManager.SetAxis("Vertical", -1);
        Engine.Seconds(0.5f);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        rock = Spawn<Obstacle>("Spawn Entity");
        float damage = rock._damage;
        change = UntilGone(rock, () => ThePlayer.pCurrentHealth, () => collided.Count, () => evaded.Count);
        Assert.Equal(new float[] { -damage, 1, 0 }, change);
        Assert.NotNull(Camera.main.GetComponent<ShakingObject>());
        health = ThePlayer.pCurrentHealth;
        Engine.Seconds(1.5f);
        Assert.True(HealthMeter() < 1f);
        Assert.True(ThePlayer.pCurrentHealth > health);

        // Asteroids one after another wear the health down: play and spawning stop.
        for (int i = 0; i < 8; i++) Spawn<Obstacle>("Spawn Entity");
        for (int i = 0; i < 300 && ThePlayer.pCurrentHealth > 0; i++) Engine.Frame();
        Engine.Frame();
        Assert.Contains("[ReviveScreen]", Screen());
        Assert.False(Level.pIsPlaying);
        Assert.False(Level.CanAllowSpawn());
        Entity[] atDeath = Entities();
        Engine.Seconds(4);
        Assert.Empty(Entities().Except(atDeath));
        Assert.Equal(0f, HealthMeter(), 2);
        AssertNoExceptions();
    }

    [Fact]
    public void J7_AMissileDestroysAnObstacleOfItsDamage_HurtsAStrongerOne_HudShowsCountAndCooldown()
    {
        StartRun();
        List<int> destroyed = Track(EventTracker.EventType.DESTROY, 701, 702);
        EntitySpawner obstacles = Spawner("ObstacleSpawner");

        Obstacle rock = Place(obstacles._spawnInfo._tiers[0]._entities[0]).GetComponent<Obstacle>();
        for (int i = 0; i < 300 && rock.transform.position.z > 15; i++) Engine.Frame();
        Assert.Contains("TxtMissileCount: \"3\"", Screen());
        Engine.Tap("BtnMissile");
        Engine.Frame();
        Missile missile = Object.FindObjectOfType<Missile>();
        float z = missile.transform.position.z;
        Engine.Frame();
        Assert.True(missile.transform.position.z > z);
        string hud = Screen();
        Assert.Contains("TxtMissileCount: \"2\"", hud);
        Assert.Contains("BtnMissile: button (disabled)", hud);
        Assert.Contains("ImgMissileCooldown", hud);
        Assert.Matches("TxtMissileCooldown: \"(2.0|1.9)\"", hud);

        Assert.Equal(rock._hitpoints, missile._damage);
        Assert.Equal(new float[] { 1 }, UntilGone(rock, () => destroyed.Count));
        Assert.True(missile == null);

        Engine.Seconds(2);
        Assert.DoesNotContain("ImgMissileCooldown", Screen());
        Assert.Contains("BtnMissile: button\n", Screen());

        // A blockade has twice the hit points: one missile halves them and it flies on.
        Blockade blockade = Place(obstacles._spawnInfo._tiers[1]._entities[0]).GetComponent<Blockade>();
        for (int i = 0; i < 300 && blockade.transform.position.z > 15; i++) Engine.Frame();
        Engine.Tap("BtnMissile");
        Engine.Frame();
        missile = Object.FindObjectOfType<Missile>();
        for (int i = 0; i < 60 && missile != null; i++) Engine.Frame();
        Assert.True(missile == null);
        Assert.True(blockade != null);
        Assert.Equal(blockade._hitpoints - 50, blockade.pCurrentHealth);
        Assert.Single(destroyed);
        Assert.Contains("TxtMissileCount: \"1\"", Screen());
        AssertNoExceptions();
    }

    [Fact]
    public void J11_TheWarpDriveLeadsThroughTheWormholeToANewBackgroundAndBackToPlay()
    {
        StartRun();
        Renderer backdrop = GameObject.Find("Backdrop").GetComponent<Renderer>();
        Vector3 cameraPos = Camera.main.transform.position;
        WormholeTransition wormhole = Object.FindObjectOfType<WormholeTransition>();

        // What a beaten boss does: the warp drive queues and enters once the level is clear.
        Level._entityManager.SpawnWarpDrive();
        for (int i = 0; i < 900 && !wormhole.pIsActive; i++) Engine.Frame();
        Assert.True(wormhole.pIsActive);
        Assert.False(Level.CanAllowSpawn());
        Engine.Frame();
        Assert.Empty(Entities());
        Engine.Seconds(1.5f);
        Assert.DoesNotContain("[HUD]", Screen());
        Assert.Contains("SpaceBackground01", backdrop.sharedMaterial.name);

        for (int i = 0; i < 900 && wormhole.pIsActive; i++) Engine.Frame();
        Assert.False(wormhole.pIsActive);
        Assert.Contains("SpaceBackground02", backdrop.sharedMaterial.name);
        Assert.Contains("[HUD]", Screen());
        // Back at the play pose (the first commit's exit lerp stops short of its end, at t ~0.97).
        Assert.True(Vector3.Distance(cameraPos, Camera.main.transform.position) < 1);
        Assert.True(Level.CanAllowSpawn());
        float distance = Level.pDistanceCovered;
        Engine.Seconds(5);
        Assert.True(Level.pDistanceCovered > distance);
        Assert.NotEmpty(Entities());
        AssertNoExceptions();
    }

    // ---- The rules the jobs rest on ----

    [Fact]
    public void Revive_EntitiesDroppedGiveTheirSpawnWeightBack_SoObstaclesKeepSpawning()
    {
        Boot();
        EnterCommand("addgems 5");
        Play();
        OpenCheats();

        // More asteroids than the health takes: those left in the lane at death fill the level's spawn weight.
        for (int i = 0; i < 13; i++) Spawn<Obstacle>("Spawn Entity");
        for (int i = 0; i < 300 && ThePlayer.pCurrentHealth > 0; i++) Engine.Frame();
        Engine.Frame();
        Assert.True(Entities().OfType<Obstacle>().Count() >= Level._entityManager._maxSpawnWeight);

        Engine.Tap("BtnUseGem");
        Engine.Frame();
        Assert.True(Level.pIsPlaying);
        Entity[] atRevive = Entities();
        bool spawned = false;
        for (int i = 0; i < 300 && !spawned; i++)
        {
            Engine.Frame();
            spawned = Entities().Except(atRevive).OfType<Obstacle>().Any();
        }
        Assert.True(spawned);
        AssertNoExceptions();
    }

    [Fact]
    public void SpawnWeight_IsAlwaysWhatTheLiveEntitiesWeigh_CoinsAndAWrecksPartsWeighNothing()
    {
        StartRun();
        EntityManager manager = Level._entityManager;

        // A coin block (its coins placed without weight) and a spaceship wreck (its parts registered without
        // weight, the wreck with it) come by among what the spawners send. An asteroid placed without blocking
        // its lane still weighs what it weighs, while it lives.
        Coin[] coins = Place(((CoinSpawner)Spawner("CoinSpawner"))._coinGroups[1], false).GetComponentsInChildren<Coin>();
        Entity wreck = null, rock = null;
        for (int i = 0; i < 600; i++)
        {
            if (i == 60) wreck = Place(Spawner("ObstacleSpawner")._spawnInfo._tiers[2]._entities[1]).GetComponent<SpaceShipPart>();
            if (i == 90) rock = Place(Spawner("ObstacleSpawner")._spawnInfo._tiers[0]._entities[0], false).GetComponent<Obstacle>();
            Engine.Frame();
            int live = manager.pActiveEntities.Sum(e => e._spawnWeight);
            Assert.True(manager.CanSpawn(manager._maxSpawnWeight - live));
            Assert.False(manager.CanSpawn(manager._maxSpawnWeight - live + 1));
        }
        Assert.True(wreck == null && rock == null && coins.All(c => c == null));
        AssertNoExceptions();
    }

    [Fact]
    public void Spawning_WaitsForTheHelpAndTheCountdown_ASecondRunHasNoHelp()
    {
        Boot();
        LoadLevel();
        Engine.Seconds(3);
        Assert.False(Level.CanAllowSpawn());
        Engine.Tap("BtnClose");
        Engine.Seconds(2.5f);
        Assert.True(Level.pCountdownActive);
        Assert.False(Level.CanAllowSpawn());
        Assert.Empty(Entities());
        Engine.Seconds(4);
        Assert.True(Level.CanAllowSpawn());
        Assert.NotEmpty(Entities());

        Engine.Tap("BtnPause");
        Engine.Frame();
        Engine.Tap("BtnHome");
        Engine.Seconds(1);
        LoadLevel();
        Assert.DoesNotContain("[JoystickHelp]", Screen());
        Assert.True(Level.pCountdownActive);
        Assert.False(Level.CanAllowSpawn());
        AssertNoExceptions();
    }

    [Fact]
    public void SpawnArea_AFullyBlockedBandGivesNoPlace_APlaceFitsOnlyTheGap_BlocksLiftAfterTheirDelay()
    {
        Boot();
        LoadLevel();
        EntityManager manager = Level._entityManager;
        SpawnArea area = manager._spawnArea;
        float min = area._centerSpawnPosition.y - area._spawnHeight / 2;
        float max = area._centerSpawnPosition.y + area._spawnHeight / 2;

        // Overlapping blocks, handed over out of order, leave only the top 1.5 units free.
        manager.BlockSpawnArea(new MinMax(min + 3, max - 1.5f));
        manager.BlockSpawnArea(new MinMax(min - 1, min + 4));
        for (int i = 0; i < 20; i++)
        {
            Vector3 place = manager.GetSpawnLocation(1);
            Assert.InRange(place.y, max - 1, max - 0.5f);
            Assert.Equal(area._centerSpawnPosition.z, place.z);
        }
        Assert.Equal(SpawnArea.INVALID_SPAWN_LOCATION, manager.GetSpawnLocation(2));
        Assert.InRange(manager.GetSpawnLocation(2, true).y, min + 1, max - 1);

        // A block held longer fills the gap; the first two lift after the level's delay, then it does.
        manager.BlockSpawnArea(new MinMax(max - 2, max + 1), 5);
        Assert.Equal(SpawnArea.INVALID_SPAWN_LOCATION, manager.GetSpawnLocation(0.1f));
        Engine.Seconds(2.5f);
        Assert.InRange(manager.GetSpawnLocation(1).y, min + 0.5f, max - 2.5f);
        Assert.Equal(SpawnArea.INVALID_SPAWN_LOCATION, manager.GetSpawnLocation(9));
        Engine.Seconds(3);
        Assert.InRange(manager.GetSpawnLocation(9).y, min + 4.5f, max - 4.5f);
        AssertNoExceptions();
    }

    [Fact]
    public void Background_ElementsThatLeaveAreReplaced_EachLayerKeepsItsCount()
    {
        StartRun();
        Transform background = GameObject.Find("Background").transform;
        BgElement[] first = background.GetComponentsInChildren<BgElement>();
        int count = Object.FindObjectOfType<BgController>()._layers.Sum(l => l._numElements);
        Assert.Equal(count, first.Length);

        Engine.Seconds(30);
        BgElement[] now = background.GetComponentsInChildren<BgElement>();
        Assert.Equal(count, now.Length);
        Assert.NotEmpty(now.Except(first));
        AssertNoExceptions();
    }
}
