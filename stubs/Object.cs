// Stand-in for Unity's UnityEngine.Object, GameObject, Component and MonoBehaviour: not Unity itself.
// It keeps the scene's objects and sends the messages Unity sends (Awake, Start, Update,
// OnRectTransformDimensionsChange); nothing is rendered.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Objects live in Host's list in creation order, so FindObjectOfType here gives the earliest,
	/// where Unity promises no order; Awake runs once, when an object first becomes active in the
	/// hierarchy.
	/// </summary>
	public class Object {
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static void Destroy(Object obj) {
			if ((object)obj != null) Host.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.dontDestroyOnLoad = true;
		}

		/// <summary>
		/// Unlike Unity, anything but a GameObject comes back as the same instance, and a clone
		/// gets only the object's own components and local transform, not its children.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject;
			if (source == null) return original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform)) copy.Attach(c.CloneFor(copy));
			}
			return copy as T;
		}

		public static T FindObjectOfType<T>() where T : Object {
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return FindObjectsOfType<T>(false);
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject go in Host.objects) {
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (go is T) found.Add(go as T);
				foreach (Component c in go.components) {
					if (c is T) found.Add(c as T);
				}
			}
			return found.ToArray();
		}

		// Unity compares a destroyed object equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		bool active = true;

		public Transform transform;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, true) {
		}

		// An object outside the scene, such as a prefab that Resources.Load gives.
		internal GameObject(string name, bool inScene) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (inScene) Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
			if (activeInHierarchy) AwakeAll(transform);
		}

		static void AwakeAll(Transform t) {
			if (!t.gameObject.active) return;
			foreach (Component c in t.gameObject.components.ToArray()) {
				(c as MonoBehaviour)?.AwakeOnce();
			}
			foreach (Transform child in t.children.ToArray()) AwakeAll(child);
		}

		public T AddComponent<T>() where T : Component, new() {
			if (typeof(T) == typeof(RectTransform)) {
				return transform.ReplaceByRect() as T;
			}
			if (typeof(UI.Graphic).IsAssignableFrom(typeof(T)) && !(transform is RectTransform)) {
				transform.ReplaceByRect();
			}
			return Attach(new T()) as T;
		}

		internal Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) (c as MonoBehaviour)?.AwakeOnce();
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) return c as T;
			}
			return null;
		}

		/// <summary>
		/// Only an exact name matches here; Unity also reads a name with slashes as a path.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Host.objects) {
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type) {
			return Primitive(type, true);
		}

		internal static GameObject Primitive(PrimitiveType type, bool inScene) {
			GameObject go = new GameObject(type.ToString(), inScene);
			go.Attach(new MeshRenderer());
			go.Attach(new Collider());
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CloneFor(GameObject go) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		bool awoken;
		internal bool started;

		internal void AwakeOnce() {
			if (awoken) return;
			awoken = true;
			SendMessage("Awake");
		}

		// The message is found by name on the most derived class that declares it, private or public.
		public void SendMessage(string methodName) {
			string key = GetType().FullName + "." + methodName;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method)) {
				for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[key] = method;
			}
			// A missing method does nothing here, while Unity's SendMessage logs an error by
			// default.
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
