/*
 * Pairs an activated index with a percentage as a value type.
 */
using UnityEngine;

public struct Extent {

	public int activatedIdx;
	
	public float percentage;

	public Extent(int aIdx, float p) {
		this.activatedIdx = aIdx;
		this.percentage = p;
	}

}
