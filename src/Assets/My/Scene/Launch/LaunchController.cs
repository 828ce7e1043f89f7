/*
 * Runs the first scene. It keeps the audio and ad objects alive, hands their AudioSources to
 * Sound, and loads level progress. It then shows either the language buttons or, once a language
 * is determined, a full-screen warning button. Choosing a language hides both language buttons and
 * shows the warning. Clicking the warning plays a sound and loads PlayScene once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Events;

public class LaunchController : Controller {

	public GameObject se;
	public GameObject se2;
	public GameObject se3;
	public GameObject bgm;
	public GameObject ad;

	UI chineseButton;
	UI englishButton;
	UI warningButton;

	/// <summary>
	/// Set once the scene load begins. From then on, further language choices and repeated loads
	/// are ignored.
	/// </summary>
	bool changingScene = false;

	void Awake() {
		// DontDestroyOnLoad objects in first scene avoid them from being loaded again in an unneeded time.
		DontDestroyOnLoad(se);
		DontDestroyOnLoad(se2);
		DontDestroyOnLoad(se3);
		DontDestroyOnLoad(bgm);
		DontDestroyOnLoad(ad);
	}

	void Start() {

		// Sound receives its sources here before it loads sound effects and applies volume.
		Sound.bgmSource = bgm.GetComponent<AudioSource>();
		Sound.seSource = se.GetComponent<AudioSource>();
		Sound.seSource2 = se2.GetComponent<AudioSource>();
		Sound.seSource3 = se3.GetComponent<AudioSource>();

		Sound.LoadSEs();
		Sound.UpdateVolume();

        Level.LoadLevelIdxInfo();
		
		if(Language.determined) {
			InitWarningButton();
		} else {
			InitLanguageButtons();
            SetViews();
        }

        OnRectTransformDimensionsChange();
	}

	public void CloseWarning() {
		Sound.PlayPiano();
		StartGame();
	}

	void InitWarningButton() {
		warningButton = InitBtn("Warning Button", Language.Warning, CloseWarning);
	}

	void InitLanguageButtons() {
		chineseButton = InitBtn("Chinese Button", Language.ChineseString, ChooseChinese);
        englishButton = InitBtn("English Button", Language.EnglishString, ChooseEnglish);
	}

	/// <summary>
	/// Creates a new GameObject under this controller carrying a UI with white text and a button
	/// wired to the given action.
	/// </summary>
	UI InitBtn(string n, string t, UnityAction action) {
		UI ui = new GameObject().AddComponent<UI>();
		ui.name = n;
        ui.gameObject.transform.SetParent(gameObject.transform);

        ui.AddText();
        ui.SetText(t);
        ui.SetTextColor(MyColor.white);
        ui.AddButton();
        ui.AddAction(action);
		return ui;
	}

	public void ChooseChinese() {
		if(changingScene) {
			return;
		}

		Language.SetLanguage(true);
		DetermineLanguage();
	}

	public void ChooseEnglish() {
		if(changingScene) {
			return;
		}

		Language.SetLanguage(false);
		DetermineLanguage();
	}

	public void DetermineLanguage() {
		Sound.PlayPiano();
		Language.Determine();

		// The language buttons are deactivated rather than destroyed, so SetViews still finds them
		// non-null and keeps sizing them.
		chineseButton.gameObject.SetActive(false);
		englishButton.gameObject.SetActive(false);
		InitWarningButton();

		// Layout runs again so the newly created warning button gets its rectangle.
		SetViews();
	}

    void StartGame() {
		if(changingScene) {
			return;
		}
        changingScene = true;
        SceneManager.LoadScene("PlayScene");
	}

	/// <summary>
	/// Lays out whichever buttons exist: language buttons as squares 0.4 × canvasSht wide at 30%
	/// and 70% of the width, and the warning covering the whole canvas.
	/// </summary>
	public override void SetViews() {
		base.SetViews();

		if(chineseButton != null) {
            chineseButton.SetRect(canvasW * 0.3f, canvasH * 0.5f, canvasSht * 0.4f, canvasSht * 0.4f);
            chineseButton.SetFontSize(0.15f);
		}
		if(englishButton != null) {
            englishButton.SetRect(canvasW * 0.7f, canvasH * 0.5f, canvasSht * 0.4f, canvasSht * 0.4f);
            englishButton.SetFontSize(0.15f);
		}
		if(warningButton != null) {
			warningButton.SetRect(canvasW * 0.5f, canvasH * 0.5f, canvasW, canvasH);
			warningButton.SetFontSize(0.05f * canvasSht / canvasH);
		}
	}

}
