/*
 * Draws straight and arc-shaped lines out of segment objects. LineBetween places and orients one
 * stretched segment between two local points. ConfigArc splits an arc around a center into many
 * child segments, each tagged with the angle of its midpoint. UpdateArc then shows only the
 * segments whose angle lies within a fraction of the arc's total angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineView : View {
    public float radian;
    public float arcTotalRadian;
    public Color lineColor = MyColor.line;

    List<LineView> subLineViews = new List<LineView>();

    public void LineBetween(Vector3 start, Vector3 end){
		SetPosition (Vector3.zero);
		Vector3 dir = end - start;
		SetPosition (start + dir / 2);
		// Position is the midpoint and the y scale is half the length, so the segment spans start
		// to end along its local up axis.
		SetScale (MySize.lineDiameter, dir.magnitude / 2, MySize.lineDiameter);
		Vector3 pdir = gameObject.transform.parent.TransformPoint(end) - gameObject.transform.parent.TransformPoint(start);
		gameObject.transform.up = pdir;
		
		// When both points share z, the rotation is redone as a z-only angle: for start (0,0,0)
		// and end (1,1,0), atan(1) is 45°, so rz is -45 and local up turns to the diagonal. Pairs
		// whose x difference is 0.011 or less keep rz at 0, which avoids dividing by a tiny x
		// difference.
		if(Mathf.Abs(end .z - start.z) < 0.00001f){
			float rz = 0.0f;
			if(Mathf.Abs(end.x - start.x) > 0.011f){
				rz = -90.0f + Mathf.Rad2Deg * Mathf.Atan ((end.y - start.y) / (end.x - start.x));
			}
			gameObject.transform.localEulerAngles = new Vector3(0, 0, rz);
		}
        
    }

    public void ConfigArc(Vector3 start, Vector3 end, Vector3 arcCenter) {
        var startDelta = start - arcCenter;
        var endDelta = end - arcCenter;
        arcTotalRadian = Vector3.Angle(startDelta, endDelta)/180f*Mathf.PI;
        // Step size shrinks as the radii grow, so radii 1 and 1 give 0.1 radians per segment; the
        // loop runs up to ten steps past the full angle.
        float deltaRadian = 0.2f / (startDelta.magnitude + endDelta.magnitude);
        for (float radian = 0; radian <= arcTotalRadian + deltaRadian*10; radian += deltaRadian) {
            Vector3 segBegin = ExpandVector3.ArcRadianLerpTo(start, end, arcCenter, radian);
            Vector3 segEnd = ExpandVector3.ArcRadianLerpTo(start, end, arcCenter, radian + deltaRadian);
            GameObject prefab = Resources.Load("Prefabs/segment") as GameObject;
            GameObject obj = GameObject.Instantiate(prefab);
            LineView lv = obj.AddComponent<LineView>();
            // Midpoint angle of this segment, which UpdateArc compares against the visible
            // fraction.
            lv.radian = radian + deltaRadian * 0.5f;
            lv.SetTransparent(false);
            lv.SetColor(MyColor.line);
            lv.AddTo(this);
            lv.LineBetween(segBegin, segEnd);

            subLineViews.Add(lv);
        }
    }

    /// <summary>
    /// With a total angle of π and percentage 0.5, only segments whose midpoint is below π/2 stay
    /// active; 0 hides every segment.
    /// </summary>
    public void UpdateArc(float percentage) {
        foreach (LineView lv in subLineViews) {
            lv.SetActive(lv.radian < arcTotalRadian * percentage);
        }
    }
}
