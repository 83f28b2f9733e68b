using UnityEngine;
using UnityEngine.Audio;

public static class AudioMixerExtension {
    public static void SetLinearVolumeToMixerGroup(this AudioMixer self, string mixerGroupName, float linearVolume) { }
    public static float GetLinearVolumeFromMixerGroup(this AudioMixer self, string mixerGroupName) { return 0f; }
}
