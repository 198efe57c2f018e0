// Stand-in for the Trails effect plugin: only the Emit flag the game sets; drawing the trail is a renderer's work.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class Trail : MonoBehaviour
    {
        public bool Emit;
    }
}
