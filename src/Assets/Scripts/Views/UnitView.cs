/*
 * Builds and animates a tree of views from a Unit graph: path units draw nodes and lines, and the
 * other unit types spawn child UnitViews recursively with their own offsets. The first path unit
 * drawn becomes the prototype and gets a mover sphere. Each frame, UpdatePrototype moves the mover
 * along the current segment and returns an Extent (reached node index plus progress). UpdateUnit
 * then uses that Extent to reveal nodes and grow lines in every view of the tree.
 * UpdateAutoAnimations separately oscillates and spins every view, and ChangePrototype and
 * ResetPrototype advance or rewind the mover.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitView : View {
	/// <summary>
	/// Auto-animation state: at* are oscillation amplitudes, ar* are spin rates scaled by frame
	/// time, and pat* are phases in degrees. Parents add their deltas to these after the child's
	/// Config, because ConfigAutoAnimations overwrites them.
	/// </summary>
	float atx=0, aty=0, atz=0;
	float arx=0, ary=0, arz=0;
	float patx=0, paty=0, patz=0; // parameter phase
	float parx=0, pary=0, parz=0;
	/// <summary>
	/// Set by a repeat parent before Config and read only when this unit is a container.
	/// </summary>
	float erz=0; // extra rz

	List<NodeView> nodeViews = new List<NodeView>();
	List<LineView> lineViews = new List<LineView>();
	/// <summary>
	/// Oscillation offset applied last frame, in parent space; it is removed before the next offset
	/// is added so offsets never pile up.
	/// </summary>
	Vector3 dPos = Vector3.zero;
	MoverView moverView;

	/// <summary>
	/// Index of the last node the mover reached; it only changes on the prototype.
	/// </summary>
	int curIdx = 0;
	bool isPrototype = false;
	/// <summary>
	/// A value of -1 means unset. A fractal parent assigns its own layer minus one before calling
	/// Config, and the check in Config keeps that value.
	/// </summary>
	int layer = -1;
	List<UnitView> subUnitViews = new List<UnitView>();

	#region construct look

	public void Config(Unit unit) {

		name = "Unit";

		// parameters
		int repeatCount = unit.IntValueOf(ParameterType.repeatCount);

		if (layer == -1) {
			layer = unit.IntValueOf(ParameterType.layer);
		}

		// When nonzero, scaling moves node positions instead of scaling the transform.
		bool osd = unit.IntValueOf(ParameterType.osd) != 0;

		float tx = unit.CoordinateScaleValueOf(ParameterType.tx);
		float ty = unit.CoordinateScaleValueOf(ParameterType.ty);
		float tz = unit.CoordinateScaleValueOf(ParameterType.tz);

		float rx = unit.ValueOf(ParameterType.rx); 
		float ry = unit.ValueOf(ParameterType.ry);
		float rz = unit.ValueOf(ParameterType.rz);

		float sx = unit.CoordinateScaleValueOf(ParameterType.sx); 
		float sy = unit.CoordinateScaleValueOf(ParameterType.sy);
		float sz = unit.CoordinateScaleValueOf(ParameterType.sz);

		float datx = unit.CoordinateScaleValueOf(ParameterType.datx); 	// parameter difference
		float daty = unit.CoordinateScaleValueOf(ParameterType.daty);
		float datz = unit.CoordinateScaleValueOf(ParameterType.datz);

		float darx = unit.ValueOf(ParameterType.darx); 					// d rotation ax
		float dary = unit.ValueOf(ParameterType.dary);
		float darz = unit.ValueOf(ParameterType.darz);

		float dpatx = unit.ValueOf(ParameterType.dpatx); // parameter phase
		float dpaty = unit.ValueOf(ParameterType.dpaty);
		float dpatz = unit.ValueOf(ParameterType.dpatz);

		float derz = unit.ValueOf(ParameterType.derz);

		// rendering
		if (unit.type == UnitType.path) {
			DrawPath(unit.path);
		}

		// Container: a single child, offset once by the parameters and given the delta animations
		// on top of its own.
		if (unit.type == UnitType.container) {
			Unit subUnit = Graph.Unit(unit.subUnitId);

			UnitView subUnitView = (new GameObject()).AddComponent<UnitView>();
			subUnitView.AddTo(this);
			subUnitView.Config(subUnit);

			subUnitView.SetPosition(tx, ty, tz);
			subUnitView.SetRotation(rx, ry, rz + erz);
			// Scale parameters are offsets from 1, so sx = 0 keeps the size unchanged.
			subUnitView.SetScale(1 + sx, 1 + sy, 1 + sz, osd);

			subUnitView.atx += datx;
			subUnitView.aty += daty;
			subUnitView.atz += datz;
			subUnitView.arx += darx;
			subUnitView.ary += dary;
			subUnitView.arz += darz;

			subUnitView.patx += dpatx;
			subUnitView.paty += dpaty;
			subUnitView.patz += dpatz;

			subUnitViews.Add(subUnitView);
		}

		// Three copies of the sub unit, differing only in rotation: identity, (90, ry, 180) and
		// (180, 90, rz).
		if (unit.type == UnitType.three) {
			Unit subUnit = Graph.Unit(unit.subUnitId);

			Vector3[] rs = new Vector3[3] { Vector3.zero, new Vector3(90, ry, 180), new Vector3(180, 90, rz) };

			foreach (Vector3 ro in rs) {
				UnitView subUnitView = (new GameObject()).AddComponent<UnitView>();
				subUnitView.AddTo(this);
				subUnitView.Config(subUnit);

				subUnitView.SetPosition(0, 0, 0);
				subUnitView.SetScale(1, 1, 1, osd);
				subUnitView.SetRotation(ro);

				subUnitViews.Add(subUnitView);
			}	
		}

		// repeat unit
		if (unit.type == UnitType.repeat) {
			Unit subUnit = Graph.Unit(unit.subUnitId);

			// Copy i gets i times every parameter. For example, repeatCount 3 with tx 2 and sx 0.5
			// gives x positions 0, 2, 4 and scales 1, 1.5, 2. A repeatCount of 0 or less makes no
			// copies.
			for (int i=0; i<=repeatCount-1; i++) {

				UnitView subUnitView = (new GameObject()).AddComponent<UnitView>();
				subUnitView.AddTo(this);
				// Set before Config, because a container sub unit reads erz while building its own
				// child.
				subUnitView.erz = i * derz;
				subUnitView.Config(subUnit);

				subUnitView.SetPosition(i * tx, i * ty, i * tz);
				subUnitView.SetRotation(i * rx, i * ry, i * rz);
				subUnitView.SetScale(1 + i * sx, 1 + i * sy, 1 + i * sz, osd);

				subUnitView.atx += i * datx;
				subUnitView.aty += i * daty;
				subUnitView.atz += i * datz;
				subUnitView.arx += i * darx;
				subUnitView.ary += i * dary;
				subUnitView.arz += i * darz;

				subUnitView.patx += i * dpatx;
				subUnitView.paty += i * dpaty;
				subUnitView.patz += i * dpatz;

				subUnitViews.Add(subUnitView);
			}
		}

		if (unit.type == UnitType.fractal) {
			// This needs more than one id. With one id or none, the unit recurses on itself.
			bool hasSubUnits = unit.subUnitIds.Length > 1;

			if (!hasSubUnits) {
				Unit subUnit = Graph.Unit(unit.subUnitId);

				UnitView subUnitView = (new GameObject()).AddComponent<UnitView>();
				subUnitView.AddTo(this);
				subUnitView.Config(subUnit);

				subUnitView.SetPosition(0, 0, 0);

			subUnitViews.Add(subUnitView);
			}

			// Self-recursion stops once layer reaches 1. For example, layer 3 makes children at
			// layer 2, which make children at layer 1, which add only the base copy. Each level
			// adds at most 4 copies.
			if (layer > 1 || hasSubUnits) {
				int count = hasSubUnits ? unit.subUnitIds.Length : Mathf.Min(repeatCount, 4);

				for (int i=1; i<=count; i++) {

					// When the unit reuses itself, layer - 1 is set before Config so the recursion
					// gets shallower.
					Unit subUnit = hasSubUnits ? Graph.Unit(unit.subUnitIds[i-1]) : unit;

					UnitView subUnitView = (new GameObject()).AddComponent<UnitView>();
					subUnitView.AddTo(this);

					if (!hasSubUnits) {
						subUnitView.layer = layer - 1;
					}
					subUnitView.Config(subUnit);

					// Per-copy values are read by index i, from 1 to count, and replace the
					// whole-unit values read above.
					tx = unit.CoordinateScaleValueOf(i, ParameterType.tx);
					ty = unit.CoordinateScaleValueOf(i, ParameterType.ty);
					tz = unit.CoordinateScaleValueOf(i, ParameterType.tz);
					
					rx = unit.ValueOf(i, ParameterType.rx); 
					ry = unit.ValueOf(i, ParameterType.ry);
					rz = unit.ValueOf(i, ParameterType.rz);
	
					sx = unit.CoordinateScaleValueOf(i, ParameterType.sx); 
					sy = unit.CoordinateScaleValueOf(i, ParameterType.sy);
					sz = unit.CoordinateScaleValueOf(i, ParameterType.sz);

					darx = unit.ValueOf(i, ParameterType.darx); 					// d rotation ax
					dary = unit.ValueOf(i, ParameterType.dary);
					darz = unit.ValueOf(i, ParameterType.darz);

					// Rotation-rate deltas stack on the child's own auto-rotation.
					subUnitView.arx += darx;
					subUnitView.ary += dary;
					subUnitView.arz += darz;

					subUnitView.SetPosition(tx, ty, tz);
				 	subUnitView.SetScale(1 + sx, 1 + sy, 1 + sz, osd);
					subUnitView.SetRotation(rx, ry, rz);

					subUnitViews.Add(subUnitView);
				}
			}
		}

		// This runs after the children are built; ConfigAutoAnimations must come last so the
		// parent deltas land on its values.
		ConfigLineViews();
		ConfigAutoAnimations(unit);
	}

	/// <summary>
	/// With osd set, every node in this unit and its descendants is moved by scaling its position
	/// in this unit's local frame, so node sizes stay the same. For example, local (1, 0, 2) with
	/// scale (2, 1, 3) becomes (2, 0, 6). Because it needs the child nodes to exist, it is called
	/// after their Config.
	/// </summary>
	void SetScale(float sx, float sy, float sz, bool osd) {

		if (osd) {
			NodeView[] allViews = AllNodeViewsIncludingSubUnitViews();
			foreach (NodeView vw in allViews) {
				Vector3 p = gameObject.transform.InverseTransformPoint(vw.gameObject.transform.position);
				Vector3 np = new Vector3(p.x * sx, p.y * sy, p.z * sz);
				Vector3 tp = gameObject.transform.TransformPoint(np);
				vw.gameObject.transform.position = tp;
			}
		} else {
			SetScale(sx, sy, sz);
		}
	}
	
	/// <summary>
	/// Depth-first: this unit's own nodes come first, then each child's nodes in order.
	/// </summary>
	NodeView[] AllNodeViewsIncludingSubUnitViews() {
		
		List<NodeView> allViews = new List<NodeView>(nodeViews);

		foreach (UnitView ut in subUnitViews) {
			NodeView[] subAllViews = ut.AllNodeViewsIncludingSubUnitViews();
			foreach (NodeView vw in subAllViews) {
				allViews.Add(vw);
			}
		}

		return allViews.ToArray();
	}

	void DrawPath(Path path) {

		// The first path unit drawn claims the prototype role; later path units are plain copies.
		if (GraphView.candidatePrototypeUnitView == null) {
			isPrototype = true;
			GraphView.candidatePrototypeUnitView = this;
		}

		for (int i=0; i<path.nodes.Count; i++) {
			Node node = path.nodes[i];

			GameObject nodeObject = GenerateNodeObject(GraphView.pointType);
			NodeView nodeView =  nodeObject.AddComponent<NodeView>();
			nodeView.AddTo(this.gameObject);
			nodeView.Config(node);

			nodeView.SetPosition(node.p);	

			// Transparent mode is set before the alpha.
			nodeView.SetTransparent(true); // ready to transparent
			nodeView.SetColor(MyColor.node);

			// Node 0 and all nodes of non-prototype views start invisible. UpdateUnit never
			// changes node 0.
			float alpha = 0;
			if (i > 0 && isPrototype) {
				alpha = 0.1f;		// 0 too light
			}
			nodeView.SetAlpha(alpha);
			nodeView.SetScale(MySize.pointScale);

			nodeViews.Add(nodeView);

			// Only the prototype gets a mover, placed on its first node.
			if (i == 0 && isPrototype) {
				ConfigMoverView(path.nodes[0].p);
			}
		}
	}

	GameObject GenerateNodeObject(PointType pType) {

		// The enum name selects the prefab; a sphere is used if none loads.
		GameObject nodePrefab = Resources.Load<GameObject>("Prefabs/" + pType);
		if (nodePrefab != null) {
			return GameObject.Instantiate(nodePrefab);
		} else {
			return GameObject.CreatePrimitive(PrimitiveType.Sphere);
		}
	}

	void ConfigMoverView(Vector3 p) {
	
		moverView = GameObject.CreatePrimitive(PrimitiveType.Sphere).AddComponent<MoverView>();
		moverView.AddTo(this.gameObject);

		moverView.SetPosition(p);
		moverView.SetScale(0.4f, 0.4f, 0.4f);

		moverView.SetColor(MyColor.mover);
	}

	#endregion

	/// <summary>
	/// Makes one entry per segment, Count - 1 in total, so entry i joins node i to node i + 1. Node
	/// types other than point and arc add null to keep indices aligned. All lines start hidden, and
	/// their geometry is set in UpdateLineViews.
	/// </summary>
	void ConfigLineViews() {

		// With empty lines the list stays empty, and UpdateLineViews also returns early.
		if (GraphView.lineType == LineType.empty) return;

		for (int i=0; i<=nodeViews.Count-2; i++) {
			NodeView node = nodeViews[i];
			LineView lineView = null;

			if (node.type == NodeType.point) {
				GameObject lineObject = GenerateLineObject(GraphView.lineType);
				lineView = lineObject.AddComponent<LineView>();

				lineView.SetTransparent(false);
				lineView.SetColor(MyColor.line);
				
			} else if (node.type == NodeType.arc) {
				lineView = (new GameObject()).AddComponent<LineView>();

				lineView.ConfigArc(node.pos, nodeViews[i+1].pos, node.arcCenter);
				lineView.color = MyColor.line;
			}

			if (lineView != null) {
				lineView.AddTo(this.gameObject);
				lineView.SetActive(false);
			}
			lineViews.Add(lineView);
		}
	}

	/// <summary>
	/// Overwrites the animation fields; parent deltas are added after this call.
	/// </summary>
	void ConfigAutoAnimations(Unit unit) {
		atx = unit.CoordinateScaleValueOf(ParameterType.atx);
		aty = unit.CoordinateScaleValueOf(ParameterType.aty);
		atz = unit.CoordinateScaleValueOf(ParameterType.atz);

		arx = unit.ValueOf(ParameterType.arx);
		ary = unit.ValueOf(ParameterType.ary);
		arz = unit.ValueOf(ParameterType.arz);

		patx = unit.ValueOf(ParameterType.patx);
		paty = unit.ValueOf(ParameterType.paty);
		patz = unit.ValueOf(ParameterType.patz);
	}	

	#region update unit

	/// <summary>
	/// Recurses into children with the same Extent. Nodes 1 to activatedIdx become opaque, while
	/// later nodes become transparent at alpha 0.4 on the prototype and 0 elsewhere. For example,
	/// idx 2 shows nodes 1 and 2.
	/// </summary>
	public void UpdateUnit(Extent extent) {

		int idx = extent.activatedIdx;

		foreach (UnitView subUnitView in subUnitViews) {
			subUnitView.UpdateUnit(extent);
		}

		for (int i=1; i<nodeViews.Count; i++) {

			float alpha = 0;
			if (i > 0 && isPrototype) {
				alpha = 0.4f;		// 0 too light
			}

			if (i <= idx) {
				nodeViews[i].SetTransparent(false);
				nodeViews[i].SetAlpha(1);
			} else {
				nodeViews[i].SetTransparent(true);
				nodeViews[i].SetAlpha(alpha);
			}
		}

		UpdateLineViews(extent);
	}

	/// <summary>
	/// Needs a parent transform, because the offset is converted into parent space.
	/// </summary>
	public void UpdateAutoAnimations() {
		SetPosition(pos - dPos);
	
		// Phases are converted from degrees to radians; for example, patx 90 gives atx·cos(t +
		// π/2).
		Vector3 posOffset = new Vector3(atx * Mathf.Cos(Time.time + patx / 180 * Mathf.PI), 
			aty * Mathf.Cos(Time.time + paty / 180 * Mathf.PI), 
			atz * Mathf.Cos(Time.time + patz / 180 * Mathf.PI));

		// The offset is along the unit's own axes, so it is taken to world space and then into
		// parent space before being added to pos.
		Vector3 trPos = gameObject.transform.TransformVector(posOffset);
		dPos = gameObject.transform.parent.InverseTransformVector(trPos);
		SetPosition(pos + dPos);

		Rotate(new Vector3(arx, ary, arz) * Time.deltaTime);

		foreach (UnitView subUnitView in subUnitViews) {
			subUnitView.UpdateAutoAnimations();
		}
	}

	void UpdateLineViews(Extent extent) {
		if (GraphView.lineType == LineType.empty) return;

		int idx = extent.activatedIdx;

		for (int i=0; i<=lineViews.Count-1; i++) {
			LineView lineView = lineViews[i];
			if (lineView == null) continue;

			if (i == 0) continue;
			if (i > idx) {
				lineView.SetActive(false);
				continue;
			}

			NodeView preNode = nodeViews[i];
			Vector3 p1 = preNode.pos;
			Vector3 p2 = nodeViews[i+1].pos;

			if (i == idx-1 || i == idx) {
				float t = 1;
				if (i == idx) {
					lineView.SetActive(true);
					t = extent.percentage;
				}

				if (preNode.type == NodeType.point) {
					lineView.LineBetween(p1, p1.LerpTo(p2, t));
				} else if (preNode.type == NodeType.arc) {
					lineView.UpdateArc(t);
				}
			}
		}
	}

	GameObject GenerateLineObject(LineType lType) {

		// Falls back to a cylinder when no prefab named after the line type loads.
		GameObject linePrefab = Resources.Load<GameObject>("Prefabs/" + lType);
		if (linePrefab != null) {
			return GameObject.Instantiate(linePrefab);
		} else {
			return GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		}
	}

	public void HideMoverView() {
		if (moverView != null) {
			moverView.SetActive(false);
		}
	}

	/// <summary>
	/// Called each frame on the prototype. It returns progress on the current segment and the
	/// reached index, or a zero Extent when there is no mover or no nodes.
	/// </summary>
	public Extent UpdatePrototype() {

		Extent extent = new Extent(0, 0);
		if (moverView == null) return extent;
		if (nodeViews.Count == 0) return extent;

		if (curIdx < nodeViews.Count - 1) {

			NodeView node = nodeViews[curIdx];
			NodeView nextNode = nodeViews[curIdx+1];
			Vector3 moverPos = nextNode.pos;
		
			if (node.type == NodeType.point) {
				float dis = nextNode.pos.DistanceTo(node.pos);
				float curDis = moverView.pos.DistanceTo(node.pos);

				// The mover is farther from the segment start than the segment is long, beyond the
				// tolerance, so the route restarts.
				if (curDis - dis > MySize.tolerance) { // too far off the route, revert
					ResetPrototype();
					return extent;
				}

				// For example, a segment length of 4, curDis 1, speed 2 and deltaTime 0.5 give nd
				// 1, a percentage of 0.5 and the mover at the midpoint. The percentage is not
				// clamped at 1.
				float nd = MySize.speed * Time.deltaTime;

				extent.percentage = (curDis + nd) / dis;
				moverPos = node.pos.LerpTo(nextNode.pos, extent.percentage);

			} else if (node.type == NodeType.arc) {

				Vector3 v1 = node.pos - node.arcCenter;
				Vector3 v2 = nextNode.pos - node.arcCenter;
				Vector3 curV = moverView.pos - node.arcCenter;

				// Angles are converted to radians, and r·angle is the arc length, with r taken as
				// the mean of the two radii.
				float angle = Vector3.Angle(v1, v2) / 180 * Mathf.PI;
				float curAngle = Vector3.Angle(v1, curV) / 180 * Mathf.PI;

				float r = (v1.magnitude + v2.magnitude) * 0.5f;

				if (r * (curAngle - angle) > MySize.tolerance) {
					ResetPrototype();
					return extent;
				}

				// Dividing the step length by the radius turns it into an angle step.
				float na = MySize.speed * Time.deltaTime / r;

				extent.percentage = (curAngle + na) / angle;
				moverPos = node.pos.ArcLerpTo(nextNode.pos, node.arcCenter, extent.percentage);
			}

			moverView.SetPosition(moverPos);
		}

		extent.activatedIdx = curIdx;

		if (extent.activatedIdx < nodeViews.Count - 1) {
			// Points refPos at the next node's world position while nodes remain.
			PlayController.refPos = nodeViews[extent.activatedIdx + 1].gameObject.transform.position;
		}
		return extent;
	}

	/// <summary>
	/// Snaps the mover onto the next node if it is within tolerance and advances; otherwise it
	/// restarts the route. It returns true only when the final node is reached.
	/// </summary>
	public bool ChangePrototype() {

		if (curIdx < nodeViews.Count - 1) {

			NodeView nextNode = nodeViews[curIdx+1];
			float curDis = moverView.pos.DistanceTo(nextNode.pos);

			if (curDis <= MySize.tolerance) {
				moverView.SetPosition(nextNode.pos);

				return UpdateCurIdx();

			} else { // not touching nextNode, revert
				ResetPrototype();
			}
		}
		return false;
	}


	/// <summary>
	/// Plays a note for each node reached. On the last node it hides the mover, clears refPos and
	/// returns true.
	/// </summary>
	bool UpdateCurIdx() {
		curIdx++;
		Sound.PlayPiano();

		if (curIdx == nodeViews.Count-1) {
			if (moverView != null) {
				moverView.SetActive(false);
			}
			PlayController.ResetRefPos();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Changes the tolerance, then sends the mover back to node 0.
	/// </summary>
	public void ResetPrototype() {
		MySize.AdjustTolerance();

		curIdx = 0;

		if (moverView != null && nodeViews.Count > 0) {
			moverView.SetPosition(nodeViews[0].pos);
		}
	}

	#endregion
}
