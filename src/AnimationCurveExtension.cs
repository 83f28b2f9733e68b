/*
 * Returns the last key's time as the curve's length, or 0 when the curve has no keys.
 */
using UnityEngine;

public static class AnimationCurveExtension {
    public static float EndTime(this AnimationCurve animationCurve) {
        return animationCurve.length == 0 ? 0f : animationCurve[animationCurve.length - 1].time;
    }
}
