using UnityEngine;

public static class AnimationCurveExtension {
    public static float EndTime(this AnimationCurve animationCurve) { return 0f; }
}
