// Stands in for the engine: the UI widgets, their events, the canvas group and the event system's pointer query and events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {

	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// Listeners are called in the order they were added, after the calls the scene set up (EngineHost.AddPersistentListener).
	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();
		internal readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() {
			foreach (PersistentCall c in persistentCalls.ToArray()) c.method.Invoke(c.target, new[] { c.argument });
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}

	// A call that a scene or prefab holds on an event: a method of one of its objects, with its argument.
	internal class PersistentCall {
		internal Object target;
		internal System.Reflection.MethodInfo method;
		internal object argument;
	}

	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		internal void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
	}
}


namespace UnityEngine.EventSystems {

	// Which UI object the pointer is over is what the host reports (EngineHost.PointerOver); as it changes, the engine
	// tells the object the pointer left and the one it entered (Engine.MovePointer).
	public class EventSystem {
		static readonly EventSystem instance = new EventSystem();
		public static EventSystem current { get { return instance; } }
		public bool IsPointerOverGameObject(int pointerId) { return EngineHost.PointerOver != null; }
	}

	public class PointerEventData { }

	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }

	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}


namespace UnityEngine {

	public class CanvasGroup : Behaviour {
		internal float alphaValue = 1f;
		public float alpha { get { return alphaValue; } set { alphaValue = value < 0 ? 0 : (value > 1 ? 1 : value); } }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}


namespace UnityEngine.UI {

	public class Graphic : MonoBehaviour {
		public Color color { get; set; } = Color.white;
	}


	public class TextGenerator {
		internal string text = "";
		// The lines in the text; an empty text has none.
		public int lineCount { get { return text.Length == 0 ? 0 : text.Split('\n').Length; } }
	}


	public class Text : Graphic {
		internal string content = "";
		readonly TextGenerator generator = new TextGenerator();

		public string text { get { return content; } set { content = value ?? ""; } }

		public TextGenerator cachedTextGenerator { get { generator.text = content; return generator; } }
	}


	public class Image : Graphic {
		public Sprite sprite { get; set; }
	}


	public class Selectable : MonoBehaviour {
		public bool interactable { get; set; } = true;
	}


	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }

		readonly ButtonClickedEvent clicked = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return clicked; } }
	}


	// The value stays in [0, 1]; setting a different value fires onValueChanged.
	public class Slider : Selectable {
		public class SliderEvent : UnityEvent<float> { }

		internal float current;
		readonly SliderEvent changed = new SliderEvent();
		public SliderEvent onValueChanged { get { return changed; } }

		public float value {
			get { return current; }
			set {
				float v = value < 0 ? 0 : (value > 1 ? 1 : value);
				if (v == current) return;
				current = v;
				changed.Invoke(v);
			}
		}
	}


	public class InputField : Selectable {
		internal string content = "";
		public string text { get { return content; } set { content = value ?? ""; } }
	}
}
