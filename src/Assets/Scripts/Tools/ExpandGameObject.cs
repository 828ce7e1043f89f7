/*
 * Recursively applies a material or color to an object's MeshRenderer and to every descendant's,
 * skipping objects without one but still visiting their children.
 */
using UnityEngine;

public static class ExpandGameObject {
    public static void SetMaterial(this GameObject obj, Material material) {
        var renderer = obj.GetComponent<MeshRenderer>();
        if (renderer != null) {
            // Reading renderer.material gives this renderer its own material copy, so that copy is
            // destroyed before the shared material replaces it.
            Object.Destroy(renderer.material);
            renderer.material = material;
        }
        foreach (Transform child in obj.transform) {
            SetMaterial(child.gameObject, material);
        }
    }
    public static void SetColor(this GameObject obj, Color color) {
        var renderer = obj.GetComponent<MeshRenderer>();
        if (renderer != null) {
            renderer.material.color = color;
        }
        foreach (Transform child in obj.transform) {
            SetColor(child.gameObject, color);
        }
    }
}
