/*
 * Runs the play scene. Start creates tween and delay helpers, loads the level and its graph, and
 * builds the background, dialog, pause panel, reference marker and a wait overlay, then lays them
 * out and shrinks the overlay away. Play moves through the shared Status states: taps advance
 * dialog in wait, change the graph in play, and a double tap in ended moves on. The pause panel
 * toggles play and pause. Restart sets changingScene and reloads the whole scene behind the
 * overlay, so Start rebuilds everything each time. After a level ends, touches can rotate and
 * pinch-scale the graph when the level allows it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;	

public class PlayController : Controller {

	//============ public members   =====================
	public GameObject soundName;
	public GameObject directionLight;

	/// <summary>
	/// This world position is projected onto the canvas for the marker. ResetRefPos sets it to a
	/// very distant point.
	/// </summary>
	public static Vector3 refPos = Vector3.zero;

	public static void ResetRefPos(){
		refPos = new Vector3 (9999999f, 9999999f, 9999999f);
	}


	//============ system functions =====================
	void Start(){
		Sound.soundName = soundName;
		
		// Order matters here. The tween manager and Later must exist before StartLevel uses them,
		// the level id must load before the graph is generated, and colors must reset before the
		// background is colored.
		Status.now = StatusType.wait;
		tManager = new GameObject ().AddComponent<TweenManager> ();
		tManager.gameObject.name = "Tween manager";
		TweenManager.now = tManager;

		later = new GameObject ().AddComponent<Later> ();
		later.gameObject.name = "Later";


		ConfigLevel();
		MySize.ResetTolerance ();

		Dialog.Reset ();
		InitDialog ();


		ConfigGraph ();
		MyColor.ResetColor (Graph.now.is3D);
		InitBg ();	
		ConfigColorAndLight (Graph.now.is3D);


		graphView = new GameObject ().AddComponent<GraphView> ();
		graphView.Config (Graph.now);
		// The graph stays hidden until StartPlay, which runs after the dialog has been tapped
		// through.
		graphView.SetActive (false);

		InitRefPoint ();
		InitPausePanel ();
		InitWaitUI ();

		SetViews ();


		StartLevel ();


		doubleTapTimer = -999f;
		if (Ad.isOn) {
			Ad.Count ();
		}
	}
	void StartLevel(){
		// While Status.appStarted is false, the overlay waits one extra second before shrinking
		// away. Once it is set, later calls remove the overlay at once.
		if (Status.appStarted) {
			ShowWaitUI (false);
		} else {
			Status.appStarted = true;
			
			later.Run (1f, () => {
				ShowWaitUI (false);
			});
		}
	}



	void InitBg(){
		sr = new GameObject ().AddComponent<SpriteRenderer> ();
		sr.gameObject.transform.position = new Vector3 (0f, 0f, 100f);
		sr.sortingLayerName = "Bg";
		sr.gameObject.name = "Bg";
	}

	void ConfigColorAndLight(bool is3D){
		// 3D graphs get an angled light and a 512 by 512 gradient between the two background
		// colors. 2D graphs get a flat tint of the white sprite.
		if (is3D) {
			directionLight.transform.position = new Vector3 (-5, 5, -5);
			directionLight.transform.localEulerAngles = new Vector3 (45, 45, 45);

			sr.sprite = MySprite.GradualChange (MyColor.bg, MyColor.bg2, 512, 512);
		} else {
			directionLight.transform.position = new Vector3 (0f, 0f, -100f);
			directionLight.transform.localEulerAngles = Vector3.zero;

			sr.sprite = MySprite.whiteBg;
			sr.color = MyColor.bg;
		}
	}
		

	void InitDialog(){
		dialog = new GameObject ().AddComponent<UI> ();
		dialog.gameObject.name = "Dialog";
		dialog.gameObject.transform.SetParent (gameObject.transform);

		dialog.AddText ();
		dialog.SetLineSpacing (1.5f);
		dialog.SetTextColor (Color.white);


		// Sibling index 0 draws the dialog before later UI children, so the pause panel and
		// overlay cover it.
		dialog.gameObject.transform.SetSiblingIndex (0);


		UpdateDialog ();
	}

	void InitWaitUI(){
		waitUI = new GameObject ().AddComponent<UI> ();
		waitUI.gameObject.transform.SetParent (gameObject.transform);
		waitUI.gameObject.name = "Wait";

		waitUI.AddImage ();
		waitUI.SetSprite (MySprite.whiteBg);
		waitUI.SetColor (MyColor.darkBlack);

		waitUI.AddText ();
		waitUI.SetText ("♦ ♦ ♦");
		waitUI.SetTextColor (MyColor.white);
	}

	void InitRefPoint(){
		ResetRefPos ();

		refPoint = new GameObject ().AddComponent<UI> ();
		refPoint.gameObject.transform.SetParent (gameObject.transform);
		refPoint.gameObject.name = "Ref Point";

		refPoint.AddImage ();
		refPoint.SetSprite(MySprite.refPoint);
	}

	void InitPausePanel(){
		pausePanel = new GameObject ().AddComponent<PausePanel> ();
		pausePanel.gameObject.transform.SetParent (gameObject.transform);
		pausePanel.gameObject.name = "Pause Panel";

		pausePanel.AddButton ();
		pausePanel.AddAction (TapPausePanel);

		pausePanel.restartDelegate = Restart;
		pausePanel.updateLanguageDelegate = UpdateLanguage;
	}

		
	void UpdateDialog(){
		if (Status.now == StatusType.ended) {
			dialog.SetText (Language.Win);
		} else {
			dialog.SetText (Dialog.now);
		}
	}

	void ConfigLevel(){
		// Zen mode loads no level id, because ConfigGraph generates its graph without one.
		if (Level.isZen) {
			return;
		}

		Level.LoadLevelId ();
	}

	void ConfigGraph(){
		if (Level.isZen) {
			Graph.now = Graph.GenerateZen ();
			return;
		} 

		Graph.now = Graph.Generate (Level.Id);
	}

	void Update(){
		// Auto animations and touch transforms run in every state. Graph updates and the marker
		// run only in play, so pausing freezes the graph.
		graphView.UpdateAutoAnimations ();
		UpdateTransform ();

		if (Status.now != StatusType.play) {
			return;
		}

		graphView.UpdateGraph ();
		SetRefPoint ();
	}

	void UpdateTransform(){
		if (Status.now != StatusType.ended) {
			return;
		}

		if (!Level.rotatableWhenFinished) {
			return;
		}

		if (graphView == null) {
			return;
		}

		if (Input.touchCount <= 0) {
			return;
		}

		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch (0);
			// Half the finger delta becomes degrees: a 20 pixel horizontal drag rotates 10 degrees
			// about the world down axis.
			Vector2 deltaPos = touch.deltaPosition * 0.5f;
			graphView.gameObject.transform.Rotate (Vector3.down * deltaPos.x, Space.World);
			graphView.gameObject.transform.Rotate (Vector3.right * deltaPos.y, Space.World);

			return;
		}


		Touch newTouch1 = Input.GetTouch (0);
		Touch newTouch2 = Input.GetTouch (1);
		// A new second finger only records the starting pair, so the first pinch frame does not
		// jump.
		if (newTouch2.phase == TouchPhase.Began) {
			oldTouch2 = newTouch2;
			oldTouch1 = newTouch1;

			return;
		}

		float oldDistance = Vector2.Distance (oldTouch1.position, oldTouch2.position);
		float newDistance = Vector2.Distance (newTouch1.position, newTouch2.position);

		float offset = newDistance - oldDistance;
		// Each pixel of distance change adds 0.005 to every axis, so spreading the fingers by 100
		// pixels adds 0.5. Changes of 5 pixels or less keep the old touches, so slow pinches build
		// up until they pass the threshold.
		float scaleFactor = offset * 0.005f;
		if (Mathf.Abs (offset) > 5f && newDistance > 20f) {
			Vector3 localScale = graphView.gameObject.transform.localScale;
			Vector3 scale = new Vector3 (localScale.x + scaleFactor, 
				localScale.y + scaleFactor, 
				localScale.z + scaleFactor);
			// A step is dropped when the new x scale is below 0.2 or the new y scale is above 2.
			// The baseline touches still move on either way.
			if (scale.x >= 0.2f && scale.y <= 2f) { 
				graphView.gameObject.transform.localScale = scale;
			}


			oldTouch1 = newTouch1;
			oldTouch2 = newTouch2;
		}
	}



	//============ play / other functions =====================
	void Restart(){
		// Setting changingScene first stops tap handling, which only acts in wait, play or ended,
		// and stops per-frame graph updates.
		Status.now = StatusType.changingScene;

		if (pausePanel.shown) {
			pausePanel.shown = false;
			pausePanel.gameObject.SetActive (false);

			WaitAndChangeScene ();
		} else {
			WaitAndChangeScene ();
		}
	}

	void WaitAndChangeScene(){
		ShowWaitUI (true, () => {
			SceneManager.LoadScene("PlayScene");	
		});
	}

	void UpdateLanguage(){
		// The line index is saved around Dialog.Reset and put back, so the same line is shown in
		// the new language.
		int backIdx = Dialog.idx;

		Dialog.Reset ();
		Dialog.idx = backIdx;

		UpdateDialog ();
	}

	void ShowWaitUI(bool show, UnityAction completion = null){
		// Showing grows the overlay from 0.01 to full size over 0.4s, and hiding shrinks it, then
		// deactivates it. The completion runs after the tween, so Restart loads the scene only
		// once the screen is covered.
		float fromScale = show ? 0.01f : 1;
		float toScale = show ? 1 : 0.01f;
		waitUI.SetScale (fromScale);
		waitUI.gameObject.SetActive (true);

		tManager.AddTween (0f, 0.4f,
			new Motion (fromScale, toScale, (float scale) => { waitUI.SetScale (scale); }),
			() => {
				if(!show){
					waitUI.gameObject.SetActive (false);
				}
				
				if(completion != null){
					completion ();
				}
			}
		);
	}

	public void ScreenButtonDown(){
		if (Status.now == StatusType.wait) {
			// Each tap in wait shows the next line. Play starts when Dialog.Next returns false.
			if (Dialog.Next ()) {
				UpdateDialog ();
			} else {
				StartPlay ();
			}

			return;
		} 
			
		if (Status.now == StatusType.play) {
			Status.screenButtonIsDown = true;

			if (graphView != null) {
				// When Change returns true the level ends. One extra Update applies the final
				// graph state before the status leaves play. The win effect runs 0.5s later, and
				// taps for the next level are accepted 0.5s after that.
				if (graphView.Change ()) {
					Update ();
					Status.now = StatusType.ending;

					Level.UpdatePlayedIdx();

					dialog.SetText (string.Empty);
					later.Run (0.5f, () => {
						EndEffect ();
						later.Run (0.5f, () => {
							Status.now = StatusType.ended;
						});
					});
				}
			}

			return;
		}

		if (Status.now == StatusType.ended && Input.touchCount <= 1) {
			float tapTime = Time.time;
			// A second tap within 0.35s advances to the next level and restarts, while random and
			// zen levels keep their level. A slower tap only restarts the timer.
			float diff = tapTime - doubleTapTimer;
			if (diff < doubleTapInterval) {
				doubleTapTimer = -999f;

				if (!Level.isRandom && !Level.isZen) {
					Level.ChangeBy (1);
				}

				Restart ();
			} else {
				doubleTapTimer = tapTime;
			}
		}
	}

	public void StartPlay(){
		graphView.SetActive (true);
		Status.now = StatusType.play;

		if (Level.hideDialog) {
			dialog.gameObject.SetActive (false);
		} 
	}

	public void EndEffect(){
		if (!Level.hideDialog) {
			dialog.SetText (Language.Win);
		}
		later.Run (0.1f, () => {
			Sound.PlayPiano ();
			later.Run (0.1f, () => {
				Sound.PlayPiano ();
			});
		});



		// Over 0.6s the graph grows to twice its scale while turning, then shrinks back over
		// another 0.6s. The angle is tied to scale, so at double size it is 30 degrees past its
		// start, and it returns exactly to its start.
		float oriScale = graphView.scaleX;
		float oriDegree = graphView.transform.localEulerAngles.z;

		tManager.AddTween (0f, 0.6f,
			new Motion (oriScale, oriScale*2f, (float s) => {
				graphView.SetScale (s);

				float degree = (s / oriScale - 1.0f) * 30f + oriDegree;
				graphView.SetRotation (0f, 0f, degree);
			}),
			() => {
				tManager.AddTween (0f, 0.6f,
					new Motion (graphView.scaleX, oriScale, (float s) => {
						graphView.SetScale (s);

						float degree = (s / oriScale - 1.0f) * 30f + oriDegree;
						graphView.SetRotation (0f, 0f, degree);
					}),
					() => {
						
					}
				);		
			}
		);
	}
		
	public void ScreenButtonUp(){
		Status.screenButtonIsDown = false;
	}

	public void TapPausePanel(){
		Sound.PlayPiano ();

		// The panel toggles in any state, but the status only swaps between play and pause.
		// Opening it in wait or ended leaves the status unchanged.
		if (Status.now == StatusType.play) {
			Status.now = StatusType.pause;
		} else if (Status.now == StatusType.pause) {
			Status.now = StatusType.play;
		}

		pausePanel.shown = !pausePanel.shown;

		if (pausePanel.shown) {
			pausePanel.ResetIdx ();
		}

		tManager.AddTween (
			0f, 0.2f,
			new Motion (pausePanel.pos.y, PausePanelYPos (), (float yPos) => { 
				SetPausePanel (yPos);
			}),
			() => {
				
			}
		);
	}

	public override void SetViews(){
		base.SetViews ();

		if (dialog != null) {
			dialog.SetRect (canvasW * 0.5f, canvasH * 0.5f, canvasSht, canvasSht);
			dialog.SetFontSize (0.04f);
		}

		if (graphView != null) {
			// The smaller of the two ratios fits the graph's width to the screen's long side and
			// its height to the short side. In portrait the graph turns -90 degrees so its width
			// runs along the long side.
			float scale = Mathf.Min (screenLng / MySize.width, screenSht / MySize.height);
			graphView.SetScale (scale);
			graphView.transform.localEulerAngles = new Vector3 (0, 0, isLandscape ? 0 : -90);
		}

		if (sr != null) {
			// The background is sized to 1.2 times the screen's long side.
			float scale = 1.2f * screenLng / sr.sprite.bounds.size.x;
			sr.gameObject.transform.localScale = new Vector3 (scale, scale, scale);
		}

		if (waitUI != null) {
			waitUI.SetRect (canvasW * 0.5f, canvasH * 0.5f, canvasW, canvasH);
			waitUI.SetFontSize (isLandscape ? 0.1f : 0.05f);
		}

		SetPausePanel (PausePanelYPos ());
		SetRefPoint ();
	}

	void SetPausePanel(float YPos){
		if (pausePanel == null) {
			return;
		}

		pausePanel.SetRect (canvasW * 0.5f, YPos, canvasW, canvasH);
	}

	float PausePanelYPos(){
		if (pausePanel == null) {
			return 0f;
		}
		
		// When shown, the panel is centred on the canvas. When hidden, it is centred at 1.5 minus
		// handlePercentage of the height; with 0.2 it spans 0.8 to 1.8 canvas heights, leaving a
		// 0.2 band inside the canvas.
		return canvasH * (pausePanel.shown ? 0.5f : 1.5f - pausePanel.handlePercentage);
	}

	void SetRefPoint(){
		if (refPoint == null) {
			return;
		}

		if (Camera.main == null) {
			return;
		}


		// Viewport coordinates run from 0 to 1 across the camera, so scaling them by the canvas
		// size gives the canvas position.
		Vector3 vPos = Camera.main.WorldToViewportPoint (refPos);
		Vector2 cPos = new Vector2 (canvasW * vPos.x, canvasH * vPos.y);

		refPoint.SetRect (cPos.x, cPos.y, canvasSht * 0.04f, canvasSht * 0.04f);
	}



	//============ private members   =====================
	TweenManager tManager;
	Later later;

	UI waitUI;
	SpriteRenderer sr;

	GraphView graphView;
	UI dialog;

	PausePanel pausePanel;
	UI refPoint;

	Touch oldTouch1;
	Touch oldTouch2;

	/// <summary>
	/// This starts far in the past so the first tap can never count as a double tap.
	/// </summary>
	float doubleTapTimer = -999f;
	float doubleTapInterval = 0.35f;
}
