// Stands in for the engine: the object model (Object, Component, Behaviour, MonoBehaviour, GameObject) and the field attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		string objName = "";
		internal bool destroyed;	// set at the end of the frame in which Destroy was called
		static int nextID = 1;
		internal readonly int instanceID = nextID++;

		public virtual string name { get { return objName; } set { objName = value; } }

		// Clones the object's whole hierarchy with its components (see Engine.Clone); a component clones its GameObject and returns its own copy.
		public static Object Instantiate(Object original) {
			return Engine.Instantiate(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Instantiate(original, position, rotation);
		}

		// Removes a GameObject (with its children) or a component at the end of the frame.
		public static void Destroy(Object obj) {
			Engine.Destroy(obj);
		}

		// Keeps the object's root out of the destruction that loading a scene brings.
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) Engine.keepOnLoad.Add(go.transform.root.gameObject);
		}

		// The first component of the type on an active scene object, or null.
		public static Object FindObjectOfType(Type type) {
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// Every component of the type on active scene objects, as an array of that element type.
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> list = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			Array result = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) result.SetValue(list[i], i);
			return (Object[])result;
		}

		internal virtual bool IsAlive { get { return !destroyed; } }

		static bool IsNull(Object o) { return (object)o == null || !o.IsAlive; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) {
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() { return instanceID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}


	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		internal override bool IsAlive { get { return !destroyed && !go.destroyed; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		// This object's components first, then its active children's, depth first.
		public T[] GetComponentsInChildren<T>() {
			List<T> list = new List<T>();
			Collect(go, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject obj, List<T> list) {
			if (!obj.activeSelfFlag) return;
			foreach (Component c in obj.components) if (c is T) list.Add((T)(object)c);
			foreach (Transform child in obj.transform.children.ToArray()) Collect(child.gameObject, list);
		}
	}


	public class Behaviour : Component {
		internal bool isEnabled = true;

		// Turning a behaviour on or off on an active object calls OnEnable / OnDisable.
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				Engine.Refresh(go);
			}
		}
	}


	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, onEnableCalled;

		public MonoBehaviour() { }

		// Runs the routine up to its first yield now, then once per frame after Update. An inactive object cannot start one.
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}
	}


	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal Transform trans;
		internal bool activeSelfFlag = true;
		internal bool isAsset;

		public GameObject() {
			name = "New Game Object";
			trans = new Transform();
			trans.go = this;
			components.Add(trans);
			Engine.Register(this);
		}

		public Transform transform { get { return trans; } }
		public int layer { get; set; }

		// Active when it and every parent are active; an asset that is not in the scene is never active in the hierarchy.
		public bool activeInHierarchy {
			get {
				if (isAsset) return false;
				for (Transform t = trans; t != null; t = t.parent) if (!t.gameObject.activeSelfFlag) return false;
				return true;
			}
		}

		public void SetActive(bool value) {
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Engine.RefreshTree(this);
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}

		// The first component of the type on this object or an active child, depth first.
		public T GetComponentInChildren<T>() {
			if (!activeSelfFlag) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in trans.children.ToArray()) {
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		// Adds the components the type requires first, then the component; on an active object it gets Awake and OnEnable at once.
		public T AddComponent<T>() where T : Component {
			return (T)Engine.AddComponent(this, typeof(T), true);
		}

		// Calls the named method on every script of this object; an active object with no receiver is an error.
		public void SendMessage(string methodName) {
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (!(c is MonoBehaviour)) continue;
				System.Reflection.MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				Engine.Call(c, m);
			}
			if (!received) Engine.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}


	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute {
		public SpaceAttribute(float height) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute {
		internal readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class ContextMenu : Attribute {
		public ContextMenu(string itemName) { }
	}
}
