/*
 * Node and line shapes; each name also picks a prefab under Prefabs.
 */
using UnityEngine;

public enum PointType {
	sphere, smallSphere, disk, smallDisk, tinyDisk, cube, bigCube, diamond
}

public enum LineType {
	cylinder, empty, prism, thinPrism, hugePrism
}
