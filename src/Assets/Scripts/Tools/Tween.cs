/*
 * Holds one timed animation: a delay, a duration, the time passed since it was added, and the
 * Motions it moves. TweenManager advances passedTime and calls Update with each frame's time once
 * the delay is over. When isDone holds, it snaps the motions to their targets and calls Finish.
 */
using UnityEngine;
using UnityEngine.Events;

public class Tween {
    public UnityAction finishAction = delegate () { };

    public float delay;
    public float duration;
    public float passedTime;
    public Motion[] motions;
    public Tween(float dl, float dur, Motion[] motions, UnityAction action) {
        delay = dl;
        duration = dur;
        this.motions = motions;
        finishAction = action;
        passedTime = 0;
    }
    public void Update(float dTime) {
        var percentage = dTime / duration;
        foreach (var motion in motions) {
            motion.Update(percentage);
        }
    }
    public bool isDone() {
        return passedTime - delay >= duration;
    }
    public void CompleteMotions() {
        foreach (var motion in motions) {
            motion.Complete();
        }
    }
    public void Finish() {
        if (finishAction != null) { finishAction(); }
    }
}
