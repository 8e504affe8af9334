// Stand-in for the Unity engine's scene loading: a scene is the code registered to build its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    static readonly Dictionary<string, Action> scenes = new();
    static string active, pending;

    public static void Register(string name, Action build) => scenes[name] = build;

    // At the end of the frame every object goes and the scene is built again.
    public static void LoadScene(string name) => pending = name;

    public static Scene GetActiveScene() => new() { name = active };

    internal static void LoadPending()
    {
        if (pending == null) return;
        active = pending;
        pending = null;
        Engine.Clear();
        scenes[active]();
    }
}
