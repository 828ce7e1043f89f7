/*
 * Runs callbacks after a delay. Run wraps each callback in a DelayingAction stored under an
 * incrementing integer key. Each frame, Update adds the frame time to every pending item, then
 * fires and drops those whose wait has elapsed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DelayingAction {
    public float waitingTime = 1;
    public UnityAction action = delegate () { };
    public float passedTime;
    public bool isActive = true;
    public DelayingAction(float wt, UnityAction act) {
        waitingTime = wt;
        action = act;
    }
}
public class Later : MonoBehaviour {
    private int newestKey;
    private Dictionary<int, DelayingAction> actionDict = new Dictionary<int, DelayingAction>();
    private void Update() {
        if (actionDict.Count == 0) { return; }

        // Due keys are collected first and removed afterwards, because removing from a dictionary
        // while enumerating it throws.
        var keysToRemove = new List<int>();
        var keys = actionDict.Keys;
        foreach (var key in keys) {
            DelayingAction item = actionDict[key];
            item.passedTime += Time.deltaTime;
            if (item.passedTime >= item.waitingTime) {
                keysToRemove.Add(key);
            }
        }
        foreach (var key in keysToRemove) {
            actionDict[key].action();
            actionDict.Remove(key);
        }
    }
    public void Run(float wTime, UnityAction act) {
        var action = new DelayingAction(wTime, act);
        newestKey++;
        // Keys run from 1 through 999998 and then wrap to 0.
        if (newestKey >= 999999) {
            newestKey = 0;
        }
        actionDict.Add(newestKey, action);
    }
}
