// Stand-in for the CaptureAndSave plugin: there is no renderer, so a capture is an empty file and a blank texture.
using System;
using System.IO;
using UnityEngine;

public class CaptureAndSave : MonoBehaviour
{
    public void CaptureAndSaveAtPath(int x, int y, int width, int height, string path)
    {
        File.WriteAllBytes(path, new byte[0]);
        Debug.Log("screenshot saved: " + path);
    }

    public void GetScreenShot(int x, int y, int width, int height)
    {
        CaptureAndSaveEventListener.Raise(new Texture2D(width, height));
    }
}

public static class CaptureAndSaveEventListener
{
    public static event Action<Texture2D> onScreenShotInvoker;

    internal static void Raise(Texture2D texture)
    {
        if (onScreenShotInvoker != null) onScreenShotInvoker(texture);
    }
}
