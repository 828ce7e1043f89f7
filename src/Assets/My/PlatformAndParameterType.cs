using UnityEngine;

public enum PlatformType {
	iOS, Android, Steam, Xbox
}

/// <summary>
/// UnitView adds the d-prefixed values per copy, times the copy index in repeat units.
/// </summary>
public enum ParameterType {

	repeatCount, layer,
	osd,
	tx, ty, tz,	// translation
	rx, ry, rz, // rotation
	sx, sy, sz, // scale

	atx, aty, atz, // animated translation
	arx, ary, arz, // animated rotation

	asx, asy, asz, // animated scale

	datx, daty, datz, // delta animation translation
	darx, dary, darz, // delta animation rotation

	patx, paty, patz, // phase of animated translation
	dpatx, dpaty, dpatz, // delta phase of animated translation

	derz // delta extra rotation z
}

