// Stand-in for the Exploder plugin: the fragments are a renderer's work, so exploding only hides the object.
using UnityEngine;

namespace Exploder
{
    public class ExploderObject : MonoBehaviour
    {
        public int FragmentPoolSize;
        public float Radius;
        public float Force;
        public int TargetFragments;
        public float FrameBudget;
        public bool HideSelf = true;
        public Vector3 ForceVector;

        public void ExplodeRadius()
        {
            Debug.Log("explode " + name + " into " + TargetFragments + " fragments");
            if (HideSelf) gameObject.SetActive(false);
        }
    }
}
