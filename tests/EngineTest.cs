using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of the tests: a fresh engine (no objects, clock at zero, tweens dropped), a fresh
/// persistentDataPath, quiet log; the log lines are kept in Log.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    readonly string dataDir;

    protected EngineTest()
    {
        PlayerLoop.Reset();
        Application.printLog = false;
        dataDir = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = dataDir;
        Application.logMessageReceivedThreaded += OnLog;
    }

    void OnLog(string text, string stack, LogType type) { Log.Add(text); }

    public void Dispose()
    {
        Application.logMessageReceivedThreaded -= OnLog;
        PlayerLoop.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }

    /// <summary>Builds objects as a scene load does: Awake/OnEnable run after the fields are set.</summary>
    protected static void Build(Action build)
    {
        PlayerLoop.BeginBuild();
        try { build(); } finally { PlayerLoop.EndBuild(); }
    }

    protected static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
    protected static T AddUI<T>(string name) where T : Component { return GameObject.CreateUI(name).AddComponent<T>(); }

    /// <summary>Runs whole frames until the clock reaches t seconds.</summary>
    protected static void RunTo(float t) { while (Time.time < t - 1e-4f) PlayerLoop.Step(); }

    protected static void NoExceptions() { Assert.Empty(PlayerLoop.Exceptions); }

    /// <summary>Starts the game as the player does and runs past the start screen and the main start-up.</summary>
    protected static void StartGame(float _until = 12f)
    {
        Scenes.Start();
        RunTo(_until);
    }
}
