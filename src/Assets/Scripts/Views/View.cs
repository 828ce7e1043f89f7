/*
 * Base component for the scene objects. It keeps a superview and subviews tree mirrored onto the
 * transform hierarchy and exposes local position and scale as read-only properties. It also wraps
 * setters for material, color, visibility and transform. Awake resets the local transform, removes
 * any collider and caches the MeshRenderer. SetTransparent picks its material from the static
 * GraphView.is3D, so it follows whatever graph GraphView.Config last set up.
 */
using System.Collections.Generic;
using UnityEngine;

public class View : MonoBehaviour {
    public View superview;
    public MeshRenderer mr;
    public List<View> subviews = new List<View>();
    public Color color = Color.white;

    public float x {
        get {
            return transform.localPosition.x;
        }
    }

    public float y {
        get {
            return transform.localPosition.y;
        }
    }

    public float z {
        get {
            return transform.localPosition.z;
        }
    }

    public Vector3 pos {
        get {
            return new Vector3(x, y, z);
        }
    }

    public float scaleX {
        get {
            return transform.localScale.x;
        }
    }

    public float scaleY {
        get {
            return transform.localScale.y;
        }
    }

    public float scaleZ {
        get {
            return transform.localScale.z;
        }
    }
    
    public virtual void Awake() {
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        // Any collider from the prefab is removed when the view is created.
        Collider oldCollider = gameObject.GetComponent<Collider>();
        if (oldCollider != null) {
            GameObject.Destroy(oldCollider);
        }
        mr = gameObject.GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// Only reparents the transform; the superview and subviews lists stay untouched.
    /// </summary>
    public virtual void AddTo(GameObject superObj) {
        gameObject.transform.SetParent(superObj.transform);
    }

    /// <summary>
    /// Detaches from the current superview first, so a view sits in only one subviews list; a null
    /// argument leaves it unparented.
    /// </summary>
    public virtual void AddTo(View superview) {
        RemoveFromSuperview();
        if (superview != null) {
            this.superview = superview;
            superview.AddSubview(this);
        }
    }

    public void AddSubview(View subview) {
        if (subview == null) return;
        subview.gameObject.transform.SetParent(this.gameObject.transform);
        subviews.Add(subview);
    }

    public void RemoveFromSuperview() {
        if (superview == null) return;
        if (superview.subviews.Contains(this)) {
            superview.subviews.Remove(this);
        }

        // Moves the transform to the scene root.
        this.gameObject.transform.SetParent(null);
    }

    public void Destroy() {
        GameObject.Destroy(this.gameObject);
    }
    
    public void SetTransparent(bool transparent) {
        string matName = "transparent";
        // Opaque views use the "solid" material in 3D graphs and "plane" otherwise; both are
        // loaded from Resources/Materials.
        if (!transparent) {
            if (GraphView.is3D) matName = "solid";
            else matName = "plane";
        } 
        gameObject.SetMaterial(Resources.Load("Materials/" + matName) as Material);
    }

    public void SetColor(Color color) {
        gameObject.SetColor(color);
        // The color is stored so that SetAlpha can rebuild it.
        this.color = color;
    }

    public void SetAlpha(float a) {
        // Works on the stored color: after SetColor(red), SetAlpha(0.5) applies (1, 0, 0, 0.5).
        color.a = a;
        SetColor(color);
    }

    public void SetActive(bool act) {
        gameObject.SetActive(act);
    }

    public void SetPosition(float cx, float cy, float cz) {
        transform.localPosition = new Vector3(cx, cy, cz);
    }

    public void SetPosition(Vector3 p) {
        SetPosition(p.x, p.y, p.z);
    }

    public void SetScale(float sx, float sy, float sz) {
        gameObject.transform.localScale = new Vector3(sx, sy, sz);
    }

    public void SetScale(float sc) {
        gameObject.transform.localScale = new Vector3(sc, sc, sc);
    }

    public void SetRotation(float rx, float ry, float rz) {
        SetRotation(new Vector3(rx, ry, rz));
    }

    public void SetRotation(Vector3 rv) {
        gameObject.transform.localEulerAngles = rv;
    }

    /// <summary>
    /// Rotates relative to the current rotation, while SetRotation replaces the local Euler angles.
    /// </summary>
    public void Rotate(Vector3 rv) {
        gameObject.transform.Rotate(rv);
    }
}
