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

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(mSaveFolder, true); } catch (IOException) { }
    }
}
