/*
 * Shows or hides a canvas group through its alpha, and can also make raycast blocking match.
 */
using UnityEngine;

public static class CanvasGroupExtension {
    public static void SetVisible(this CanvasGroup canvasGroup, bool isVisible, bool isSyncBlocksRaycasts = false) {
        canvasGroup.alpha = isVisible ? 1f : 0f;
        if (isSyncBlocksRaycasts) {
            canvasGroup.blocksRaycasts = isVisible;
        }
    }
}
