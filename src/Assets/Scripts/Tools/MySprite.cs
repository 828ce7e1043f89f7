/*
 * Builds sprites from generated textures and loads three fixed sprites from Resources.
 * GradualChange blends two colors from bottom to top along an eased curve and darkens pixels
 * toward the edges, using GetBezierAt, a one-dimensional cubic Bezier. Each texture is uploaded
 * with Apply and gets a centered pivot.
 */
using UnityEngine;

public class MySprite {
    public static Sprite OneColor(Color c, int width, int height) {
        var tex = new Texture2D(width, height);
        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {
                tex.SetPixel(i, j, c);
            }
        }
        tex.Apply();
        var sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, width, height), new Vector2(0.5f, 0.5f));
        return sprite;
    }

    public static Sprite GradualChange(Color color1, Color color2, int width, int height) {
        var tex = new Texture2D(width, height);
        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                float u = (float)x / width;
                float v = (float)y / height;
                // With control values 0, 0.5, 0.5 and 1, the blend is 0 at the bottom, 0.5 at
                // mid-height and 1 at the top; v = 0.25 gives about 0.30.
                float progressFactor = GetBezierAt(0f, 0.5f, 0.5f, 1f, v);

                // Smooth edge
                float lightFactor = Vector2.Distance(new Vector2(0.5f, 0.5f), new Vector2(u, v));
                // Distance from the center runs from 0 to about 0.71 at the corners and is eased,
                // so the center keeps full brightness and d = 0.5 gives 1 − 0.625 × 0.6 = 0.625.
                lightFactor = 1 - GetBezierAt(0, 0, 1, 2, lightFactor) * 0.6f;

                var pixelColor = new Color();
                pixelColor.r = Mathf.Lerp(color1.r, color2.r, progressFactor) * lightFactor;
                pixelColor.g = Mathf.Lerp(color1.g, color2.g, progressFactor) * lightFactor;
                pixelColor.b = Mathf.Lerp(color1.b, color2.b, progressFactor) * lightFactor;
                pixelColor.a = 255;
                tex.SetPixel(x, y, pixelColor);
            }
        }
        tex.Apply();
        var sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, width, height), new Vector2(0.5f, 0.5f));
        return sprite;
    }
    public static Sprite whiteBg = Resources.Load<Sprite>("Sprites/bg");
    public static Sprite circle = Resources.Load<Sprite>("Sprites/circle");
    public static Sprite refPoint = Resources.Load<Sprite>("Sprites/ref");

    private static float GetBezierAt(float a, float b, float c, float d, float t) {
        return (1 - t) * (1 - t) * (1 - t) * a + 3 * t * (1 - t) * (1 - t) * b + 3 * t * t * (1 - t) * c + t * t * t * d;
    }
}
