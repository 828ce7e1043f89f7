/*
 * Base controller for a canvas. It caches the camera's world-space view size and the size of its
 * own RectTransform, then calls the overridable SetViews so subclasses can lay themselves out.
 * Refresh runs again whenever the RectTransform is resized. The Lng and Sht properties give the
 * longer and shorter side whatever the orientation.
 */
using UnityEngine;

public class Controller : MonoBehaviour {

	//============ system functions =====================

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void OnRectTransformDimensionsChange(){
		Refresh ();
	}

	//============ play / other functions =====================
	public void Refresh(){
		SetScreenAndCanvas ();
		SetViews ();
	}

	void SetScreenAndCanvas(){
		// Without a main camera, the cached sizes keep their previous values, which are 100 by 100
		// until first measured.
		if (Camera.main == null) {
			return;
		}

		screenRatio = Screen.width * 1f / Screen.height;

		// An orthographic size of 5 gives a view 10 units high. At 1920x1080 the ratio is about
		// 1.78, so screenW is about 17.8.
		screenH = Camera.main.orthographicSize * 2f;
		screenW = screenH * screenRatio;


		RectTransform rTransform = GetComponent<RectTransform> ();
		canvasW = rTransform.rect.width;
		canvasH = rTransform.rect.height;
	}

	public virtual void SetViews(){

	}

	//============ play & other function =====================
	protected bool isLandscape {
		get {
			// A square screen counts as portrait here.
			return screenRatio > 1f;
		}
	}

	protected float screenLng {
		get {
			return Mathf.Max (screenW, screenH);
		}
	}

	protected float screenSht {
		get {
			return Mathf.Min (screenW, screenH);
		}
	}

	protected float canvasLng {
		get {
			return Mathf.Max (canvasW, canvasH);
		}
	}

	protected float canvasSht {
		get {
			return Mathf.Min (canvasW, canvasH);
		}
	}

	protected float screenRatio = 1f;

	protected float screenW = 100f;
	protected float screenH = 100f;

	protected float canvasW = 100f;
	protected float canvasH = 100f;
}
