using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A path point with a type, a position p and an arcCenter. It is built from numbers directly, or
/// from a dot-separated string whose values are all scaled by scaleFactor.
/// </summary>
public class Node {

	public NodeType type = NodeType.point;
	public Vector3 p = Vector3.zero;
	public Vector3 arcCenter = Vector3.zero;

	float scaleFactor = 0.1f;

	public Node(float x, float y, float z) {
		this.p = new Vector3(x, y, z);
	}

	public Node(float x, float y) {
		this.p = new Vector3(x, y, 0);
	}

	public Node(Vector3 pos) {
		this.p = pos;
	}

	/// <summary>
	/// The string holds an optional leading non-integer type token, then up to six numbers:
	/// x.y.z.arcX.arcY.arcZ. For example, "10.20" gives p = (1, 2, 0). Since '.' separates fields,
	/// the numbers carry no decimal point.
	/// </summary>
	public Node(string nodeInfo) {
		List<string> infoList = new List<string>(nodeInfo.Split('.'));
		
		if(!ExpandString.IsInt(infoList[0])) {
			this.type = ExpandString.Parse<NodeType>(infoList[0]);
			infoList.RemoveAt(0);
		}

		ParsePoint(infoList.ToArray());
	}

	/// <summary>
	/// Fields not present leave their coordinates at zero.
	/// </summary>
	void ParsePoint(string[] infoArr) {

		if(infoArr.Length > 0) {
			this.p.x = ParseFloat(infoArr[0]);
		}
		if(infoArr.Length > 1) {
			this.p.y = ParseFloat(infoArr[1]);
		}
		if(infoArr.Length > 2) {
			this.p.z = ParseFloat(infoArr[2]);
		}

		if(infoArr.Length > 3) {
			this.arcCenter.x = ParseFloat(infoArr[3]);
		}

		if(infoArr.Length > 4) {
			this.arcCenter.y = ParseFloat(infoArr[4]);
		}

		if(infoArr.Length > 5) {
			this.arcCenter.z = ParseFloat(infoArr[5]);
		}
	}

	float ParseFloat(string str) {
		return ExpandString.ParseFloat(str) * scaleFactor;
	}

}
