// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// not Unity itself. The host fires a Button's onClick and an EventTrigger's entries; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}

	public class UnityEvent<T0> {
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
		}
	}
}

namespace UnityEngine.EventSystems {
	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	public class BaseEventData {
	}

	public class EventTrigger : MonoBehaviour {
		public class TriggerEvent : Events.UnityEvent<BaseEventData> {
		}

		public class Entry {
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();
	}
}

namespace UnityEngine.UI {
	// Image and Text bring a RectTransform when they are added, as in Unity.
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Image : Graphic {
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite;
		public Type type;
	}

	public class Text : Graphic {
		public string text = string.Empty;
		public Font font;
		public TextAnchor alignment;
		public int fontSize = 14;
		public float lineSpacing = 1f;
	}

	public class Button : MonoBehaviour {
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
