/*
 * Unit kinds a UnitView builds from, and node kinds for path segments.
 */
using UnityEngine;

public enum UnitType {
	container, path, 
	repeat, three, fractal
}

public enum NodeType {
	point, // line
	arc, // curve
	bezier
}
