/*
 * Builds the unit graph for a level in one of two ways: by parsing the units string from the
 * "level" data table, or, for zen play, by stacking randomly generated units. Units live in
 * unitDict keyed by id. A unit names its children by id in subUnitIds, and ConfigUnitDict takes
 * the "root" entry as rootUnit. The zen builder chains root → u4 → u3 → u2 → basic. The static now
 * holds the graph in use, and Unit(id) looks units up in it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Graph {

	public static Graph now = new Graph();
	public Dictionary<string, Unit> unitDict;
	public Unit rootUnit = new Unit();
	public PointType pointType;
	public LineType lineType;
	public bool is3D;

	/// <summary>
	/// If the level id is not in the table, the new graph keeps its default fields and no unit
	/// dictionary is configured.
	/// </summary>
	public static Graph Generate(string levelId) {
		Graph gra = new Graph();

		Dictionary<string, Dictionary<string, string>> lineDict = Data.all["level"].lineDict;
		if(lineDict.ContainsKey(levelId)) {
			Dictionary<string, string> td = lineDict[levelId];

			gra.pointType = ExpandString.Parse<PointType>(td["point"]); 
			gra.lineType = ExpandString.Parse<LineType>(td["line"]); 
			// Only the exact string "3" makes the graph 3D.
			gra.is3D = td["dimension"] == "3";

			string unitsStr = td["units"];
			Dictionary<string, Unit> unitDict = ParseUnitDict(unitsStr);
			gra.ConfigUnitDict(unitDict);
		}

		return gra;
	}

	/// <summary>
	/// Units are separated by '/' and fields by ':' in the order id:type:subIds:rest. For example,
	/// "root:container:u1:rz.90" gives id root, type container, subUnitIds {"u1"} and parameter
	/// rz.90. For a path unit, each remaining field becomes a Node instead.
	/// </summary>
	public static Dictionary<string, Unit> ParseUnitDict(string unitsStr) {
		Dictionary<string, Unit> unitDict = new Dictionary<string, Unit>();
		List<string> unitStrList = new List<string>(unitsStr.Split('/'));

		foreach(string unitStr in unitStrList) {
			List<string> unitInfoList = new List<string>(unitStr.Split(':'));

			// Parsing stops at the first entry with fewer than three fields, and the units parsed
			// so far are returned.
			if(unitInfoList.Count < 3) {
				Debug.Log("Not enough compenents in unit string: " + unitStr + "," + unitsStr);
				return unitDict;
			}

			string unitId = unitInfoList[0];
			// Each RemoveAt(0) consumes a field, so index 0 is always the next field to read.
			unitInfoList.RemoveAt(0);

			UnitType unitType = ExpandString.Parse<UnitType>(unitInfoList[0]);
			unitInfoList.RemoveAt(0);

			Unit tempUnit = new Unit(unitType);
			tempUnit.ParseSubUnitIds(unitInfoList[0]);
			unitInfoList.RemoveAt(0);

			if(unitType == UnitType.path) {
				tempUnit.ParsePath(unitInfoList.ToArray());
			} else {
				tempUnit.ParseParameters(unitInfoList.ToArray());
			}

			// A repeated id overwrites the earlier unit.
			unitDict[unitId] = tempUnit;
		}
		return unitDict;
	}

	/// <summary>
	/// A missing id yields a fresh default Unit (path type, no nodes) rather than an error.
	/// </summary>
	public static Unit Unit(string unitId) {
		if(now.unitDict.ContainsKey(unitId)) {
			return now.unitDict[unitId];
		}

		return new Unit();
	}

	/// <summary>
	/// rootUnit is replaced only when a "root" key exists; otherwise it keeps its previous value.
	/// </summary>
	public void ConfigUnitDict(Dictionary<string, Unit> uDict) {
		unitDict = uDict;

		foreach(string uId in uDict.Keys) {
			Unit uUnit = uDict[uId];
			if(uId == "root") {
				rootUnit = uUnit;
			}
		}
	}

	public static Graph GenerateZen() {
		Graph gra = new Graph();

		// nodeCount is 5 to 10, because the integer Random.Range excludes its upper bound.
		int pathAngle = ExpandArray.RandomGet<int>(new int[]{45, 60, 90, 120});
		int nodeCount = UnityEngine.Random.Range(5, 11);

		gra.is3D = R.Bingo2();
		Dictionary<string, Unit> unitDict = new Dictionary<string, Unit>();

		unitDict["basic"] = GeneratePathUnit(nodeCount, pathAngle);

		Unit u2 = GenerateSecondaryUnit(nodeCount, pathAngle);
		// Generators never set children, so each layer is linked to the one below it here, after
		// it is created.
		u2.subUnitIds = new string[]{"basic"};

		// In some 3D graphs u2 is swapped for a fractal that references "basic" twice.
		if(gra.is3D && R.Bingo(4)) {
			u2 = GenerateMultiple(nodeCount, pathAngle);
			u2.subUnitIds = new string[]{"basic", "basic"};
		}
		unitDict["u2"] = u2;


		Unit u3 = GenerateTertiaryUnit(nodeCount, pathAngle);
		u3.subUnitIds = new string[]{"u2"};
		unitDict["u3"] = u3;

		// This initial value is always overwritten by one of the two branches below.
		Unit u4 = new Unit(UnitType.container);
		if(gra.is3D) {
			u4 = Generate3D(nodeCount, pathAngle);
		} else {
			u4 = GenerateQuaternaryUnit(nodeCount, pathAngle);
		}
		u4.subUnitIds = new string[]{"u3"};
		unitDict["u4"] = u4;

		Unit uRoot = GenerateRootUnit(gra.is3D);
		uRoot.subUnitIds = new string[]{"u4"};
		unitDict["root"] = uRoot;

		gra.ConfigUnitDict(unitDict);

		if(gra.is3D) {
			gra.pointType = ExpandArray.RandomGet<PointType>(new PointType[]{PointType.sphere, PointType.smallSphere});
			gra.lineType = LineType.cylinder;
		} else {
			gra.pointType = ExpandArray.RandomGet<PointType>(new PointType[]{PointType.disk, PointType.smallDisk});
			gra.lineType = ExpandArray.RandomGet<LineType>(new LineType[]{LineType.prism, LineType.thinPrism});
		}

		// Among the chosen angles only 45 and 90 pass the modulo test, and Range(0, 5) == 0 then
		// gives cube points one time in five.
		if(pathAngle % 45 == 0 && UnityEngine.Random.Range(0, 5) == 0) {
			gra.pointType = PointType.cube;
		}

		return gra;
	}

	static Unit GenerateSecondaryUnit(int nodeCount, int pathAngle) {
		// Range(0, 2) returns 0 or 1, so the linear and fractal layouts are equally likely.
		int random = UnityEngine.Random.Range(0, 2);

		if(random == 0) {
			return GenerateLinear(nodeCount, pathAngle);
		} else {
			return GenerateFractal(nodeCount, pathAngle);
		}
	}

	static Unit GenerateTertiaryUnit(int nodeCount, int pathAngle) {
		// Range(0, 3) gives three equal cases: circle, X mirror or plain container.
		int random = UnityEngine.Random.Range(0, 3);

		if(random == 0) {
			return GenerateCircle(nodeCount, pathAngle);
		} else if(random == 1) {
			return GenerateXMirror(nodeCount, pathAngle);
		} else {
			return GenerateContainer(nodeCount, pathAngle);
		}
	}

	static Unit GenerateQuaternaryUnit(int nodeCount, int pathAngle) {
		int random = UnityEngine.Random.Range(0, 2);
		if(random == 0) {
			return GenerateYMirror(nodeCount, pathAngle);
		} else {
			return GenerateCircle(nodeCount, pathAngle);
		}
	}

	static Unit Generate3D(int nodeCount, int pathAngle) {
		Unit u = new Unit(UnitType.container);
		if(R.Bingo(3)) {
			u = Generate3DFractal(nodeCount, pathAngle);
		} else {
			// Angles of 45 and 90 get a four-fold repeat at 90 degrees, while 60 and 120 get a
			// six-fold repeat at 60 degrees.
			if(pathAngle % 45 == 0) {
				if(R.Bingo2()) {
					u = GenerateThree();
				} else {
					u = GenerateCylinder4();
				}
			} else {
				u = GenerateCylinder6();
			}
		}
		return u;
	}

	static Unit GenerateRootUnit(bool is3D) {
		Unit u = new Unit(UnitType.container);
		if(is3D) {
			// A 3D root gets all three of these parameters set to 15, one for each axis.
			u.AddParameter("arx.15");
			u.AddParameter("ary.15");
			u.AddParameter("arz.15");
		}
		return u;
	}

	static Unit GenerateThree() {
		Unit u = new Unit(UnitType.three);
		u.AddParameter("ry.90");
		u.AddParameter("rz.90");
		return u;
	}

	static Unit GenerateCylinder6() {
		Unit u = new Unit(UnitType.repeat);
		u.AddParameter("repeatCount.6");

		if(R.Bingo2()) {
			u.AddParameter("rx.60");
		} else {
			u.AddParameter("ry.60");
		}
		return u;
	}

	static Unit GenerateCylinder4() {
		Unit u = new Unit(UnitType.repeat);
		u.AddParameter("repeatCount.4");
		if(R.Bingo2()) {
			u.AddParameter("rx.90");
		} else {
			u.AddParameter("ry.90");
		}
		return u;
	}

	static Unit Generate3DFractal(int nodeCount, int pathAngle) {
		Unit subU = new Unit(UnitType.fractal);
		subU.AddParameter("repeatCount.2");
		int layer = 2;
		subU.AddParameter("layer." + layer.ToString());
		subU.AddParameter("tz.15");
		subU.AddParameter("tz2.-15");
		return subU;
	}

	static Unit GenerateLinear(int nodeCount, int pathAngle) {
		Unit subU = new Unit(UnitType.repeat);

		// For paths of 6 nodes or fewer the step multiplier is 1 or 2; otherwise it is 1. So
		// nodeCount 5 with multiplier 2 gives tx = MySize.unit * 10 * R.PM().
		int limit = nodeCount <= 6? 2 : 1; 
		float tx = MySize.unit * 5 * UnityEngine.Random.Range(1, limit + 1) * R.PM();
		subU.AddParameter("tx." + tx.ToString());

		// repeatCount is 2 or 3 for small paths and always 2 for larger ones, since the upper
		// bound is exclusive.
		int repeatCount = UnityEngine.Random.Range(2, nodeCount <= 6? 4 : 3);
		subU.AddParameter("repeatCount." + repeatCount.ToString());
		return subU;
	}

	static Unit GenerateCircle(int nodeCount, int pathAngle) {
		Unit subU = new Unit(UnitType.repeat);

		int repeatCount = 3;
		// Large paths (over 6 nodes) are limited to few copies: 4 for right-angle families, and 3
		// or 6 otherwise.
		if(pathAngle == 45 || pathAngle == 90) {
			repeatCount = ExpandArray.RandomGet<int>(new int[]{4, 8, 12});
			if(nodeCount > 6) {
				repeatCount = 4;
			}
		} else {
			repeatCount = ExpandArray.RandomGet<int>(new int[]{3, 6, 9, 12});
			if(nodeCount > 6) {
				repeatCount = ExpandArray.RandomGet<int>(new int[]{3, 6});
			}
		}

		// Dividing the full turn spreads the copies evenly: 8 copies give rz 45, and 9 copies give
		// rz 40.
		int rz = 360 / repeatCount;
		subU.AddParameter("repeatCount." + repeatCount.ToString());
		subU.AddParameter("rz." + rz.ToString());
		return subU;
	}

	static Unit GenerateFractal(int nodeCount, int pathAngle) {
		Unit u = new Unit(UnitType.fractal);
		u.AddParameter("repeatCount.2");
		int layer = 2;
		u.AddParameter("layer." + layer.ToString());
		// tx2 is tx times a second R.PM() factor.
		int tx = 5 * R.Range(1, 3) * R.PM();
		int tx2 = tx * R.PM();

		u.AddParameter("tx." + tx.ToString());

		u.AddParameter("tx2." + tx2.ToString());
		return u;
	}

	static Unit GenerateXMirror(int nodeCount, int pathAngle) {
		Unit subU = new Unit(UnitType.repeat);
		subU.AddParameter("repeatCount.2");
		subU.AddParameter("sx.-20");
		return subU;
	}

	static Unit GenerateYMirror(int nodeCount, int pathAngle) {
		Unit subU = new Unit(UnitType.repeat);
		subU.AddParameter("repeatCount.2");
		subU.AddParameter("sy.-20");
		return subU;
	}

	static Unit GenerateContainer(int nodeCount, int pathAngle) {
		Unit subU = new Unit(UnitType.container);
		if(R.Bingo(4)) {
			subU.AddParameter("tz.10");
		}
		return subU;
	}

	static Unit GenerateMultiple(int nodeCount, int pathAngle) {
		Unit subU = new Unit(UnitType.fractal);
		subU.AddParameter("repeatCount.2");
		subU.AddParameter("layer.2");
		float tz = MySize.unit * 15;
		subU.AddParameter("tz." + tz.ToString());
		subU.AddParameter("tz2.-" + tz.ToString());
		return subU;
	}

	/// <summary>
	/// Builds a random walk on a grid of MySize.unit steps with directions in multiples of
	/// pathAngle. Every node uses startAngle (0) as its z, so the path lies in the z = 0 plane.
	/// </summary>
	static Unit GeneratePathUnit(int nodeCount, int pathAngle) {
		Unit unit = new Unit(UnitType.path);

		float unitLength = MySize.unit;
		int startAngle = 0;
		unit.path.nodes.Add(new Node(0, 0, startAngle));

		// With the chosen angles, 99999 never gives a difference of 180, so the first step is
		// never rejected as a reversal.
		int memoryAngle = 99999;
		// This is the number of allowed directions: 45 gives 8, and 120 gives 3.
		int angleCount = 360 / pathAngle;
		Vector3 lastP = unit.path.nodes[0].p;

		while(unit.path.nodes.Count < nodeCount) {
			int angle = pathAngle * UnityEngine.Random.Range(0, angleCount);

			// Rejects a step that exactly reverses the previous one. With memory 90 and angle 270,
			// (180 + 360) % 360 = 180, so that step is skipped.
			if((Mathf.Abs(memoryAngle - angle) + 360) % 360 == 180) {
				continue;
			}

			float length = unitLength * UnityEngine.Random.Range(1, 4);
			// Paths of 7 nodes or fewer use steps of 2 to 4 units instead of 1 to 3.
			if(nodeCount <= 7) {
				length = unitLength * UnityEngine.Random.Range(2, 5);
			}

			// Diagonal steps (45, 135, 225, 315 degrees) are stretched by √2 so both offsets stay
			// whole units. A 2-unit step at 45 degrees moves 2 units in x and 2 units in y.
			if(angle % 45 == 0 && angle % 90 != 0) {
				length *= Mathf.Sqrt(2);
			}
			float x = lastP.x + length * Mathf.Cos(angle / 180f * Mathf.PI);
			float y = lastP.y + length * Mathf.Sin(angle / 180f * Mathf.PI);

			// Points outside the square of half-width 0.35 × MySize.height are discarded. The loop
			// then retries with new random choices and ends only after nodeCount nodes are
			// accepted.
			if(x > MySize.height * 0.35f || x < -MySize.height * 0.35f || y > MySize.height * 0.35f || y < -MySize.height * 0.35f) {
				continue;
			}

			Node newNode = new Node(x, y, startAngle);
			unit.path.nodes.Add(newNode);
			memoryAngle = angle;
			lastP = newNode.p;
		}

		return unit;
	}
}
