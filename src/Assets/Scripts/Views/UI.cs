/*
 * Wraps one uGUI element and keeps its own parent and child list, superUI and subUIs, in step with
 * the transform hierarchy. Awake anchors the element at its parent's bottom-left corner with a
 * centered pivot, so positions given to SetRect are offsets from that corner. InitUI, InitText and
 * InitImage create a child, attach it and give it a Text or an Image. SetRect and SetSize end by
 * calling the overridable SetSubUIs, so subclasses can lay out their children after a size change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour {

    public Image image;

    public Button button;
    
    public Text text;

    public UI superUI;
    public List<UI> subUIs = new List<UI> ();

    /// <summary>
    /// Looked up with GetComponent on every access.
    /// </summary>
    public RectTransform rectTrans {
        get {
            return GetComponent<RectTransform> ();
        }
    }

    public float w {
        get {
            return rectTrans.sizeDelta.x;
        }
    }

    public float h {
        get {
            return rectTrans.sizeDelta.y;
        }
    }

    public Vector2 pos {
        get {
            return rectTrans.anchoredPosition;
        }
    }

    public Vector2 size {
        get {
            return rectTrans.sizeDelta;
        }
    }

    public Vector2 scale {
        get {
            return rectTrans.localScale;
        }
    }

    /// <summary>
    /// Shorter and longer side of the rect; a 200 by 50 element gives sht 50 and lng 200.
    /// </summary>
    public float sht {
        get {
            return Mathf.Min (w, h);
        }
    }

    public float lng {
        get {
            return Mathf.Max (w, h);
        }
    }

    public virtual void Awake () {
        // Layer 5 is Unity's built-in UI layer.
        gameObject.layer = 5;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        gameObject.AddComponent<RectTransform> ();
        rectTrans.anchorMin = Vector2.zero;
        rectTrans.anchorMax = Vector2.zero;
        rectTrans.pivot = new Vector2 (0.5f, 0.5f);
    }

    /// <summary>
    /// Detaches from any current parent first, so an element is never listed under two parents; a
    /// null argument leaves it unparented.
    /// </summary>
    public void AddTo (UI superUI) {
        RemoveFromSuperUI ();
        if (superUI != null) {
            this.superUI = superUI;
            superUI.AddSubUI (this);
        }
    }

    public void AddSubUI (UI subUI) {
        if (subUI == null) return;
        subUI.gameObject.transform.SetParent (this.gameObject.transform);
        subUIs.Add (subUI);
    }

    /// <summary>
    /// Takes this element out of the parent's list and moves its transform to the scene root.
    /// </summary>
    public void RemoveFromSuperUI () {
        if (superUI == null) return;
        if (superUI.subUIs.Contains (this)) {
            superUI.subUIs.Remove (this);
        }

        this.gameObject.transform.SetParent (null);
    }

    public void Destroy () {
        GameObject.Destroy (this.gameObject);
    }

    public void AddImage () {
        image = gameObject.AddComponent<Image> ();
    }

    public void SetSprite (Sprite sp) {
        if (image != null) {
            image.sprite = sp;
        }
    }

    public void SetColor (Color c) {
        // Needs an Image on the object already, for example from AddImage, because GetComponent is
        // used without a check.
        gameObject.GetComponent<Image> ().color = c;
    }

    public void SetAlpha (float a) {
        // Keeps the current RGB and replaces only the alpha.
        Color c = gameObject.GetComponent<Image> ().color;
        gameObject.GetComponent<Image> ().color = new Color (c.r, c.g, c.b, a);
    }

    public void Slice () {
        image.type = Image.Type.Sliced;
    }

    public void AddText () {
        GameObject textObject = new GameObject ();
        text = textObject.AddComponent<Text> ();
        textObject.transform.SetParent (gameObject.transform);
        textObject.name = "Text";
        RectTransform textObjectTransform = textObject.GetComponent<RectTransform> ();
        // Zero size with anchors from 0 to 1 stretches the text object to fill its parent.
        textObjectTransform.anchoredPosition = new Vector2 (0.5f, 0.5f);
        textObjectTransform.sizeDelta = Vector2.zero;
        textObjectTransform.anchorMin = Vector2.zero;
        textObjectTransform.anchorMax = Vector2.one;
        textObjectTransform.localScale = Vector3.one;
        text.font = Resources.GetBuiltinResource (typeof (Font), "Arial.ttf") as Font;
        text.alignment = TextAnchor.MiddleCenter;
        text.color = Color.black;
    }

    public void SetFontSize (int sz) {
        if (text != null) {
            text.fontSize = sz;
        }
    }

    public void SetFontSize (float relativeSz) {
        // Font size relative to the height, cut to an int: a height of 40 with 0.5 gives 20.
        SetFontSize ((int) (h * relativeSz));
    }

    public void SetText (string t) {
        if (text != null) {
            text.text = t;
        }
    }

    public void SetLineSpacing (float spacing) {
        if (text != null) {
            text.lineSpacing = spacing;
        }
    }

    public void SetTextColor (Color c) {
        if (text != null) {
            text.color = c;
        }
    }

    public void SetAlignment (TextAnchor alignment) {
        // Unlike the other text setters this has no null check, so AddText must have run first.
        text.alignment = alignment;
    }

    public void AddButton () {
        button = gameObject.AddComponent<Button> ();
    }

    /// <summary>
    /// Does nothing until AddButton has added a Button.
    /// </summary>
    public void AddAction (UnityEngine.Events.UnityAction action) {
        if (button == null) return;
        button.onClick.AddListener (action);
    }

    public UI InitUI (string name) {
        UI ui = new GameObject ().AddComponent<UI> ();
        ui.gameObject.name = name;
        ui.AddTo (this);
        return ui;
    }

    public UI InitText (string name, string content) {
        UI ui = InitUI (name);
        ui.AddText ();
        ui.SetText (content);
        return ui;
    }

    public UI InitImage (string name, Sprite sp) {
        UI ui = InitUI (name);
        ui.AddImage ();
        ui.SetSprite (sp);
        return ui;
    }

    /**** set anything ******/

    public void SetRect (float x, float y, float w, float h) {
        // Sub-elements are laid out again through SetSubUIs once the new rect is applied.
        if (rectTrans == null) return;
        rectTrans.anchoredPosition = new Vector2 (x, y);
        rectTrans.sizeDelta = new Vector2 (w, h);
        rectTrans.localScale = Vector3.one;
        SetSubUIs ();
    }

    public void SetSize (Vector2 size) {
        if (rectTrans == null) return;
        rectTrans.sizeDelta = size;
        SetSubUIs ();
    }

    public void SetPosition (Vector2 pos) {
        if (rectTrans == null) return;
        rectTrans.anchoredPosition = pos;
    }

    public void SetScale (Vector2 scale) {
        if (rectTrans == null) return;
        rectTrans.localScale = scale;
    }

    public void SetScale (float x, float y) {
        SetScale (new Vector2 (x, y));
    }

    public void SetScale (float s) {
        SetScale (s, s);
    }

    /// <summary>
    /// Empty hook that subclasses override to place their sub-elements after SetRect or SetSize.
    /// </summary>
    public virtual void SetSubUIs () {

    }

}
