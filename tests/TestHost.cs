using System;
using System.IO;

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
}
