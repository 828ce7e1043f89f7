/*
 * Holds the current level's dialog as lines and reveals them one at a time: Reset picks the lines,
 * Next advances idx, and now joins every line up to idx with newlines.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dialog {

	public static string[] array = new string[0];
	public static int idx = 0;

	public static string now {
		get {
			string re = string.Empty;

			// Both bounds stop the loop: for {"a","b","c"} with idx 1 it returns "a\nb", and an
			// empty array returns an empty string.
			for(int i = 0; i <= idx && i <= array.Length - 1; i++) {
				re += array[i];
				if(i < idx) {
					re += "\n";
				}
			}

			return re;
		}
	}

	public static bool Next() {
		if(idx < array.Length - 1) {
			idx += 1;
			return true;
		} else {
			return false;
		}
	}

	public static void Reset() {
		idx = 0;

		if(Level.isRandom) {
			array = new string[]{Language.RandomLevel};
			return;
		} else if(Level.isZen) {
			array = new string[]{Language.ZenLevel};
			return;
		}

		Dictionary<string, Dictionary<string, string>> lineDict = Data.all["dialog"].lineDict;
		if(lineDict.ContainsKey(Level.Id)) {
			Dictionary<string, string> td = lineDict[Level.Id];
			string dialog = td[Language.isChinese ? "cn" : "en"].Trim();
			// Each '$' in the trimmed entry starts a new dialog line.
			array = dialog.Split('$');
		} else {
			array = new string[]{Language.Start};
		}
	}
}
