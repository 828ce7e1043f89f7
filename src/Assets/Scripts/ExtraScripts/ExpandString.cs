/*
 * String extensions for enum parsing with a default fallback, an int check and float parsing.
 */
using System;
using UnityEngine;

public static class ExpandString {
	public static T Parse<T>(this string eString){
		if (Enum.IsDefined (typeof(T), eString)) {
			return (T)Enum.Parse (typeof(T), eString);
		} 

		return default(T);
	}

	public static bool IsInt(this string str){
		int i = 0;
		return int.TryParse(str, out i);
	}

	public static float ParseFloat(this string str){
		// Strings of five or more characters are read as thousandths: "12345" gives 12.345, while
		// "1.5" stays 1.5.
		return float.Parse (str) * (str.Length >= 5 ? 0.001f : 1f);
	}
}
