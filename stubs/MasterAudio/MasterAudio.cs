// Stand-in for Master Audio: sound calls are printed and bus volumes kept; nothing plays (sound output is a device).
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        private static readonly Dictionary<string, float> busVolumes = new Dictionary<string, float>();

        public static void PlaySound(string name, float volume = 1)
        {
            Debug.Log("MasterAudio: play " + name + " at volume " + volume);
        }

        public static void SetBusVolumeByName(string bus, float volume)
        {
            busVolumes[bus] = volume;
            Debug.Log("MasterAudio: bus " + bus + " volume " + volume);
        }

        public static void StopBus(string bus)
        {
            Debug.Log("MasterAudio: stop bus " + bus);
        }

        public static float GetBusVolume(string bus)
        {
            float volume;
            return busVolumes.TryGetValue(bus, out volume) ? volume : 1;
        }
    }
}
