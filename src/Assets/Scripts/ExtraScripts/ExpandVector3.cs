/*
 * Vector3 helpers for distance, straight interpolation and interpolation along an arc around a
 * centre. ArcRadianLerpTo turns an angle in radians into the fraction that ArcLerpTo expects.
 */
using UnityEngine;

public static class ExpandVector3 {
	public static float DistanceTo(this Vector3 p1, Vector3 p2){
		float x = Mathf.Abs (p1.x - p2.x);
		float y = Mathf.Abs (p1.y - p2.y);
		float z = Mathf.Abs (p1.z - p2.z);

		return Mathf.Sqrt (x * x + y * y + z * z);
	}

	public static Vector3 LerpTo(this Vector3 p1, Vector3 p2, float t){
		float x = p1.x + (p2.x - p1.x) * t;
		float y = p1.y + (p2.y - p1.y) * t;
		float z = p1.z + (p2.z - p1.z) * t;

		return new Vector3 (x, y, z);
	}

	public static Vector3 ArcLerpTo(this Vector3 p1, Vector3 p2, Vector3 arcCenter, float t){
		Vector3 v1 = p1 - arcCenter;
		Vector3 v2 = p2 - arcCenter;

		// f is the relative change in radius. Going from radius 2 to 3, f is 0.5, so at t = 0.5 v1
		// moves a quarter of the way toward 2*v1, giving radius 2.5.
		float f = (v2.magnitude - v1.magnitude) / v1.magnitude;
		Vector3 v = v1.LerpTo (2f * v1, t * f);

		// Below t = 1 the vector turns toward v2 by t of the angle between them. From t = 1 on, it
		// turns past v2 away from v1 and keeps v2's length.
		if (t < 1f) {
			float a = Vector3.Angle (v1, v2) / 180f * Mathf.PI * t;
			return Vector3.RotateTowards (v, v2, a, 0f) + arcCenter;
		} 

		float a2 = Vector3.Angle (v1, v2) / 180f * Mathf.PI * (t - 1f);
		return Vector3.RotateTowards (v2, v1, -a2, 0f) + arcCenter;
	}

	public static Vector3 ArcRadianLerpTo(this Vector3 p1, Vector3 p2, Vector3 arcCenter, float arcRadian){
		Vector3 v1 = p1 - arcCenter;
		Vector3 v2 = p2 - arcCenter;
		float tRadian = Vector3.Angle (v1, v2) / 180f * Mathf.PI;
		// t is the requested angle over the full angle, so pi/8 on a 90 degree arc gives t = 0.25.
		float t = arcRadian / tRadian;

		return ArcLerpTo (p1, p2, arcCenter, t);
	}
}
