using UnityEngine;

/// <summary>
/// Only holds the inspector-set groundDirection; it has no behaviour of its own.
/// </summary>
public class GroundManager : MonoBehaviour
{
    public int groundDirection;
    // Use this for initialization
    void Start()
    {

    }
}
