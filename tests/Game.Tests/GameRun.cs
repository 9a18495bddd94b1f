using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game on the engine stand-in the way the host does, on a fresh save folder, and keeps the engine's log;
/// plays a run as a player does, with the debug console and its cheat panel (which drops boxes, obstacles and bosses
/// at the spawn area's centre, in the suit's lane).
/// </summary>
public abstract class GameRun : IDisposable
{
    protected readonly string mSaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> mLog = new List<string>();

    protected void Boot(bool firstLaunchDone = true)
    {
        LeaveRun();
        // The game's static debug flags start off, as in a new process.
        Console._isGodModeOn = false;
        InputManager._enableAccelerometer = false;
        Engine.Reset();
        Engine.SaveFolder = mSaveFolder;
        Engine.Log = line => mLog.Add(line);
        Engine.LoadScene("Boot");
        Engine.Seconds(1);
        if (firstLaunchDone)
        {
            while (Engine.Tap("BtnNext")) Engine.Frame();
            Engine.Tap("BtnClose");
            Engine.Seconds(0.5f);
        }
    }

    protected string Screen()
    {
        return Engine.DescribeScreen();
    }

    protected static LevelManager Level
    {
        get { return GameManager.pInstance.pLevelManager; }
    }

    protected static Player ThePlayer
    {
        get { return Level.pPlayerController; }
    }

    protected static InventoryManager Inventory
    {
        get { return InventoryManager.pInstance; }
    }

    /// <summary>Taps a widget the player can reach, then lets a frame pass.</summary>
    protected static void Tap(string widget)
    {
        Assert.True(Engine.Tap(widget), widget);
        Engine.Frame();
    }

    /// <summary>Boots, wears the suit (201, the first, unless told) as the suit screen's equip does, and plays.</summary>
    protected void StartRun(int suitId = 201)
    {
        Boot();
        PlayerData.pInstance.SetEquippedSuit(suitId);
        Play();
    }

    /// <summary>From the menu into play: the suit drops, the level loads, the first run's joystick help is closed,
    /// the countdown ends.</summary>
    protected static void Play()
    {
        LoadLevel();
        Engine.Tap("BtnClose");
        Assert.True(PlayUntil(() => Level.pIsPlaying, 5));
    }

    /// <summary>BtnStartGame, then frames until the level has started up.</summary>
    protected static void LoadLevel()
    {
        Tap("BtnStartGame");
        for (int i = 0; i < 600 && !LevelManager.pIsReady; i++) Engine.Frame();
        Engine.Frame();
        Assert.True(LevelManager.pIsReady);
    }

    /// <summary>Plays frames until done() holds or the time is up; tells whether it holds.</summary>
    protected static bool PlayUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Engine.FixedStep)
        {
            Engine.Frame();
        }
        return done();
    }

    /// <summary>Plays until the entity is gone; gives how much each value changed in its last frame.</summary>
    protected static float[] UntilGone(Entity entity, params Func<float>[] values)
    {
        float[] before = values.Select(v => v()).ToArray();
        for (int i = 0; i < 900 && entity != null; i++)
        {
            before = values.Select(v => v()).ToArray();
            Engine.Frame();
        }
        Assert.True(entity == null);
        return values.Select((v, i) => v() - before[i]).ToArray();
    }

    /// <summary>How far ahead of the suit (along the flight) an object is.</summary>
    protected static float Ahead(Component c)
    {
        return c.transform.position.z - ThePlayer.transform.position.z;
    }

    protected static void OpenConsole()
    {
        Engine.PressKey(KeyCode.BackQuote);
        Engine.Frame();
    }

    /// <summary>Types into the open console's field and presses Process.</summary>
    protected static void Command(string text)
    {
        Engine.TypeText(text);
        Engine.Frame();
        Click("Process");
    }

    /// <summary>Opens the console, runs the command and closes the console.</summary>
    protected static void EnterCommand(string text)
    {
        OpenConsole();
        Command(text);
        Engine.PressKey(KeyCode.BackQuote);
        Engine.Frame();
    }

    /// <summary>Types "cheats" into the console, which closes it for the cheat panel.</summary>
    protected static void OpenCheats()
    {
        OpenConsole();
        Command("cheats");
    }

    /// <summary>Clicks a GUI caption and looks at the next frame (the GUI draws a click's outcome a frame late).</summary>
    protected static void Click(string caption)
    {
        Engine.ClickCaption(caption);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>The one entity of type T that a click on the panel's caption puts in the level.</summary>
    protected static T Spawn<T>(string caption) where T : Entity
    {
        T[] before = EntitySpawner.pParentTransform.GetComponentsInChildren<T>();
        Engine.ClickCaption(caption);
        Engine.Frame();
        return EntitySpawner.pParentTransform.GetComponentsInChildren<T>().Except(before).Single();
    }

    protected void AssertNoExceptions()
    {
        Assert.DoesNotContain(mLog, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]") || l.StartsWith("[Assert]"));
    }

    // A run is left the way the game leaves it, so the HUD's static subscriptions end with it.
    private static void LeaveRun()
    {
        if (GameManager.pInstance != null && GameManager.pInstance.pLevelManager != null)
        {
            GameManager.pInstance.QuitCurrentLevel();
            Engine.Frames(2);
        }
    }

    public void Dispose()
    {
        LeaveRun();
        Engine.Reset();
        try { Directory.Delete(mSaveFolder, true); } catch (IOException) { }
    }
}
