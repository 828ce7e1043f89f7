/*
 * Checks how the level list limits navigation by the last played level, how CheckUpdate moves a
 * saved index when levels are added, and how the level grammar parses parameters, nodes, units,
 * vectors and unit dictionaries. Level keeps its indices in static fields that every test sets, so
 * parallel test runs are turned off.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules of the level list and of the level grammar.
public class LevelRulesTests {
	/// <summary>
	/// Sets the highest level index and the last played index that the navigation checks read.
	/// </summary>
	static void SetLevels(int maxIdx, int playedIdx) {
		Level.maxIdx = maxIdx;
		Level.playedIdx = playedIdx;
	}

	[Fact]
	public void NavigationStopsAtTheFirstUnplayedLevelUntilTheBasicGameIsCompleted() {
		// With level 5 played last, moving forward is capped at 6, the first unplayed level, and
		// moving back is capped at 0.
		SetLevels(99, 5);
		Assert.Equal(6, Level.IdxOffsetBy(5, 3));
		Assert.Equal(0, Level.IdxOffsetBy(1, -4));
		Assert.True(Level.IsNotLastLevel(5));
		Assert.False(Level.IsNotLastLevel(6));
		Assert.False(Level.IsNotPlayable(6));
		Assert.True(Level.IsNotPlayable(7));
	}

	[Fact]
	public void NavigationAfterTheBasicGameSkipsUnplayedLevelsToTheRandomAndZenLevels() {
		// Levels 100 to 129 are unplayed, so stepping from 101 jumps to 130 and back from 130 to
		// 101, and 131 is the last level.
		SetLevels(129, 99);
		Assert.Equal(101, Level.IdxOffsetBy(100, 1));
		Assert.Equal(130, Level.IdxOffsetBy(101, 1));
		Assert.Equal(101, Level.IdxOffsetBy(130, -1));
		Assert.Equal(131, Level.IdxOffsetBy(131, 5));
		Assert.True(Level.IsNotPlayable(101));
		Assert.False(Level.IsNotPlayable(130));
		Assert.True(Level.IsNotLastLevel(130));
		Assert.False(Level.IsNotLastLevel(131));
		Assert.True(Level.IsRandom(130) && Level.IsZen(131));
	}

	[Fact]
	public void CheckUpdateMovesAPlayerBeyondTheOldLevelsToTheFirstNewOne() {
		// Points PlayerPrefs at a temporary file, because CheckUpdate saves oldMaxIdx.
		PlayerPrefs.path = System.IO.Path.GetTempFileName();
		SetLevels(129, 99);
		// Index 101 lies past the old maximum of 99, so it drops to 100 and the new maximum of 129
		// is saved.
		Level.oldMaxIdx = 99;
		Level.idx = 101;
		Level.CheckUpdate();
		Assert.Equal(100, Level.idx);
		Assert.Equal(129, Level.oldMaxIdx);
		Assert.Equal(129, PlayerPrefs.GetInt("Level.oldMaxIdx"));

		// With only 50 played, index 100 drops to 51, the first unplayed level.
		SetLevels(129, 50);
		Level.oldMaxIdx = 99;
		Level.idx = 100;
		Level.CheckUpdate();
		Assert.Equal(51, Level.idx);

		// An index inside the old range is left as it is.
		Level.idx = 7;
		Level.CheckUpdate();
		Assert.Equal(7, Level.idx);
	}

	[Fact]
	public void ParametersNodesAndUnitsReadTheGrammar() {
		Parameter p = new Parameter("tx2.-15");
		Assert.Equal(ParameterType.tx, p.type);
		Assert.Equal(2, p.idx);
		Assert.Equal(-15f, p.value);
		// "rz.51429" reads as 51.429, while "osd" has no value and reads as 3.
		Assert.Equal(51.429f, new Parameter("rz.51429").value, 3);
		Assert.Equal(3f, new Parameter("osd").value);

		// The expected numbers show the text values scaled down: 10 becomes 1, 12500 becomes 1.25
		// and -10 becomes -1.
		Node arc = new Node("arc.10.0.0.12500.-10");
		Assert.Equal(NodeType.arc, arc.type);
		Assert.Equal(1f, arc.p.x, 4);
		Assert.Equal(1.25f, arc.arcCenter.x, 4);
		Assert.Equal(-1f, arc.arcCenter.y, 4);
		Assert.Equal(NodeType.point, new Node("5.5").type);

		Unit unit = new Unit(UnitType.repeat);
		// "sAll2.-5" sets the sx and sz coordinate scales of axis 2 to -0.5 and leaves the plain
		// sx value at 0.
		unit.ParseParameters(new string[] { "sAll2.-5", " ", "rz.90" });
		Assert.Equal(-0.5f, unit.CoordinateScaleValueOf(2, ParameterType.sx));
		Assert.Equal(-0.5f, unit.CoordinateScaleValueOf(2, ParameterType.sz));
		Assert.Equal(0f, unit.ValueOf(ParameterType.sx));
		Assert.Equal(90, unit.IntValueOf(ParameterType.rz));
	}

	[Fact]
	public void StringToVector3ReadsDotDecimalsOnADeviceWithACommaLocale() {
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// German formatting uses a comma as its decimal sign, and the finally block restores the
		// culture for the later tests.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try {
			Assert.Equal(new Vector3(1.5f, -2.25f, 3f), File.StringToVector3("1.5/-2.25/3"));
		} finally {
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ParseUnitDictStopsAtAUnitStringTooShort() {
		// Parsing stops at "root:container", so only "p" ends up in the dictionary.
		Dictionary<string, Unit> units = Graph.ParseUnitDict("p:path::0.0:10.0/root:container/q:path::0.0");
		Assert.Equal(new[] { "p" }, units.Keys);
		Assert.Equal(2, units["p"].path.nodes.Count);

		// Sub-unit ids are split on dots, and "tx.-30" gives a coordinate scale of -3.
		units = Graph.ParseUnitDict("root:fractal:p.q:tx.-30/p:path::0.0:10.0");
		Assert.Equal(UnitType.fractal, units["root"].type);
		Assert.Equal(new[] { "p", "q" }, units["root"].subUnitIds);
		Assert.Equal(-3f, units["root"].CoordinateScaleValueOf(ParameterType.tx));
	}
}
