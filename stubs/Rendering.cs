// Stand-in for Unity's rendering types (Sprite, Texture2D, renderers, Material, Camera, Screen, Font): not Unity
// itself. They keep what the game sets on them; nothing is drawn.
namespace UnityEngine {
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Texture2D : Object {
		Color[] pixels;

		public int width, height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() { }
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;
		public float pixelsPerUnit = 100f;

		public Bounds bounds {
			get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class Material : Object {
		public Color color = Color.white;

		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Renderer : Component {
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
		public string sortingLayerName = "Default";
	}

	public class MeshRenderer : Renderer {
		static Material defaultMaterial = new Material("Default-Material");
		Material current = defaultMaterial;
		bool ownsMaterial;

		// As in Unity, reading material gives this renderer its own copy of a shared one.
		public Material material {
			get {
				if (!ownsMaterial && current != null) {
					current = new Material(current);
					ownsMaterial = true;
				}
				return current;
			}
			set { current = value; ownsMaterial = false; }
		}

		internal override Component CloneFor(GameObject go) {
			MeshRenderer copy = (MeshRenderer)base.CloneFor(go);
			copy.ownsMaterial = false;
			return copy;
		}
	}

	public class Collider : Component {
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		// The first active camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>()) {
					if (c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// For an orthographic camera: x and y from 0 to 1 across the view, z the distance in front of it.
		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 p = transform.InverseTransformPoint(position);
			float aspect = Screen.width * 1f / Screen.height;
			return new Vector3(p.x / (2f * orthographicSize * aspect) + 0.5f, p.y / (2f * orthographicSize) + 0.5f, p.z);
		}
	}

	// The host sets the screen's size.
	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public class Font : Object {
	}
}
