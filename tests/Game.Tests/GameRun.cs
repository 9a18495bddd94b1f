using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game on the engine stand-in the way the host does, on a fresh save folder, and keeps the engine's log.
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
