/*
 * An ordered list of nodes plus a current index starting at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class Path {

	public List<Node> nodes = new List<Node>();
	public int curIdx = 0;
}
