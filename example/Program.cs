// The start: plays Unity's part for the game. It builds the launch and play scenes as the Unity scenes hold them,
// runs the frames through the stand-in in stubs/, hands the player's typed taps to the game and prints what a
// player would see, as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code when Host loads it, filling the controllers' fields while their canvas
/// is still inactive. Start must come first, resetting Host and PlayerPrefs and loading the launch
/// scene. Run turns one command into pointer events, clicks, faked touches or waiting, each
/// advancing Host by whole frames of 1/60 s. Describe then reads the scene back through
/// FindObjectsOfType: a status line, every non-empty active Text and, while a GraphView is active,
/// a summary of the drawing.
/// </summary>
public static class Program {
	public const float frame = 1f / 60f;

	public static void Main(string[] args) {
		Start(args.Length > 0 ? args[0] : "playerprefs.txt");
		Console.WriteLine(Describe());
		string line;
		while ((line = Console.ReadLine()) != null) {
			// A command that fails prints its message instead of the scene; the loop ends when
			// input runs out.
			Console.WriteLine(Run(line) ?? Describe());
		}
	}

	public static void Start(string playerPrefsPath) {
		Host.Clear();
		Screen.width = 1280;
		Screen.height = 720;
		PlayerPrefs.path = playerPrefsPath;
		Host.sceneBuilders["LaunchScene"] = BuildLaunchScene;
		Host.sceneBuilders["PlayScene"] = BuildPlayScene;
		// LoadScene only marks the scene as pending: the first Step finds no behaviours and builds
		// the launch scene at its end, and the second runs that scene's Start and Update.
		SceneManager.LoadScene("LaunchScene");
		Host.Step(frame);
		Host.Step(frame);
	}

	static void BuildLaunchScene() {
		BuildCamera();
		GameObject canvas = InactiveCanvas();
		LaunchController launch = canvas.AddComponent<LaunchController>();
		launch.se = AudioObject("SE");
		launch.se2 = AudioObject("SE2");
		launch.se3 = AudioObject("SE3");
		launch.bgm = AudioObject("BGM");
		launch.ad = new GameObject("Ad");
		// Ad is active and has no parent, so its Awake runs as soon as it is added, before the
		// canvas and LaunchController wake.
		launch.ad.AddComponent<Ad>();
		Activate(canvas);
	}

	static void BuildPlayScene() {
		BuildCamera();
		GameObject light = new GameObject("Directional Light");
		GameObject canvas = InactiveCanvas();
		PlayController play = canvas.AddComponent<PlayController>();
		play.directionLight = light;
		play.soundName = new GameObject("Sound Name");
		play.soundName.transform.SetParent(canvas.transform);
		play.soundName.AddComponent<Text>();

		GameObject screen = new GameObject("Screen");
		screen.transform.SetParent(canvas.transform);
		screen.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		EventTrigger trigger = screen.AddComponent<EventTrigger>();
		AddEntry(trigger, EventTriggerType.PointerDown, play.ScreenButtonDown);
		AddEntry(trigger, EventTriggerType.PointerUp, play.ScreenButtonUp);
		Activate(canvas);
	}

	static void BuildCamera() {
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 5f;
		camera.transform.position = new Vector3(0, 0, -10);
	}

	// The controller's fields are set on the inactive canvas, before its Awake.
	static GameObject InactiveCanvas() {
		GameObject canvas = new GameObject("Canvas");
		canvas.SetActive(false);
		canvas.AddComponent<RectTransform>();
		return canvas;
	}

	static void Activate(GameObject canvas) {
		canvas.SetActive(true);
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
	}

	static GameObject AudioObject(string name) {
		GameObject go = new GameObject(name);
		go.AddComponent<AudioSource>();
		return go;
	}

	static void AddEntry(EventTrigger trigger, EventTriggerType type, Action action) {
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = type;
		entry.callback.AddListener(data => action());
		trigger.triggers.Add(entry);
	}

	// Runs one command; gives a line saying what is wrong, or null.
	public static string Run(string command) {
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "Type a command: tap, press, release, wait, drag or pinch.";
		// Repeated spaces collapse. Every word after the first is rejoined with single spaces as
		// the object name and also read as a number, NaN where it does not parse in the invariant
		// culture, so numeric is false if any word is not a number.
		string argument = string.Join(" ", words.Skip(1));
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
		bool numeric = numbers.Length > 0 && !numbers.Any(float.IsNaN);

		switch (words[0]) {
			case "tap": case "press": case "release":
				GameObject target = GameObject.Find(argument);
				if (target == null) return "No active object is named '" + argument + "'.";
				// press fires only PointerDown, release only PointerUp, and tap fires both and
				// then the Button's onClick if there is one; one frame follows in each case.
				if (words[0] != "release") Fire(target, EventTriggerType.PointerDown);
				if (words[0] != "press") Fire(target, EventTriggerType.PointerUp);
				if (words[0] == "tap") target.GetComponent<Button>()?.onClick.Invoke();
				Host.Step(frame);
				return null;
			case "wait":
				if (!numeric || numbers.Length != 1) break;
				// Seconds become whole frames: wait 0.5 runs 30 and wait 0.01 runs 1, while zero
				// or a negative time runs none.
				for (int i = 0; i < Math.Round(numbers[0] / frame); i++) Host.Step(frame);
				return null;
			case "drag":
				if (!numeric || numbers.Length != 2) break;
				// One frame with a single touch at the centre that has moved by DX, DY; the
				// touches are then cleared, so the next frame sees none.
				Touches(new Touch { position = Center(0), deltaPosition = new Vector2(numbers[0], numbers[1]), phase = TouchPhase.Moved });
				Input.touches = new Touch[0];
				return null;
			case "pinch":
				if (!numeric || numbers.Length != 2) break;
				// Two frames: the fingers first stand FROM apart around the centre, one just
				// pressed, then both move to TO apart; pinch 100 300 puts them at x 590 and 690,
				// then at 490 and 790, both at y 360.
				Touches(new Touch { position = Center(-numbers[0] / 2), phase = TouchPhase.Stationary }, new Touch { position = Center(numbers[0] / 2), phase = TouchPhase.Began });
				Touches(new Touch { position = Center(-numbers[1] / 2), phase = TouchPhase.Moved }, new Touch { position = Center(numbers[1] / 2), phase = TouchPhase.Moved });
				Input.touches = new Touch[0];
				return null;
		}
		return "Can't read '" + command.Trim() + "': try tap NAME, press NAME, release NAME, wait SECONDS, drag DX DY or pinch FROM TO.";
	}

	static Vector2 Center(float dx) {
		return new Vector2(Screen.width / 2f + dx, Screen.height / 2f);
	}

	static void Touches(params Touch[] touches) {
		Input.touches = touches;
		Host.Step(frame);
	}

	static void Fire(GameObject target, EventTriggerType type) {
		EventTrigger trigger = target.GetComponent<EventTrigger>();
		// Without an EventTrigger the event is ignored; otherwise every entry of that type runs,
		// each with its own empty BaseEventData.
		if (trigger == null) return;
		foreach (EventTrigger.Entry entry in trigger.triggers) {
			if (entry.eventID == type) entry.callback.Invoke(new BaseEventData());
		}
	}

	public static string Describe() {
		StringBuilder s = new StringBuilder();
		s.AppendLine(string.Format("[{0}] level {1} (Id {2}), sound {3}", Status.now, Level.idx + 1, Level.Id, Sound.on ? "on" : "off"));
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
			if (text.text != string.Empty) s.AppendLine("  " + PathOf(text.transform) + ": " + text.text.Replace("\n", " / "));
		}
		GraphView graph = UnityEngine.Object.FindObjectOfType<GraphView>();
		if (graph != null) {
			// The totals include inactive nodes and lines; a node counts as lit only while active
			// with alpha exactly 1, and only lines whose superview is null are counted.
			NodeView[] nodes = UnityEngine.Object.FindObjectsOfType<NodeView>(true);
			LineView[] lines = UnityEngine.Object.FindObjectsOfType<LineView>(true).Where(l => l.superview == null).ToArray();
			MoverView mover = UnityEngine.Object.FindObjectOfType<MoverView>();
			s.AppendLine(string.Format(CultureInfo.InvariantCulture, "  drawing: nodes lit {0} of {1}, lines shown {2} of {3}, mover {4}, ref {5}, rotation {6}, scale {7:F2}",
				nodes.Count(n => n.color.a == 1f && n.gameObject.activeInHierarchy), nodes.Length,
				lines.Count(l => l.gameObject.activeInHierarchy), lines.Length,
				mover == null ? "hidden" : mover.transform.position.ToString(), PlayController.refPos.x > 999999f ? "none" : PlayController.refPos.ToString(),
				graph.transform.localEulerAngles, graph.scaleX));
		}
		return s.ToString().TrimEnd();
	}

	static string PathOf(Transform t) {
		string path = t.gameObject.name;
		// The topmost ancestor's name is left out, so a Text under Canvas/Sound Name shows as
		// Sound Name, and an object with no parent keeps its own name.
		for (Transform p = t.parent; p != null && p.parent != null; p = p.parent) path = p.gameObject.name + "/" + path;
		return path;
	}
}
