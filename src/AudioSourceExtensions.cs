/*
 * Sets an audio source's volume, clamped into the 0 to 1 range.
 */
using UnityEngine;

public static class AudioSourceExtensions {
    public static void SetVolume(this AudioSource self, float volume) { self.volume = Mathf.Clamp01(volume); }
}
