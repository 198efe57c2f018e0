using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The engine stand-in is static, so tests must not run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestHost
{
    private static string root;

    /// <summary>What the game printed since the last Fresh().</summary>
    public static StringWriter Log;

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
        Console.SetOut(Log = new StringWriter());
        GooglePlayGames.BasicApi.SavedGame.CloudSavedGameClient.Offline = false;
    }

    /// <summary>Starts the game on a blank save, as the example does: IntroScene, one frame.</summary>
    public static void Start()
    {
        Fresh();
        Host.Boot();
    }

    /// <summary>From a blank save with the tutorial done, through the intro to the menu.</summary>
    public static void Menu(Action saved = null)
    {
        Fresh();
        DataUtil.SetTutorial(1);
        if (saved != null) saved();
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

    /// <summary>The scene's script of that type.</summary>
    public static T Script<T>() where T : Component
    {
        return Engine.Objects.Select(o => o.GetComponent<T>()).Last(c => c != null);
    }

    public static bool Active(string name)
    {
        return Get(name).activeInHierarchy;
    }

    /// <summary>The English text of a key, as the game shows it.</summary>
    public static string Lang(string key)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(key);
    }

    public static string Text(string name)
    {
        return Get(name).GetComponent<UnityEngine.UI.Text>().text;
    }
}
