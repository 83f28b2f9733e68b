using UnityEngine;

public static class CanvasGroupExtension {
    public static void SetVisible(this CanvasGroup canvasGroup, bool isVisible, bool isSyncBlocksRaycasts = false) { }
}
