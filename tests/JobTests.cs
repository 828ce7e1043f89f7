/*
 * Runs the game in-process through Program.Start and Program.Run command strings (tap, press,
 * release, wait, drag, pinch), and through single Host.Step frames in PlayToEnd. It then checks
 * the game's static state, the texts of objects found by name and the PlayerPrefs file on disk.
 * Open is the usual entry: it writes a fresh temp prefs file, sets the Language and Sound statics,
 * starts the program and passes the warning, so StartPlay and PlayToEnd can follow. Several tests
 * call Open again partway through to reach another level, and one runs the built program as a
 * separate process and reads what it prints.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, driven as the start program drives it: its scene builders,
// the stand-in's frames and taps on the game's own objects by name.
public class JobTests {
	static string prefs;

	// Opens the play scene at a level, through the launch scene's warning, with a PlayerPrefs file of its own.
	internal static void Open(int idx, int playedIdx = -1) {
		prefs = System.IO.Path.GetTempFileName();
		System.IO.File.WriteAllText(prefs, "Level.idx=" + idx + "\nLevel.playedIdx=" + playedIdx + "\nLevel.oldMaxIdx=99\n");
		Language.determined = true;
		Language.isChinese = false;
		Sound.on = true;
		Program.Start(prefs);
		Run("tap Warning Button", "wait 1.2");
	}

	/// <summary>
	/// Each command must give null from Program.Run. The first one that does not fails the test at
	/// that command, and the commands after it are not run.
	/// </summary>
	static void Run(params string[] commands) {
		foreach (string command in commands) Assert.Null(Program.Run(command));
	}

	/// <summary>
	/// Taps until the status leaves wait. At level 0 that takes five taps, as the dialog test
	/// shows, because the dialog's lines are shown while the status is still wait.
	/// </summary>
	internal static void StartPlay() {
		while (Status.now == StatusType.wait) Run("tap Screen");
	}

	// Taps each time the mover is nearest the next node.
	internal static void PlayToEnd() {
		float last = float.MaxValue;
		for (int frames = 0; Status.now == StatusType.play && frames < 6000; frames++) {
			Host.Step(Program.frame);
			float distance = Vector3.Distance(Mover(), PlayController.refPos);
			// A distance larger than the last frame's means the mover has just passed its closest
			// point, so the tap comes one frame late: for distances 0.3, 0.1, 0.2 it taps on the
			// 0.2 frame. Resetting last keeps the first distance after a tap from being compared
			// with the one before it.
			if (distance > last) {
				Run("tap Screen");
				last = float.MaxValue;
			} else {
				last = distance;
			}
		}
	}

	static Vector3 Mover() {
		return UnityEngine.Object.FindObjectOfType<MoverView>().transform.position;
	}

	/// <summary>
	/// GameObject.Find gives null for an unknown name, so this throws there; tests that expect an
	/// object to be gone call GameObject.Find themselves.
	/// </summary>
	static Text TextOf(string name) {
		return GameObject.Find(name).GetComponent<UI>().text;
	}

	static Transform Graph() {
		return UnityEngine.Object.FindObjectOfType<GraphView>().transform;
	}

	[Fact]
	public void AFirstStartAsksForTheLanguageThenShowsTheWarningThenTheFirstLevelsDialog() {
		Language.determined = false;
		Program.Start(System.IO.Path.GetTempFileName());
		Assert.Equal("简体中文", TextOf("Chinese Button").text);
		Assert.Equal("English", TextOf("English Button").text);
		Run("tap English Button");
		Assert.Null(GameObject.Find("English Button"));
		Assert.Equal(Language.Warning, TextOf("Warning Button").text);
		Run("tap Warning Button", "wait 1.2");
		Assert.Null(GameObject.Find("Warning Button"));
		Assert.Equal("1", Level.Id);
		Assert.Equal("Hi! I'd like to draw something.", TextOf("Dialog").text);
	}

	[Fact]
	public void ALaterStartOpensOnTheWarningInTheSavedLanguageAndResumesTheSavedLevel() {
		string path = System.IO.Path.GetTempFileName();
		System.IO.File.WriteAllText(path, "Language.determined=1\nLanguage.isChinese=1\nLevel.idx=3\nLevel.playedIdx=2\nLevel.oldMaxIdx=99\n");
		// Passes the prefs path as the program's argument, so the saved Language keys, not statics
		// set by this test, decide the Chinese texts expected below.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "example.dll " + path);
		start.WorkingDirectory = AppContext.BaseDirectory;
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		using (Process example = Process.Start(start)) {
			example.StandardInput.WriteLine("tap Warning Button");
			example.StandardInput.WriteLine("wait 1");
			example.StandardInput.Close();
			string output = example.StandardOutput.ReadToEnd();
			example.WaitForExit();
			Assert.DoesNotContain("English Button", output);
			Assert.Contains("Warning Button/Text: 玩的时候", output);
			Assert.Contains("level 4 (Id 4)", output);
			Assert.Contains("Dialog/Text: 画完以后", output);
		}
	}

	[Fact]
	public void TheDialogShowsLineByLineThenPlayStartsAndFromTheFifthLevelHidesIt() {
		Open(0);
		Assert.Equal("Hi! I'd like to draw something.", TextOf("Dialog").text);
		Run("tap Screen");
		Assert.Equal("Hi! I'd like to draw something.\nA little dot will walk along the path.", TextOf("Dialog").text);
		Run("tap Screen", "tap Screen", "tap Screen");
		Assert.Equal(StatusType.wait, Status.now);
		Run("tap Screen");
		Assert.Equal(StatusType.play, Status.now);
		Assert.NotNull(GameObject.Find("Dialog"));

		// At index 4 the dialog starts with a different line, and the Dialog object is gone once
		// play starts; at index 0 it is still there during play.
		Open(4, 4);
		Assert.Equal("From now on", TextOf("Dialog").text);
		StartPlay();
		Assert.Null(GameObject.Find("Dialog"));

		Open(5, 5);
		Assert.Equal(Language.Start, TextOf("Dialog").text);
	}

	[Fact]
	public void TapsAtEachNodeDrawEveryCopyAndTheLastNodeEndsTheLevelAndSavesIt() {
		Open(3, 2);
		StartPlay();
		PlayToEnd();
		Assert.Equal(StatusType.ending, Status.now);
		NodeView[] nodes = UnityEngine.Object.FindObjectsOfType<NodeView>();
		LineView[] lines = UnityEngine.Object.FindObjectsOfType<LineView>();
		// These counts belong to the level data at index 3. Of the ten nodes, eight are fully
		// opaque after play and four of those lie above y = 0, and there are six lines.
		Assert.Equal(10, nodes.Length);
		Assert.Equal(8, nodes.Count(n => n.color.a == 1f));
		Assert.Equal(4, nodes.Count(n => n.color.a == 1f && n.transform.position.y > 0));
		Assert.Equal(6, lines.Length);
		Assert.Null(UnityEngine.Object.FindObjectOfType<MoverView>());
		Run("wait 1");
		Assert.Equal(StatusType.ended, Status.now);
		Assert.Equal(Language.Win, TextOf("Dialog").text);
		Assert.Contains("Level.playedIdx=3", System.IO.File.ReadAllText(prefs));
	}

	[Fact]
	public void AMissSendsTheMoverBackToTheStartAndWidensTheTolerance() {
		Open(0);
		StartPlay();
		Run("wait 0.5", "tap Screen");
		Assert.InRange(Mover().y, -2f, -1.9f);
		// The precision 4 compares to four decimal places: the tolerance reads 0.505 right after
		// the miss and 0.51 a second and a half later.
		Assert.Equal(0.505f, MySize.tolerance, 4);
		Run("wait 1.5");
		Assert.Equal(0.51f, MySize.tolerance, 4);
		Assert.True(Mover().y < 0);
	}

	[Fact]
	public void ADoubleTapOnAFinishedLevelLoadsTheNextOneAndASingleTapDoesNot() {
		Open(0);
		StartPlay();
		PlayToEnd();
		// Two taps half a second apart leave the level ended. The two taps that follow with no
		// wait between them load idx 1, whose Id is 2.
		Run("wait 1", "tap Screen", "wait 0.5", "tap Screen", "wait 1");
		Assert.Equal(StatusType.ended, Status.now);
		Run("tap Screen", "tap Screen", "wait 1");
		Assert.Equal(StatusType.wait, Status.now);
		Assert.Equal(1, Level.idx);
		Assert.Equal("2", Level.Id);
	}

	[Fact]
	public void ThePausePanelPausesAndPicksAPlayedLevelToRestart() {
		Open(2, 3);
		StartPlay();
		Run("tap Pause Panel");
		Assert.Equal(StatusType.pause, Status.now);
		Assert.Equal("3", TextOf("Level").text);
		Run("tap Next", "tap Next");
		// The picker shows idx plus one, so the file's idx 2 reads 3. With playedIdx 3 it goes up
		// to 5, one past the last played level, and then hides Next.
		Assert.Equal("5", TextOf("Level").text);
		Assert.Null(GameObject.Find("Next"));
		Run("press Prev", "wait 0.5", "release Prev");
		Assert.Equal("2", TextOf("Level").text);
		Run("tap Pause Panel");
		Assert.Equal(StatusType.play, Status.now);

		Run("tap Pause Panel", "tap Prev", "tap Restart", "wait 1");
		Assert.Equal(1, Level.idx);
		Assert.Equal("2", Level.Id);
		Assert.Equal(StatusType.wait, Status.now);

		// After the basic game, with more levels than were played: one not yet open.
		Level.maxIdx = 129;
		// Set directly with no Open, so the next pause reads them: idx 101 is past playedIdx 99,
		// so the picker shows "..." and offers no Restart.
		Level.playedIdx = 99;
		Level.idx = 101;
		Run("tap Pause Panel");
		Assert.Equal("...", TextOf("Level").text);
		Assert.Null(GameObject.Find("Restart"));
	}

	[Fact]
	public void TheSoundButtonTurnsSoundOffAndOnAndATapPlaysANoteOnAFreeSource() {
		Open(0);
		Run("tap Pause Panel", "tap Sound");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(MyColor.gray, TextOf("Sound").color);
		Assert.Contains("Sound.on=0", System.IO.File.ReadAllText(prefs));
		Run("wait 1", "tap Sound");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(MyColor.white, TextOf("Sound").color);
		Assert.Contains("Sound.on=1", System.IO.File.ReadAllText(prefs));
		AudioSource[] sources = new[] { "SE", "SE2", "SE3" }.Select(n => GameObject.Find(n).GetComponent<AudioSource>()).ToArray();
		Assert.Equal(new[] { true, false, false }, sources.Select(s => s.isPlaying));
		Run("tap Sound");
		Assert.Equal(new[] { true, true, false }, sources.Select(s => s.isPlaying));
		Assert.InRange(int.Parse(GameObject.Find("Sound Name").GetComponent<Text>().text), -7, 7);
	}

	[Fact]
	public void TheLanguageButtonSwitchesTheDialogTheCreditsAndItsOwnTextAndSavesTheChoice() {
		Open(0);
		Run("tap Screen", "tap Pause Panel", "tap Language");
		Assert.Equal("你好！我想画点东西。\n一个小点会沿着路线走。", TextOf("Dialog").text);
		Assert.Equal("版本：1.00      开发者：Elrera", TextOf("Credits").text);
		Assert.Equal("En", TextOf("Language").text);
		Assert.Contains("Language.isChinese=1", System.IO.File.ReadAllText(prefs));
	}

	[Fact]
	public void TheRandomLevelDrawsALevelOfTheDataAndTheZenLevelAGeneratedOneThatPlaysToItsEnd() {
		Open(100, 99);
		Assert.Equal(Language.RandomLevel, TextOf("Dialog").text);
		Assert.Contains(Level.Id, Data.all["level"].Ids);
		Run("tap Pause Panel", "tap Next");
		Assert.Equal("Zen", TextOf("Level").text);
		Run("tap Restart", "wait 1");
		Assert.True(Level.isZen);
		Assert.Equal(Language.ZenLevel, TextOf("Dialog").text);
		StartPlay();
		PlayToEnd();
		Assert.Equal(StatusType.ending, Status.now);
	}

	[Fact]
	public void TouchesTurnAndZoomAFinishedDrawingFromTheTwentyFirstLevelOn() {
		Open(19, 19);
		StartPlay();
		PlayToEnd();
		Run("wait 2", "drag 100 0", "pinch 100 200");
		Assert.Equal(0f, Graph().localEulerAngles.y, 1);
		Assert.Equal(1f, Graph().localScale.x, 3);

		Open(20, 20);
		StartPlay();
		PlayToEnd();
		Run("wait 2", "drag 100 0");
		// localEulerAngles keeps angles from 0 to 360, so 310 is a turn of -50 degrees; the
		// precision 1 compares to one decimal place.
		Assert.Equal(310f, Graph().localEulerAngles.y, 1);
		Run("pinch 100 200");
		Assert.Equal(1.5f, Graph().localScale.x, 3);
	}

	[Fact]
	public void TheFirstTenLevelsAreBlackAndWhiteTheEleventhTakesTheFirstColourSetAnd3DLevelsAGradient() {
		Open(9, 9);
		SpriteRenderer background = GameObject.Find("Bg").GetComponent<SpriteRenderer>();
		Assert.Equal(MyColor.black, background.color);
		Assert.Equal(MyColor.lightGray.r, UnityEngine.Object.FindObjectsOfType<NodeView>(true)[0].GetComponent<MeshRenderer>().material.color.r);

		Open(10, 10);
		background = GameObject.Find("Bg").GetComponent<SpriteRenderer>();
		Assert.Equal(MyColor.colorSet2D[0].bg, background.color);
		Assert.Equal(MyColor.colorSet2D[0].node.r, UnityEngine.Object.FindObjectsOfType<NodeView>(true)[0].GetComponent<MeshRenderer>().material.color.r);

		Open(20, 20);
		Assert.Equal(512f, GameObject.Find("Bg").GetComponent<SpriteRenderer>().sprite.rect.width);
	}

	[Fact]
	public void EveryEighthPlaySceneShowsAnAd() {
		// Output is captured only after Open, so only lines printed during the restarts are
		// counted. The finally puts Console.Out back even when an assertion fails.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		try {
			Open(0);
			Console.SetOut(output);
			int[] ads = new int[16];
			for (int scene = 0; scene < 16; scene++) {
				Run("tap Pause Panel", "tap Restart", "wait 0.6");
				ads[scene] = output.ToString().Split("An ad was shown").Length - 1;
			}
			Assert.Equal(1, ads[7]);
			Assert.Equal(2, ads[15]);
			Assert.Equal(1, ads[Array.IndexOf(ads, 1) + 7]);
		} finally {
			Console.SetOut(console);
		}
	}
}
