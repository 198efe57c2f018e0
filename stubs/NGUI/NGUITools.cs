// Stand-in for NGUI: adding a prefab's clone under a parent, and a scroll panel springing to a position.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}

public class SpringPanel : MonoBehaviour
{
    public static void Begin(GameObject go, Vector3 position, float strength)
    {
        go.transform.localPosition = position;
    }
}
