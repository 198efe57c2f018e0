/*
 * When an active map piece touches a collider tagged "ground" or "map", it is moved up to its
 * grandparent unless its parent is named "Pooling", and is then handed to DestroyAPS.
 */
using UnityEngine;

using LactaSystem.Pooling;

public class MapManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Debug.Log("Start");
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.CompareTag("ground") || coll.gameObject.CompareTag("map"))
        {
            if (gameObject.activeSelf)
            {
                if (transform.parent.name != "Pooling")
                {
                    transform.parent = transform.parent.parent.transform;
                }
                gameObject.DestroyAPS();
            }
        }
    }
}
