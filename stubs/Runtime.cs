// Stand-in for Unity's runtime services (Time, Input, Debug, PlayerPrefs, Resources, audio, SceneManager) and for
// the engine's player loop (Host, which Unity has no class for): not Unity itself. No sound is played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// The host sets the touches of a frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Kept in a file, one key=value a line, whose path the host sets; read at start, written by Save.
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		public static string path {
			get { return file; }
			set {
				file = value;
				values = new Dictionary<string, string>();
				if (!System.IO.File.Exists(file)) return;
				foreach (string line in System.IO.File.ReadAllLines(file)) {
					int split = line.IndexOf('=');
					if (split > 0) values[line.Substring(0, split)] = line.Substring(split + 1);
				}
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key) { return HasKey(key) ? int.Parse(values[key]) : 0; }

		public static void SetInt(string key, int value) { values[key] = value.ToString(); }

		public static void Save() {
			if (file == null) return;
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in values) text.Append(pair.Key + "=" + pair.Value + "\n");
			System.IO.File.WriteAllText(file, text.ToString());
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		float playingUntil = -1f;

		public AudioClip clip;

		public bool isPlaying { get { return Time.time < playingUntil; } }

		public void Play() {
			if (clip != null) playingUntil = Time.time + clip.length;
		}
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	// Loads the game's Assets/Resources, which the build copies next to the program.
	public static class Resources {
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			string dir = Path.GetDirectoryName(Path.Combine(root, path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) {
				Object asset;
				if (!assets.TryGetValue(file, out asset)) {
					asset = Read(file);
					assets[file] = asset;
				}
				if (asset != null && systemTypeInstance.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		static Object Read(string file) {
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file)) {
				case ".csv":
					return new TextAsset { name = name, text = System.IO.File.ReadAllText(file) };
				case ".png": // the size from the PNG header
					byte[] png = System.IO.File.ReadAllBytes(file);
					int width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
					int height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
					Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
					sprite.name = name;
					return sprite;
				case ".wav": // the length from the byte rate and the data chunk's size
					byte[] wav = System.IO.File.ReadAllBytes(file);
					int byteRate = 0;
					for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4)) {
						string chunk = Encoding.ASCII.GetString(wav, i, 4);
						if (chunk == "fmt ") byteRate = BitConverter.ToInt32(wav, i + 16);
						if (chunk == "data") return new AudioClip { name = name, length = BitConverter.ToInt32(wav, i + 4) * 1f / byteRate };
					}
					return null;
				case ".mat":
					return new Material(name);
				case ".prefab": // a prefab made from the primitive that the file names, kept outside the scene
					PrimitiveType type = Enum.Parse<PrimitiveType>(System.IO.File.ReadAllText(file).Trim());
					GameObject prefab = GameObject.Primitive(type, false);
					prefab.name = name;
					return prefab;
			}
			return null;
		}

		public static Object GetBuiltinResource(Type type, string path) {
			return new Font { name = path };
		}
	}

	// The engine's player loop, driven by the host program: frames, destroys and scene loads.
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static string sceneToLoad;

		public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();

		// Runs one frame: Start, then Update, for the behaviours of active objects made before it,
		// then the destroys and a pending scene load.
		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours) {
				if (b != null && !b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					b.SendMessage("Start");
				}
			}
			foreach (MonoBehaviour b in behaviours) {
				if (b != null && b.started && b.gameObject.activeInHierarchy) b.SendMessage("Update");
			}
			foreach (Object obj in destroyQueue.ToArray()) Remove(obj);
			destroyQueue.Clear();
			if (sceneToLoad != null) {
				string scene = sceneToLoad;
				sceneToLoad = null;
				foreach (GameObject go in objects.ToArray()) {
					if (go.transform.parent == null && !go.dontDestroyOnLoad) Remove(go);
				}
				sceneBuilders[scene]();
			}
		}

		// Ends every object, those kept between scenes too: a new start.
		public static void Clear() {
			foreach (GameObject go in objects.ToArray()) Remove(go);
			destroyQueue.Clear();
			sceneToLoad = null;
		}

		static void Remove(Object obj) {
			obj.destroyed = true;
			if (obj is Component component) component.gameObject.components.Remove(component);
			if (!(obj is GameObject go)) return;
			foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.transform.parent?.children.Remove(go.transform);
			objects.Remove(go);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// Takes effect at the end of the frame, with a builder that the host registered under the name.
		public static void LoadScene(string sceneName) {
			Host.sceneToLoad = sceneName;
		}
	}
}
