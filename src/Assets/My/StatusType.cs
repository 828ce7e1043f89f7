/*
 * Play states, running from waiting through ending to a scene change.
 */
using UnityEngine;

public enum StatusType {
	wait, play, pause, ending, ended, changingScene
}
