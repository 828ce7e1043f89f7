/*
 * Builds a pause overlay with credits, a level selector, and sound, language and restart buttons.
 * Awake creates every child, and SetSubUIs lays them out from the panel's width, height and
 * shorter side. The selector keeps its own shownIdx, which is separate from the level being played
 * until ResetIdx copies Level.idx. The prev and next buttons step once on press, then repeat while
 * held, faster the longer they stay down. Restart and language changes reach the owner through the
 * two delegates, which the owner assigns.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public delegate void RestartDelegate ();
public delegate void UpdateLanguageDelegate ();

public class PausePanel : UI {

	//============ public members   =====================
	public RestartDelegate restartDelegate;
	public UpdateLanguageDelegate updateLanguageDelegate;



	/// <summary>
	/// The owning controller sets and reads this flag. Nothing in this class changes it.
	/// </summary>
	public bool shown = false;

	public UI bg;
	public UI creditsText;
	public UI levelText;
	public UI prevBtn;
	public UI nextBtn;
	public UI soundBtn;
	public UI languageBtn;
	public UI restartBtn;


	//============ system functions   =====================
	public override void Awake() {
		base.Awake ();

		AddImage ();
		SetSprite (MySprite.whiteBg);
		// The panel's own image is fully transparent. The visible backdrop is the bg child.
		SetAlpha (0);


		// rect
		bg = InitImage ("Bg", MySprite.whiteBg);
		bg.SetColor (MyColor.darkBlack);
		bg.SetAlpha (0.95f);

		// credits
		creditsText = InitText ("Credits", "Credits");
		creditsText.SetTextColor (MyColor.white);
		creditsText.SetAlignment (TextAnchor.MiddleLeft);

		// level
		levelText = InitText ("Level", "1");
		levelText.SetTextColor (MyColor.white);


		// restart
		restartBtn = InitBtn("Restart", Language.Restart, TapRestartBtn);


		// sound / language
		soundBtn = InitBtn("Sound", Language.Sound, TapSoundBtn);
		// The label is filled in by UpdateLanguage at the end of Awake.
		languageBtn = InitBtn("Language", string.Empty, TapLanguageBtn);


		// << / >>
		prevBtn = InitText ("Prev", "-");
		prevBtn.SetTextColor (MyColor.white);
		prevBtn.AddButton ();

		// EventTrigger gives separate press and release callbacks, which the hold-to-repeat logic
		// in Update needs.
		EventTrigger prevEventTrigger = prevBtn.gameObject.AddComponent<EventTrigger> ();
		AddEntry (prevEventTrigger, EventTriggerType.PointerDown, PrevButtonDown);
		AddEntry (prevEventTrigger, EventTriggerType.PointerUp, PrevButtonUp);

		nextBtn = InitText ("Next", "+");
		nextBtn.SetTextColor (MyColor.white);
		nextBtn.AddButton ();

		EventTrigger nextEventTrigger = nextBtn.gameObject.AddComponent<EventTrigger> ();
		AddEntry (nextEventTrigger, EventTriggerType.PointerDown, NextButtonDown);
		AddEntry (nextEventTrigger, EventTriggerType.PointerUp, NextButtonUp);


		// These calls need every child created above, because UpdateLevel touches the prev, next
		// and restart buttons and the level text.
		UpdateLevel ();
		UpdateSoundBtn ();
		UpdateLanguage ();
	}

	void Update(){
		if (prevButtonIsDown || nextButtonIsDown) {
			buttonDownDuration += Time.deltaTime;
			totalButtonDownDuration += Time.deltaTime;

			bool quickChange = false;

			// The repeat interval shrinks with total hold time: 0.2s at first, 0.1s after 2s,
			// 0.05s after 5s and 0.01s after 10s. For example, after 3s held, a step fires each
			// time buttonDownDuration passes 0.1s.
			float duration = 0.2f;
			if (totalButtonDownDuration > 2f) {
				duration = 0.1f;
			} 
			if (totalButtonDownDuration > 5f) {
				duration = 0.05f;
			} 
			if (totalButtonDownDuration > 10f) {
				duration = 0.01f;
			}


			if (buttonDownDuration > duration) {
				// The timer is reset to zero rather than reduced by the interval, so a slow frame
				// gives no catch-up steps.
				buttonDownDuration = 0f;

				for (int i = 0; i < (quickChange ? 10 : 1); ++i) {
					if (prevButtonIsDown) {
						PrevLevel ();
					} else {
						NextLevel ();
					}
				}
			}
		}
	}


	//============ play & other function =====================
	UI InitBtn(string n, string t, UnityAction action){
		UI btnUI = InitUI (n);

		btnUI.AddText ();
		btnUI.SetText (t);
		btnUI.SetTextColor (MyColor.white);

		btnUI.AddButton ();
		btnUI.AddAction (action);

		return btnUI;
	}
		

	/// <summary>
	/// Each call adds a new entry, so registering the same event type twice would fire both
	/// callbacks.
	/// </summary>
	void AddEntry(EventTrigger et, EventTriggerType eType, UnityAction<BaseEventData> act){
		EventTrigger.Entry entry = new EventTrigger.Entry ();
		entry.eventID = eType;
		entry.callback.AddListener (act);

		et.triggers.Add (entry);
	}

	/// <summary>
	/// A press steps at once and restarts the per-step timer. The total hold time is only cleared
	/// on release.
	/// </summary>
	void PrevButtonDown(BaseEventData data){
		prevButtonIsDown = true;
		buttonDownDuration = 0f;

		PrevLevel ();
	}
	void PrevButtonUp(BaseEventData data){
		prevButtonIsDown = false;
		totalButtonDownDuration = 0f;
	}
	void NextButtonDown(BaseEventData data){
		nextButtonIsDown = true;
		buttonDownDuration = 0f;

		NextLevel ();
	}
	void NextButtonUp(BaseEventData data){
		nextButtonIsDown = false;
		totalButtonDownDuration = 0f;	
	}

	void PrevLevel(){
		Sound.PlayPiano ();

		// Level.IdxOffsetBy supplies the new index, and UpdateLevel then refreshes the buttons and
		// label for it.
		shownIdx = Level.IdxOffsetBy (shownIdx, -1);
		UpdateLevel ();
	}
	void NextLevel(){
		Sound.PlayPiano ();

		shownIdx = Level.IdxOffsetBy (shownIdx, 1);
		UpdateLevel ();
	}



	/// <summary>
	/// Brings the selector back to the level being played. The controller calls this each time it
	/// opens the panel.
	/// </summary>
	public void ResetIdx(){
		shownIdx = Level.idx;
		UpdateLevel ();
	}

	void UpdateLevel(){
		prevBtn.gameObject.SetActive (shownIdx > 0);
		nextBtn.gameObject.SetActive (Level.IsNotLastLevel (shownIdx));
		restartBtn.gameObject.SetActive (!Level.IsNotPlayable (shownIdx));

		// Reaching index 0, or the index just after the last played level, clears the
		// acceleration, so a held button drops back to 0.2s steps there.
		if (shownIdx == 0 || shownIdx == Level.playedIdx + 1) {
			totalButtonDownDuration = 0f;
		}

		// When a button has just been hidden, its hold is ended too, so Update stops stepping in
		// that direction.
		if (!prevBtn.gameObject.activeSelf) {
			prevButtonIsDown = false;
		}
		if (!nextBtn.gameObject.activeSelf) {
			nextButtonIsDown = false;
		}


		// Displayed numbers are one-based: index 0 shows "1". The checks below override in order,
		// so an index that is both zen and not playable shows "...".
		string text = (shownIdx + 1).ToString();


		if (Level.IsRandom (shownIdx)) {
			text = Language.Random;
		}
		if (Level.IsZen (shownIdx)) {
			text = Language.Zen;
		}
		if (Level.IsNotPlayable (shownIdx)) {
			Debug.Log (shownIdx);
			text = "...";
		}
		levelText.SetText (text);
		ResetLevelTextSize ();
	}

	void UpdateSoundBtn(){
		// The sound button turns gray when sound is off.
		soundBtn.SetTextColor (Sound.on ? MyColor.white : MyColor.gray);
	}

	void UpdateLanguage(){
		UpdateLevel ();

		languageBtn.SetText (Language.AnotherLanguage);
		creditsText.SetText (Language.Credits);

		// Lets the owner refresh its own text after a language switch.
		if (updateLanguageDelegate != null) {
			updateLanguageDelegate ();
		}
	}

	void TapRestartBtn(){
		Sound.PlayPiano ();

		// The level only changes when an owner is listening. It is switched to the shown index
		// before the owner reloads.
		if (restartDelegate != null) {
			Level.ChangeTo (shownIdx);
			restartDelegate ();
		}
	}

	void TapSoundBtn(){
		Sound.Toggle ();
		Sound.PlayPiano ();
		UpdateSoundBtn ();
	}

	void TapLanguageBtn(){
		Sound.PlayPiano ();
		Language.ChangeLanguage ();
		UpdateLanguage ();
	}

	public override void SetSubUIs ()
	{
		base.SetSubUIs ();

		// The backdrop leaves a band of handlePercentage of the height uncovered. With h = 1000
		// and 0.2, it is 800 high and centred at 600, spanning 200 to 1000.
		bg.SetRect (w * 0.5f, h * (0.5f + handlePercentage * 0.5f), w, h * (1 - handlePercentage));

		// The top row sits 0.1 of the shorter side from the top edge in landscape, and 0.2 in
		// portrait.
		float cSht = w > h ? 0.1f : 0.2f;
		// credits
		languageBtn.SetRect (w * 0.5f + sht * 0.4f, h - sht * cSht, sht * 0.2f, sht * 0.2f);
		languageBtn.SetFontSize (0.2f);

		creditsText.SetRect (w * 0.5f - sht * 0.04f, h - sht * cSht, sht * 0.8f, sht * 0.2f);
		creditsText.SetFontSize (0.15f);

		// level
		levelText.SetRect (w * 0.5f, h * 0.6f, sht * 0.4f, sht * 0.2f);
		ResetLevelTextSize ();

		// << / >>
		prevBtn.SetRect (w * 0.5f - sht * 0.2f, h * 0.6f, sht * 0.2f, sht * 0.2f);
		prevBtn.SetFontSize (0.42f);

		nextBtn.SetRect (w * 0.5f + sht * 0.2f, h * 0.6f, sht * 0.2f, sht * 0.2f);
		nextBtn.SetFontSize (0.4f);

		restartBtn.SetRect (w * 0.5f + sht * 0.4f, h * 0.6f, sht * 0.2f, sht * 0.2f);
		restartBtn.SetFontSize (0.45f);

		soundBtn.SetRect (w * 0.5f - sht * 0.4f, h * 0.6f, sht * 0.2f, sht * 0.2f);
		soundBtn.SetFontSize (0.35f);
	}

	void ResetLevelTextSize(){
		// Word labels for random and zen levels use a smaller font than numbers: 0.3 in Chinese,
		// 0.25 otherwise, against 0.4 for numbers.
		levelText.SetFontSize((Level.IsRandom (shownIdx) || Level.IsZen(shownIdx)) ? (Language.isChinese ? 0.3f : 0.25f) : 0.4f);
	}
		

	//============ private members   =====================
	public float handlePercentage = 0.2f;

	int shownIdx = 0;

	bool prevButtonIsDown = false;
	bool nextButtonIsDown = false;
	/// <summary>
	/// buttonDownDuration is the time since the last repeat step. totalButtonDownDuration is the
	/// time since the press and drives the acceleration.
	/// </summary>
	float buttonDownDuration = 0f;
	float totalButtonDownDuration = 0f;

}	
