// Stands in for the engine: the frame loop, the message calls in the engine's order, coroutines, Instantiate, Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int waitFrame;
		internal double waitTime = double.NegativeInfinity;
	}


	// Waits in scaled game time: a time scale of 0 holds it.
	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}


	// A frame runs: Start for scripts that have not started, FixedUpdate in fixed steps, Update, navigation, coroutines,
	// OnGUI once, then the frame's Destroy calls and a requested scene load.
	// A component added to an active object gets Awake and then OnEnable at once, unless the host is building a scene:
	// then every object built together gets them after the whole scene is built, so all Awake calls come before any Start.
	// An exception thrown by a script is logged as an error and the frame goes on.
	internal static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<GameObject> keepOnLoad = new HashSet<GameObject>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingLevel;

		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static GameObject pointerOver;
		static int deferDepth, assetDepth;
		static double fixedAccumulator;

		// ---- objects and components

		internal static void Register(GameObject go) {
			if (assetDepth > 0) { go.isAsset = true; return; }
			objects.Add(go);
			if (deferDepth > 0) deferred.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type, bool addRequired) {
			if (addRequired) {
				foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
					bool has = false;
					foreach (Component c in go.components) if (req.m_Type0.IsInstanceOfType(c)) has = true;
					if (!has) AddComponent(go, req.m_Type0, true);
				}
			}
			if (type == typeof(RectTransform)) return MakeRectTransform(go);

			Component comp = (Component)Activator.CreateInstance(type, true);
			comp.go = go;
			go.components.Add(comp);
			if (!go.isAsset) {
				if (comp is MonoBehaviour) behaviours.Add((MonoBehaviour)comp);
				if (comp is NavMeshAgent) agents.Add((NavMeshAgent)comp);
				Refresh(go);
			}
			return comp;
		}

		// Adding a RectTransform replaces the Transform of a new object, before it is placed or given a parent or children.
		static RectTransform MakeRectTransform(GameObject go) {
			RectTransform rt = new RectTransform();
			rt.go = go;
			go.trans.destroyed = true;
			go.components[0] = rt;
			go.trans = rt;
			return rt;
		}

		// ---- lifecycle

		internal static void RefreshTree(GameObject go) {
			Refresh(go);
			foreach (Transform child in go.trans.children.ToArray()) RefreshTree(child.gameObject);
		}

		// Brings one object's scripts in line with its state: Awake once it is active, OnEnable / OnDisable as it turns on or off,
		// and its coroutines stopped when it becomes inactive.
		internal static void Refresh(GameObject go) {
			if (go.isAsset || go.destroyed) return;
			if (deferDepth > 0) { deferred.Add(go); return; }
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (go.activeInHierarchy && !mb.awoken) {
					mb.awoken = true;
					CallMessage(mb, "Awake");
				}
				bool on = go.activeInHierarchy && mb.isEnabled;
				if (on && !mb.onEnableCalled) {
					mb.onEnableCalled = true;
					if (!mb.started && !startQueue.Contains(mb)) startQueue.Add(mb);
					CallMessage(mb, "OnEnable");
				} else if (!on && mb.onEnableCalled) {
					mb.onEnableCalled = false;
					CallMessage(mb, "OnDisable");
				}
				if (!go.activeInHierarchy) StopCoroutines(mb);
			}
		}

		static void BeginDefer() { deferDepth++; }

		static void EndDefer() {
			if (--deferDepth > 0) return;
			GameObject[] list = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in list) Refresh(go);
		}

		internal static Object BuildAsset(Func<Object> build) {
			assetDepth++;
			try { return build(); } finally { assetDepth--; }
		}

		// ---- messages

		// The named parameterless method, whatever its access, looked up from the script's own class toward MonoBehaviour.
		internal static MethodInfo FindMethod(Type type, string name) {
			(Type, string) key = (type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		internal static object Call(object target, MethodInfo m) {
			try { return m.Invoke(target, null); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		static object CallMessage(MonoBehaviour mb, string name) {
			MethodInfo m = FindMethod(mb.GetType(), name);
			return m == null ? null : Call(mb, m);
		}

		// Only scripts that were on and started when the pass began get the message; one turned off or destroyed during the
		// pass is skipped, one turned on during it waits for the next pass.
		static void CallAll(string name) {
			foreach (MonoBehaviour mb in behaviours.FindAll(b => b.started && b.onEnableCalled && !b.destroyed)) {
				if (!mb.onEnableCalled || mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name);
				if (m != null) Call(mb, m);
			}
		}

		internal static void LogError(string message) {
			EngineHost.Errors.Add(message);
			EngineHost.Write("Error: " + message);
		}

		static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		// ---- frame

		internal static void Frame() {
			Time.frame++;
			double dt = EngineHost.FrameLength;
			Time.deltaNow = (float)(dt * Time.scale);
			Time.timeNow += dt * Time.scale;
			Time.unscaledNow += dt;
			Input.BeginFrame();

			MonoBehaviour[] starting = startQueue.ToArray();
			startQueue.Clear();
			foreach (MonoBehaviour mb in starting) {
				if (mb.destroyed || mb.started || !mb.onEnableCalled) continue;
				mb.started = true;
				IEnumerator routine = CallMessage(mb, "Start") as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}

			fixedAccumulator += Time.deltaNow;
			float frameDelta = Time.deltaNow;
			while (Time.fixedStep > 0 && fixedAccumulator >= Time.fixedStep - 1e-6) {
				fixedAccumulator -= Time.fixedStep;
				Time.deltaNow = Time.fixedStep;
				CallAll("FixedUpdate");
			}
			Time.deltaNow = frameDelta;

			MovePointer();
			CallAll("Update");
			foreach (NavMeshAgent agent in agents.ToArray())
				if (!agent.destroyed && agent.isEnabled && agent.gameObject.activeInHierarchy) agent.Move();

			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || Time.frame < co.waitFrame || Time.timeNow + 1e-5 < co.waitTime) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);

			CallAll("OnGUI");

			EndOfFrame();
		}

		internal static void EndOfFrame() {
			DestroyQueued();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		// The event system: once the pointer is over another object, the scripts that are on of the one it left get
		// OnPointerExit, then those of the one it entered OnPointerEnter.
		static void MovePointer() {
			if (EngineHost.PointerOver == pointerOver) return;
			GameObject left = pointerOver;
			pointerOver = EngineHost.PointerOver;
			SendPointer<EventSystems.IPointerExitHandler>(left, h => h.OnPointerExit(new EventSystems.PointerEventData()));
			SendPointer<EventSystems.IPointerEnterHandler>(pointerOver, h => h.OnPointerEnter(new EventSystems.PointerEventData()));
		}

		static void SendPointer<T>(GameObject go, Action<T> send) {
			if (go == null) return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (!(c is T) || !mb.onEnableCalled) continue;
				try { send((T)(object)c); } catch (Exception e) { LogException(e); }
			}
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine) {
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) {
				LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = mb;
			co.routine = routine;
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs the routine to its next wait: null waits a frame, WaitForSeconds waits in scaled time (at least a frame).
		static void Advance(Coroutine co) {
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); co.done = true; return; }
			if (co.done) return;
			if (!more) { co.done = true; return; }
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.waitFrame = Time.frame + 1;
			co.waitTime = wait != null ? Time.timeNow + wait.seconds : double.NegativeInfinity;
		}

		static void StopCoroutines(MonoBehaviour mb) {
			foreach (Coroutine co in coroutines) if (co.owner == (object)mb) co.done = true;
		}

		// ---- Instantiate

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			BeginDefer();
			GameObject clone;
			try {
				clone = CloneTree(source, null, map, pairs);
				clone.name = source.name + "(Clone)";
				clone.trans.localPos = position.HasValue ? position.Value : source.trans.position;
				clone.trans.localRot = rotation.HasValue ? rotation.Value : source.trans.rotation;
				for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			} finally { EndDefer(); }
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs) {
			GameObject go = new GameObject();
			go.name = src.name;
			go.layer = src.layer;
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			if (src.trans is RectTransform) MakeRectTransform(go).size = ((RectTransform)src.trans).size;
			go.trans.localPos = src.trans.localPos;
			go.trans.localRot = src.trans.localRot;
			go.trans.localScl = src.trans.localScl;
			if (parent != null) go.trans.SetParentKeepLocal(parent);
			map[src.trans] = go.trans;
			foreach (Component c in src.components.ToArray()) {
				if (c is Transform) continue;
				Component copy = AddComponent(go, c.GetType(), false);
				map[c] = copy;
				pairs.Add(c); pairs.Add(copy);
			}
			foreach (Transform child in src.trans.children.ToArray()) CloneTree(child.gameObject, go.trans, map, pairs);
			return go;
		}

		// What the engine keeps of a script: its public fields (read-only and [NonSerialized] ones excepted); the engine's own
		// components keep all their settings. References to objects inside the cloned hierarchy point at their copies, lists,
		// arrays and the scripts' [Serializable] classes are copied, anything else is shared. Private fields keep the values the
		// class starts with.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map) {
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!engineType && !f.IsPublic)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
			if (src is Behaviour) ((Behaviour)dst).isEnabled = ((Behaviour)src).isEnabled;
			// A button keeps the calls its scene set up.
			if (src is UI.Button)
				foreach (Events.PersistentCall c in ((UI.Button)src).onClick.persistentCalls)
					((UI.Button)dst).onClick.persistentCalls.Add(new Events.PersistentCall { target = (Object)CopyValue(c.target, map), method = c.method, argument = c.argument });
		}

		static object CopyValue(object v, Dictionary<Object, Object> map) {
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object copy; return map.TryGetValue(o, out copy) ? copy : o; }
			Array array = v as Array;
			if (array != null) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) copy.Add(CopyValue(e, map));
				return copy;
			}
			// A script's own [Serializable] class is copied with its public fields, as the engine serializes it.
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type)) {
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}

		// ---- Destroy

		static void DestroyQueued() {
			while (destroyQueue.Count > 0) {
				Object[] list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		internal static void Destroy(Object obj) {
			if ((object)obj == null || obj.destroyed || destroyQueue.Contains(obj)) return;
			destroyQueue.Add(obj);
		}

		// OnDisable for scripts that were on, OnDestroy for scripts that woke, then the object leaves the scene.
		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Component c in go.components.ToArray()) EndComponent(c);
				foreach (Transform child in go.trans.children.ToArray()) DestroyNow(child.gameObject);
				go.destroyed = true;
				go.trans.SetParentKeepLocal(null);
				objects.Remove(go);
				keepOnLoad.Remove(go);
				return;
			}
			Component comp = (Component)obj;
			EndComponent(comp);
			comp.go.components.Remove(comp);
		}

		static void EndComponent(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.destroyed) {
				if (mb.onEnableCalled) { mb.onEnableCalled = false; CallMessage(mb, "OnDisable"); }
				if (mb.awoken) CallMessage(mb, "OnDestroy");
				StopCoroutines(mb);
				behaviours.Remove(mb);
				startQueue.Remove(mb);
			}
			if (c is NavMeshAgent) agents.Remove((NavMeshAgent)c);
			c.destroyed = true;
		}

		// ---- scenes

		// Destroys every object whose root was not kept with DontDestroyOnLoad, then builds the registered scene; what its
		// Awake calls destroyed is gone before its first frame.
		internal static void LoadLevelNow(string name) {
			Action build;
			if (!scenes.TryGetValue(name ?? "", out build)) {
				LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.trans.parentT == null && !keepOnLoad.Contains(go)) DestroyNow(go);
			Application.levelName = name;
			BeginDefer();
			try { build(); } finally { EndDefer(); }
			DestroyQueued();
		}

		internal static void Clear() {
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.trans.parentT == null) DestroyNow(go);
			objects.Clear(); keepOnLoad.Clear(); scenes.Clear(); behaviours.Clear(); agents.Clear(); startQueue.Clear();
			coroutines.Clear(); destroyQueue.Clear(); deferred.Clear();
			pendingLevel = null; pointerOver = null; deferDepth = 0; assetDepth = 0; fixedAccumulator = 0;
		}
	}
}
