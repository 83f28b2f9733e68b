/*
 * Wraps a collider's enabled flag in a setter and a getter method.
 */
using UnityEngine;

public static class ColliderExtension {
    public static void SetEnabled(this Collider self, bool value) { self.enabled = value; }
    public static bool IsEnabled(this Collider self) { return self.enabled; }
}
