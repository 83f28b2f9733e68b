/*
 * Reports whether a layer's current state has played through at least once.
 */
using UnityEngine;

public static class AnimatorExtension {
    public static bool IsEnd(this Animator self, int layerIndex = 0) {
        return self.GetCurrentAnimatorStateInfo(layerIndex).normalizedTime >= 1f;
    }
}
