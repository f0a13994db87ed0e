using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh launch: the Unity stand-in reset, the game's shared state and static
/// events cleared, a SoundManager with its sources, and what is printed kept in Log.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    protected readonly SoundManager sound;

    protected GameTest()
    {
        Host.Reset();
        Console.SetOut(output);
        GameConstants.currentLevel = 0;
        GameConstants.levelFailed = GameConstants.levelComplete = GameConstants.PlayLevel = GameConstants.TakeToSs = false;
        GameConstants.takeToMm = GameConstants.isWatchVideoLevel = GameConstants.unlockNextLevel = false;
        sound = Make<SoundManager>("Sound", s =>
        {
            foreach (var f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
                f.SetValue(s, s.gameObject.AddComponent<AudioSource>());
        });
    }

    public void Dispose()
    {
        Host.Reset();
        foreach (var f in typeof(SoundManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
    }

    protected string Log => output.ToString();

    /// <summary>A new object, active unless said otherwise.</summary>
    protected static GameObject Obj(string name = "obj", bool active = true, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>A script on a new object, its fields set before Awake as a scene sets them.</summary>
    protected static T Make<T>(string name = "obj", Action<T> setup = null, Transform parent = null) where T : MonoBehaviour, new()
    {
        var go = Obj(name, false, parent);
        var script = go.AddComponent<T>();
        setup?.Invoke(script);
        go.SetActive(true);
        return script;
    }
}
