// Stand-in for the LactaSystem pooling plugin: clones prefabs once and hands inactive clones out again.
global using LactaSystem.Pooling;
using System.Collections.Generic;
using UnityEngine;

namespace LactaSystem.Pooling
{
    public class PoolingSystem : MonoBehaviour
    {
        public static PoolingSystem Instance;
        public GameObject[] prefabs = new GameObject[0];
        readonly List<KeyValuePair<GameObject, GameObject>> made = new List<KeyValuePair<GameObject, GameObject>>();

        void Awake()
        {
            Instance = this;
        }

        public GameObject InstantiateAPS(string itemName)
        {
            GameObject prefab = System.Array.Find(prefabs, p => p.name == itemName);
            GameObject item = made.Find(m => m.Key == prefab && m.Value && !m.Value.activeSelf).Value;
            if (item == null)
            {
                item = Instantiate(prefab);
                made.Add(new KeyValuePair<GameObject, GameObject>(prefab, item));
            }
            item.transform.parent = transform;
            item.SetActive(true);
            return item;
        }

        public GameObject InstantiateAPS(string itemName, Vector3 position, Quaternion rotation)
        {
            GameObject item = InstantiateAPS(itemName);
            item.transform.position = position;
            item.transform.rotation = rotation;
            return item;
        }
    }

    public static class PoolingExtensions
    {
        public static void DestroyAPS(this GameObject item)
        {
            item.SetActive(false);
        }
    }
}
