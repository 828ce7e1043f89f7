/*
 * Holds the current target platform, which is Android by default.
 */
using UnityEngine;

public class Platform {
    public static PlatformType now = PlatformType.Android;
}
