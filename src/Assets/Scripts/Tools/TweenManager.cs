/*
 * Runs Tweens each frame from a MonoBehaviour reached through the static now field; the static
 * Tween method forwards to it and only logs when none is set. Each frame adds Time.deltaTime to
 * every tween and skips those still in their delay. It feeds the others the frame time, and for
 * finished ones it snaps the motions to target, runs the callback and removes them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TweenManager : MonoBehaviour {
    public static TweenManager now = null;
    private int newestKey;
    private Dictionary<int, Tween> tweenDict = new Dictionary<int, Tween>();
    public static void Tween(float dl, float dur, Motion[] motions, UnityAction finishAction) {
        if (now == null) {
            Debug.Log("No Tween Manager now");
            return;
        }
        now.AddTween(dl, dur, motions, finishAction);
    }
    private void Update() {
        if (tweenDict.Count == 0) { return; }


        // Finished keys are gathered and removed after the loop, because removing during
        // dictionary enumeration throws. Callbacks run while the key list is walked, so a callback
        // can add new tweens.
        var keysToRemove = new List<int>();
        var keys = tweenDict.Keys;
        foreach (int key in keys) {
            Tween item = tweenDict[key];
            var deltaTime = Time.deltaTime;
            item.passedTime += deltaTime;
            if (item.passedTime < item.delay) {
                continue;
            }
            item.Update(deltaTime);
            if (item.isDone()) {
                keysToRemove.Add(key);
            }
        }
        foreach (var key in keysToRemove) {
            tweenDict[key].CompleteMotions();
            tweenDict[key].Finish();
            tweenDict.Remove(key);
        }
    }
    public void AddTween(float dl, float dur, Motion[] motions, UnityAction finishAction) {
        var tween = new Tween(dl, dur, motions, finishAction);
        newestKey++;
        if (newestKey >= 999999) {
            newestKey = 0;
        }
        tweenDict.Add(newestKey, tween);
    }
    public void AddTween(float dl, float dur, Motion motion, UnityAction finishAction) {
        AddTween(dl, dur, new Motion[] { motion }, finishAction);
    }
}
