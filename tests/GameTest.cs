using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh app for each test: the stand-in reset, the save file in a temporary folder, the game's
// statics back to their defaults; then scene 0 through the start's own builder.
public abstract class GameTest : IDisposable
{
    protected readonly string SavePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    // The game's statics as their type initializers leave them, taken before any test runs.
    static readonly Dictionary<FieldInfo, object> InitialStatics = typeof(GameManager).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    protected GameTest()
    {
        Host.Reset();
        ObscuredPrefs.SavePath = SavePath;
        foreach (KeyValuePair<FieldInfo, object> field in InitialStatics)
        {
            field.Key.SetValue(null, field.Value);
        }
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        File.Delete(SavePath);
    }

    protected void Launch()
    {
        Program.Register();
        Host.Boot(0);
    }

    // Runs the host's commands in turn and returns all that they printed.
    protected static string Do(params string[] commands)
    {
        return string.Join("\n", commands.Select(Host.Execute));
    }

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    // A returning player's save: both tutorials done, the title seen once this session, so a run
    // starts from the lobby's tap-to-start.
    protected void LaunchReturning(double gold = 0)
    {
        ObscuredPrefs.SetDouble("0", gold);
        ObscuredPrefs.SetInt("1", -1);
        ObscuredPrefs.SetBool("0tutorial", true);
        ObscuredPrefs.SetBool("1tutorial", true);
        Launch();
        Do("click TitlePanel", "wait 1");
    }
}
