// Stand-in for Unity's Transform and RectTransform: not Unity itself. Real maths on System.Numerics:
// the hierarchy, local and world positions, rotations (Unity's Euler order z, x, y) and scales.
using System.Collections;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		internal N.Quaternion localRotation = N.Quaternion.Identity;

		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } }

		/// <summary>
		/// This stub enumerates a copy of the children taken when the loop starts, so reparenting
		/// or reordering them inside the loop skips none. Unity walks the live child list by index,
		/// where moving a child out during the loop can skip the next one.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		internal static N.Vector3 ToN(Vector3 v) { return new N.Vector3(v.x, v.y, v.z); }
		internal static Vector3 FromN(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

		N.Matrix4x4 world {
			get {
				N.Matrix4x4 local = N.Matrix4x4.CreateScale(ToN(localScale)) * N.Matrix4x4.CreateFromQuaternion(localRotation) * N.Matrix4x4.CreateTranslation(ToN(localPosition));
				return parent == null ? local : local * parent.world;
			}
		}

		N.Matrix4x4 inverseWorld {
			get {
				N.Matrix4x4 inverse;
				N.Matrix4x4.Invert(world, out inverse);
				return inverse;
			}
		}

		internal N.Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : N.Quaternion.Inverse(parent.rotation) * value; }
		}

		Vector3 lossyScale {
			get {
				Vector3 s = parent == null ? Vector3.one : parent.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return FromN(N.Vector3.Transform(ToN(p), world)); }
		public Vector3 InverseTransformPoint(Vector3 p) { return FromN(N.Vector3.Transform(ToN(p), inverseWorld)); }
		public Vector3 TransformVector(Vector3 v) { return FromN(N.Vector3.TransformNormal(ToN(v), world)); }
		public Vector3 InverseTransformVector(Vector3 v) { return FromN(N.Vector3.TransformNormal(ToN(v), inverseWorld)); }

		internal static N.Quaternion Euler(Vector3 degrees) {
			float r = Mathf.PI / 180f;
			return N.Quaternion.CreateFromYawPitchRoll(degrees.y * r, degrees.x * r, degrees.z * r);
		}

		public Vector3 localEulerAngles {
			get {
				N.Matrix4x4 m = N.Matrix4x4.CreateFromQuaternion(localRotation); // row vectors: m.Mij is Unity's R[j][i]
				float x = System.MathF.Asin(Mathf.Clamp(-m.M32, -1f, 1f));
				float y, z;
				if (System.MathF.Abs(m.M32) < 0.9999f) {
					y = System.MathF.Atan2(m.M31, m.M33);
					z = System.MathF.Atan2(m.M12, m.M22);
				} else {
					y = System.MathF.Atan2(-m.M13, m.M11);
					z = 0;
				}
				return new Vector3(Degrees(x), Degrees(y), Degrees(z));
			}
			set { localRotation = Euler(value); }
		}

		static float Degrees(float radians) {
			float d = radians * 180f / Mathf.PI % 360f;
			return d < 0 ? d + 360f : System.MathF.Abs(d);
		}

		public Vector3 up {
			get { return FromN(N.Vector3.Transform(N.Vector3.UnitY, rotation)); }
			set { rotation = FromToRotation(N.Vector3.UnitY, N.Vector3.Normalize(ToN(value))); }
		}

		static N.Quaternion FromToRotation(N.Vector3 from, N.Vector3 to) {
			N.Vector3 axis = N.Vector3.Cross(from, to);
			float dot = Mathf.Clamp(N.Vector3.Dot(from, to), -1f, 1f);
			if (axis.Length() < 1e-6f) {
				return dot > 0 ? N.Quaternion.Identity : N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitZ, Mathf.PI);
			}
			return N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), System.MathF.Acos(dot));
		}

		public void Rotate(Vector3 eulers) {
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo) {
			if (relativeTo == Space.Self) {
				localRotation = localRotation * Euler(eulers);
			} else {
				rotation = Euler(eulers) * rotation;
			}
		}

		public void SetParent(Transform newParent) {
			Vector3 worldPosition = position;
			N.Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);

			position = worldPosition;
			rotation = worldRotation;
			Vector3 s = newParent == null ? Vector3.one : newParent.lossyScale;
			localScale = new Vector3(worldScale.x / s.x, worldScale.y / s.y, worldScale.z / s.z);
		}

		public void SetSiblingIndex(int index) {
			// For a root transform this stub does nothing, unlike Unity, which also reorders root
			// objects within their scene.
			if (parent == null) return;
			parent.children.Remove(this);
			parent.children.Insert(Mathf.Clamp(index, 0, parent.children.Count), this);
		}

		// Adding a RectTransform puts it in the Transform's place, as in Unity.
		internal RectTransform ReplaceByRect() {
			if (this is RectTransform) return (RectTransform)this;
			RectTransform rt = new RectTransform();
			rt.gameObject = gameObject;
			rt.localPosition = localPosition;
			rt.localRotation = localRotation;
			rt.localScale = localScale;
			rt.parentTransform = parentTransform;
			rt.children = children;
			if (parent != null) parent.children[parent.children.IndexOf(this)] = rt;
			foreach (Transform child in children) child.parentTransform = rt;
			gameObject.components[gameObject.components.IndexOf(this)] = rt;
			gameObject.transform = rt;
			return rt;
		}
	}

	public class RectTransform : Transform {
		Vector2 size = Vector2.zero;

		public Vector2 anchoredPosition = Vector2.zero;
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta {
			get { return size; }
			set {
				if (size.x == value.x && size.y == value.y) return;
				size = value;
				if (!gameObject.activeInHierarchy) return;
				// Only this object's behaviours are told of the new size. Children whose rect
				// follows this one through their anchors get no OnRectTransformDimensionsChange,
				// as they would in Unity.
				foreach (Component c in gameObject.components.ToArray()) {
					(c as MonoBehaviour)?.SendMessage("OnRectTransformDimensionsChange");
				}
			}
		}

		// The size follows the parent's between the anchors, plus sizeDelta.
		public Rect rect {
			get {
				RectTransform p = parent as RectTransform;
				Vector2 s = sizeDelta;
				if (p != null) {
					Rect pr = p.rect;
					s = new Vector2(s.x + pr.width * (anchorMax.x - anchorMin.x), s.y + pr.height * (anchorMax.y - anchorMin.y));
				}
				return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
			}
		}
	}
}
