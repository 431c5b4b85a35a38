using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helpers: a fresh engine with its log captured, small scenes, and frames with input.
/// </summary>
public static class World
{
    public static StringWriter Log;

    static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "liftgame-prefs-" + Environment.ProcessId + ".txt");

    public static void Fresh()
    {
        Engine.Reset();
        File.Delete(PrefsFile);
        PlayerPrefs.FilePath = PrefsFile;
        UnityEngine.Random.InitState(1);
        Log = new StringWriter();
        Console.SetError(Log);
    }

    // The game scene as the example builds it.
    public static void Game()
    {
        Fresh();
        Scenes.Register();
        SceneManager.LoadScene(2);
        Engine.Frame();
    }

    public static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        return Make(name, x, y, z).AddComponent<T>();
    }

    public static Camera MainCamera()
    {
        Camera cam = Add<Camera>("Main Camera", 0, 0, -10);
        cam.tag = "MainCamera";
        return cam;
    }

    public static Collider Cube(GameObject go, float size)
    {
        Collider c = go.AddComponent<Collider>();
        c.size = new Vector3(size, size, size);
        return c;
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Frame();
        Input.ReleaseKey(key);
    }

    // Runs frames until the condition holds, at most the given seconds; returns whether it held.
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            if (condition())
            {
                return true;
            }
            Engine.Frame();
        }
        return condition();
    }

    public static string[] LogLines()
    {
        return Log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Vector3 d = expected - actual;
        Assert.True(d.x * d.x + d.y * d.y + d.z * d.z < 1e-4f, "expected " + expected + " but was " + actual);
    }
}
