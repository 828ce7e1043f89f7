/*
 * Shared size, speed and tolerance values. Tolerance starts at 0.5 and AdjustTolerance raises it
 * by 0.005 per call while it is below 1, so about 100 calls reach the cap; ResetTolerance puts it
 * back to the start.
 */
using UnityEngine;

public class MySize {
    public static float unit = 1;

    public static float height = 10;
    public static float width = 16;
    public static float pointScale = 0.5f;
    public static float speed = 3;
    public static float tolerance = 0.5f;
    private static float initialTolerance = 0.5f;
    private static float maxTolerance = 1;
    private static float toleranceStep = 0.005f;
    public static float lineDiameter = 0.2f;
    public static void ResetTolerance() {
        tolerance = initialTolerance;
    }
    public static void AdjustTolerance() {
        if (tolerance < maxTolerance) {
            tolerance += toleranceStep;
        }
    }

}
