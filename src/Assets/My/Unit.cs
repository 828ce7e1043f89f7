using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A graph node of a UnitType that names its child units by id. It holds either a path of nodes or
/// parameters grouped first by index, then by type. Reads through ValueOf return 0 when a parameter
/// is absent. IntValueOf truncates the value, and CoordinateScaleValueOf divides it by 10.
/// </summary>
public class Unit {

	public UnitType type = UnitType.path;
	public string[] subUnitIds = new string[0];
	public Path path = new Path();
	/// <summary>
	/// The outer key is Parameter.idx and the inner key is its type. A later parameter with the
	/// same index and type replaces the earlier one.
	/// </summary>
	public Dictionary<int, Dictionary<ParameterType, Parameter>> parameterDictDict = new Dictionary<int, Dictionary<ParameterType, Parameter>>();

	public Unit() {

	}

	public Unit(UnitType tp) {
		this.type = tp;
	}

	public string subUnitId {
		get {
			if(subUnitIds.Length > 0) {
				return subUnitIds[0];
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// Blank input keeps the empty array; otherwise "a.b" gives {"a", "b"}.
	/// </summary>
	public void ParseSubUnitIds(string subUnitInfo) {
		string subUnitInfoWithoutSpaces = subUnitInfo.Trim();
		if(subUnitInfoWithoutSpaces == string.Empty) {
			return;
		}

		this.subUnitIds = subUnitInfoWithoutSpaces.Split('.');
	}

	public void ParsePath(string[] pathInfoArr) {
		foreach(string pInfo in pathInfoArr) {
			Node tempNode = new Node(pInfo);
			this.path.nodes.Add(tempNode);
		}
	}

	public void ParseParameters(string[] paramInfoArr) {
		foreach(string pInfo in paramInfoArr) {
			string pInfoWithoutSpaces = pInfo.Trim();
			if(pInfoWithoutSpaces == string.Empty) {
				continue;
			}

			// "All" expands to one parameter per axis. For example, "rAll.90" adds rx.90, ry.90
			// and rz.90.
			if(pInfoWithoutSpaces.Contains("All")) {
				string[] xyz = new string[3];
				xyz[0] = pInfoWithoutSpaces.Replace("All", "x");
				xyz[1] = pInfoWithoutSpaces.Replace("All", "y");
				xyz[2] = pInfoWithoutSpaces.Replace("All", "z");

				foreach(string pInfoXYZ in xyz) {
					AddParameter(pInfoXYZ);
				}
			} else {
				AddParameter(pInfoWithoutSpaces);
			}
		}
	}

	public void AddParameter(string paramInfo) {
		Parameter p = new Parameter(paramInfo);

		if(!parameterDictDict.ContainsKey(p.idx)) {
			parameterDictDict[p.idx] = new Dictionary<ParameterType, Parameter>();
		}
		parameterDictDict[p.idx][p.type] = p;
	}

	public float ValueOf(int dictIdx, ParameterType pType) {
		if(parameterDictDict.ContainsKey(dictIdx)) {
			Dictionary<ParameterType, Parameter> pDict = parameterDictDict[dictIdx];
			if(pDict.ContainsKey(pType)) {
				return pDict[pType].value;
			}
		}
		return 0;
	}

	public int IntValueOf(int dictIdx, ParameterType pType) {
		// The cast truncates toward zero: 2.9 gives 2, and -2.9 gives -2.
		return (int)ValueOf(dictIdx, pType);
	}

	public float CoordinateScaleValueOf(int dictIdx, ParameterType pType) {
		// A stored 15 reads as 1.5, the same 0.1 factor Node applies to coordinates.
		return ValueOf(dictIdx, pType) / 10;
	}

	/// <summary>
	/// These overloads read index 1, the index a parameter gets when its type has no trailing
	/// digit.
	/// </summary>
	public float ValueOf(ParameterType pType) {
		return ValueOf(1, pType);
	}

	public int IntValueOf(ParameterType pType) {
		return IntValueOf(1, pType);
	}

	public float CoordinateScaleValueOf(ParameterType pType) {
		return CoordinateScaleValueOf(1, pType);
	}
}
