/*
 * Moves a value of one to four components from a start toward a target in fractional steps and
 * reports each new value through a callback. The float, Vector2 and Vector3 constructors pack the
 * value into a Vector4 and unpack it before each callback.
 */
using UnityEngine;
using UnityEngine.Events;

// A class that makes things smooth
public class Motion {
    public UnityAction<Vector4> updateAction;
    public Vector4 now = Vector4.zero;
    public Vector4 target = Vector4.zero;
    public Vector4 distance = Vector4.zero;
    public Motion(float initial, float target, UnityAction<float> updateAction) {
        Config(new Vector4(initial, 0, 0, 0), new Vector4(target, 0, 0, 0), (Vector4 v4) => updateAction(v4.x));
    }
    public Motion(Vector2 initial, Vector2 target, UnityAction<Vector2> updateAction) {
        Config(initial, target, (Vector4 v4) => updateAction(new Vector2(v4.x, v4.y)));
    }
    public Motion(Vector3 initial, Vector3 target, UnityAction<Vector3> updateAction) {
        Config(initial, target, (Vector4 v4) => updateAction(new Vector3(v4.x, v4.y, v4.z)));
    }
    public Motion(Vector4 initial, Vector4 target, UnityAction<Vector4> updateAction) {
        Config(initial, target, updateAction);
    }
    private void Config(Vector4 initial, Vector4 tgt, UnityAction<Vector4> act) {
        now = initial;
        target = tgt;
        distance = target - now;
        updateAction = act;
    }
    /// <summary>
    /// Adds that fraction of the whole start-to-target distance: going from 0 to 10, a call with
    /// 0.1 moves now from 0 to 1. Complete then reports the exact target.
    /// </summary>
    public void Update(float percentage) {
        now += distance * percentage;
        updateAction(now);
    }
    public void Complete() {
        updateAction(target);
    }


}
