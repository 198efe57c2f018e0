// Stand-in for Unity's Transform and RectTransform: positions, yaw-only rotation and scale in a hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        Vector3 euler;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
        }
        public Quaternion localRotation { get { return Quaternion.Euler(euler); } set { localEulerAngles = value.eulerAngles; } }

        public Transform parent { get { return up; } set { SetParent(value); } }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (up != null) up.children.Remove(this);
            up = newParent;
            if (up != null) up.children.Add(this);
            position = world;
            if (newParent != null && newParent.gameObject.activeInHierarchy) Engine.AwakeTree(gameObject);
        }

        internal Transform Root() { return up == null ? this : up.Root(); }

        /// <summary>
        /// Only the summed yaw turns positions, forward and Translate; unlike Unity, x and z angles
        /// are stored but never move or point anything, and lossyScale ignores rotation.
        /// </summary>
        internal float yaw { get { return (up == null ? 0 : up.yaw) + euler.y; } }
        public Vector3 lossyScale { get { return up == null ? localScale : Vector3.Scale(up.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return up == null ? localPosition : up.position + Turn(up.yaw, Vector3.Scale(up.lossyScale, localPosition)); }
            set
            {
                if (up == null) { localPosition = value; return; }
                Vector3 v = Turn(-up.yaw, value - up.position), s = up.lossyScale;
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(euler.x, yaw, euler.z); }
            set { Vector3 e = value.eulerAngles; localEulerAngles = new Vector3(e.x, e.y - (up == null ? 0 : up.yaw), e.z); }
        }

        public Vector3 forward { get { return Turn(yaw, Vector3.forward); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? Turn(yaw, translation) : translation;
        }

        internal static Vector3 Turn(float degrees, Vector3 v)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
