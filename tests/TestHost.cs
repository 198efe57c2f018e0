using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The engine stand-in is static, so tests must not run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestHost
{
    private static string root;

    /// <summary>
    /// Points persistentDataPath into a temp folder of its own (before DataUtil caches it) and
    /// empties that folder, so saved data, PlayerPrefs and cloud saves start blank.
    /// </summary>
    public static void Fresh()
    {
        if (root == null)
        {
            root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            UnityEngine.Application.persistentDataPath = Path.Combine(root, "data");
        }
        Directory.CreateDirectory(root);
        foreach (string dir in Directory.GetDirectories(root))
            Directory.Delete(dir, true);
        foreach (string file in Directory.GetFiles(root))
            File.Delete(file);
        Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
    }

    /// <summary>Starts the game on a blank save, as the example does: IntroScene, one frame.</summary>
    public static void Start()
    {
        Fresh();
        Host.Boot();
    }

    /// <summary>From a blank save with the tutorial done, through the intro to the menu.</summary>
    public static void Menu()
    {
        Fresh();
        DataUtil.SetTutorial(1);
        Host.Boot();
        Do("wait 2.1", "press Touch Panel", "press Touch Panel", "press Touch Panel", "press Touch Panel", "wait 1");
    }

    /// <summary>Typed commands, as a user gives them to the example.</summary>
    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Host.Do(line);
    }

    /// <summary>A scene object by name, active or not.</summary>
    public static GameObject Get(string name)
    {
        return Engine.Objects.Last(o => o.name == name);
    }

    public static string Text(string name)
    {
        return Get(name).GetComponent<UnityEngine.UI.Text>().text;
    }
}
