/*
 * Shared play state; Reset returns to wait with the screen button released.
 */
using UnityEngine;

public class Status {

	public static StatusType now;
	public static bool screenButtonIsDown;

	public static bool appStarted = false;

	public static void Reset() {
		now = StatusType.wait;
		screenButtonIsDown = false;
	}
}
