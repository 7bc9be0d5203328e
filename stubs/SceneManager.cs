// Plain stand-in for Unity's scene loading: the host registers the function that builds each
// scene by its build index, and a load waits for the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public record struct Scene(int buildIndex);

public static class SceneManager
{
    public static List<Action> scenes = new();
    internal static int active, pending = -1;

    public static Scene GetActiveScene() => new(active);
    public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
}
