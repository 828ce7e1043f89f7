/*
 * Extension methods that return a uniformly random element of an array or list, or the default
 * value when empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ExpandArray {
	public static T RandomGet<T>(this T[] array){
		if (array.Length == 0) {
			return default(T);
		}

		return array[UnityEngine.Random.Range (0, array.Length)];
	}

	public static T RandomGet<T>(this List<T> list){
		return list.ToArray ().RandomGet ();
	}
}
