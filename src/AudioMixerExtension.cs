/*
 * Converts between linear volume and the decibel values of exposed mixer parameters.
 */
using UnityEngine;
using UnityEngine.Audio;

public static class AudioMixerExtension {
    /// <summary>
    /// Clamping to 0.0001 keeps Log10 finite: 0.0001 maps to -80 dB, and 0.5 maps to about -6 dB.
    /// </summary>
    public static void SetLinearVolumeToMixerGroup(this AudioMixer self, string mixerGroupName, float linearVolume) {
        self.SetFloat(mixerGroupName, 20f * Mathf.Log10(Mathf.Clamp(linearVolume, 0.0001f, 1f)));
    }
    public static float GetLinearVolumeFromMixerGroup(this AudioMixer self, string mixerGroupName) {
        return self.GetFloat(mixerGroupName, out var decibel) ? Mathf.Pow(10f, decibel / 20f) : 0f;
    }
}
