/*
 * Parses "typeN.value" strings: a trailing digit on the type becomes idx (default 1), and value
 * defaults to 3.
 */
using UnityEngine;

public class Parameter {

	public ParameterType type;
	public int idx = 1;
	public float value = 3;

	public Parameter() {

	}

	public Parameter(string info) {
		string[] infoArr = info.Split('.');

		string typeString = infoArr[0];
		if(typeString == string.Empty) {
			return;
		}

		// Only one trailing digit is read. For example, "tz2.-15" gives type tz, idx 2 and value
		// -15.
		string lastChar = typeString.Substring(typeString.Length - 1);
		if(ExpandString.IsInt(lastChar)) {
			this.idx = int.Parse(lastChar);
			typeString = typeString.Substring(0, typeString.Length - 1);
		}

		this.type = ExpandString.Parse<ParameterType>(typeString);

		if(infoArr.Length >= 2) {
			this.value = ExpandString.ParseFloat(infoArr[1]);
		}
	}



}
