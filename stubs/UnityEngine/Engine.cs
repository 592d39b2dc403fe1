// Stand-in for the Unity engine's player loop (UnityEngine): script lifecycle, coroutines, Invoke,
// SendMessage, Instantiate, Destroy, scene loading and simulated time. The host drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object wait;
		internal float resumeAt;
		internal int frame;
	}

	public static class Time
	{
		public static float deltaTime, time, unscaledDeltaTime, unscaledTime, realtimeSinceStartup, timeSinceLevelLoad;
		public static float timeScale = 1f;
		public static int frameCount;
		internal static void Advance()
		{
			frameCount++;
			// Every frame lasts exactly FrameTime, and realtimeSinceStartup advances with the
			// frames, unlike Unity, which reads the real clock.
			unscaledDeltaTime = Engine.FrameTime;
			unscaledTime += unscaledDeltaTime;
			realtimeSinceStartup += unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
	}

	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		static List<GameObject> all = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Time; }
		static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static int quiet;
		static string pendingScene;
		public static string ActiveScene = string.Empty;

		// Clears every object, coroutine and timer: a fresh start for tests. The objects count as
		// destroyed, so references that scripts keep in statics compare equal to null.
		public static void Reset()
		{
			foreach (GameObject go in all) foreach (Component c in go.components) c.destroyed = go.destroyed = true;
			all.Clear(); coroutines.Clear(); destroyQueue.Clear(); invokes.Clear();
			pendingScene = null; quiet = 0; ActiveScene = string.Empty;
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0;
			Time.timeScale = 1f; Time.frameCount = 0;
			Input.Reset();
		}

		public static void RegisterScene(string name, Action builder) { builders[name] = builder; }
		internal static void RequestScene(string name) { pendingScene = name; }
		public static void LoadScene(string name)
		{
			if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' has no builder");
			foreach (GameObject go in AllObjects())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			ActiveScene = name;
			Time.timeSinceLevelLoad = 0;
			HashSet<GameObject> before = new HashSet<GameObject>(all);
			quiet++;
			try { builders[name](); }
			finally { quiet--; }
			foreach (GameObject go in AllObjects().Where(g => !before.Contains(g)))
				foreach (Component c in go.components) SerializedDefaults(c);
			foreach (GameObject go in AllObjects())
				if (go.transform.parent == null) Refresh(go);
		}

		internal static void Register(GameObject go) { all.Add(go); }
		public static GameObject[] AllObjects() { return all.Where(g => !g.destroyed).ToArray(); }

		public static void Run(float seconds)
		{
			for (int n = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); n > 0; n--) Frame();
		}

		public static void Frame()
		{
			Time.Advance();
			Behaviour[] live = AllObjects().SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.live).ToArray();
			// FixedUpdate runs once per frame, and before Start, so a new script gets it first.
			// Unity calls Start first and steps FixedUpdate on its own fixed timestep, zero or
			// more times per frame.
			if (Time.timeScale > 0) foreach (Behaviour b in live) if (b.live) Call(b, "FixedUpdate", null);
			foreach (Behaviour b in live)
				if (b.live && !b.started)
				{
					b.started = true;
					IEnumerator routine = Call(b, "Start", null) as IEnumerator;
					if (routine != null && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, routine);
				}
			foreach (Behaviour b in live) if (b.live && b.started) Call(b, "Update", null);
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.Time > Time.time || !invokes.Contains(e)) continue;
				invokes.Remove(e);
				if (e.Owner) Call(e.Owner, e.Method, null);
			}
			foreach (Coroutine c in coroutines.ToArray()) if (c.frame != Time.frameCount) Step(c);
			foreach (Behaviour b in live) if (b.live && b.started) Call(b, "LateUpdate", null);
			Input.EndFrame();
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		// Awake, OnEnable and OnDisable for every script under go whose state changed.
		internal static void Refresh(GameObject go)
		{
			if (quiet > 0 || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour) Refresh((Behaviour)c);
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		static void Refresh(Behaviour b)
		{
			if (quiet > 0 || b.destroyed) return;
			if (!b.awoken && b.owner.activeInHierarchy)
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
			bool shouldLive = b.awoken && b.enabledField && b.owner.activeInHierarchy && !b.destroyed;
			if (shouldLive == b.live) return;
			b.live = shouldLive;
			if (!shouldLive && !b.owner.activeInHierarchy) StopCoroutines(c => c.owner == b);
			Call(b, shouldLive ? "OnEnable" : "OnDisable", null);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfField == value) return;
			go.activeSelfField = value;
			Refresh(go);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledField == value) return;
			b.enabledField = value;
			Refresh(b);
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			if (wasActive != go.activeInHierarchy) Refresh(go);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			if (c is Behaviour) Refresh((Behaviour)c);
			return c;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null)) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null && obj is Transform) go = ((Transform)obj).gameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.destroyed = go.transform.destroyed = true;
				if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
				all.Remove(go);
				return;
			}
			Component comp = (Component)obj;
			Behaviour b = comp as Behaviour;
			if (b != null && b.live) { b.live = false; Call(b, "OnDisable", null); }
			if (b != null && b.awoken) Call(b, "OnDestroy", null);
			StopCoroutines(c => c.owner == comp);
			invokes.RemoveAll(e => e.Owner == comp);
			comp.destroyed = true;
			comp.owner.components.Remove(comp);
		}

		// Runs the most-derived method of that name (private or public) with no parameter or one.
		public static object Call(Component target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, arg != null);
			if (m == null) return null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				return m.Invoke(target, ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
			{
				MethodInfo zero = null, one = null;
				for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (m.Name != name || m.IsGenericMethod) continue;
						int n = m.GetParameters().Length;
						if (n == 0 && zero == null) zero = m;
						if (n == 1 && one == null) one = m;
					}
				methods[key] = found = new MethodInfo[] { zero, one };
			}
			return withArg ? found[1] ?? found[0] : found[0] ?? found[1];
		}

		internal static void SendMessage(GameObject go, string name, object value)
		{
			// Components of inactive objects still receive the message here, unlike Unity, which
			// sends no messages to inactive objects.
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Call(c, name, value);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (c.done) return;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
			if (c.wait is Coroutine && !((Coroutine)c.wait).done) return;
			if (c.wait is WaitForSeconds && Time.time < c.resumeAt) return;
			if (c.wait is WWW) ((WWW)c.wait).Wait();
			c.frame = Time.frameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { Finish(c); return; }
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.wait).seconds;
			if (c.wait is IEnumerator) c.wait = StartCoroutine(c.owner, (IEnumerator)c.wait);
		}

		static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(which).ToArray()) Finish(c);
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + time });
		}

		// Copies a whole hierarchy: fields that Unity serializes, with references inside it pointing at the copies.
		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			quiet++;
			GameObject copy;
			try
			{
				copy = CloneTree(src, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				copy.name = src.name + "(Clone)";
				copy.transform.localPosition = src.transform.position;
				copy.transform.localRotation = src.transform.rotation;
			}
			finally { quiet--; }
			Refresh(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfField = src.activeSelfField };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = go.AddComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)cc).enabledField = ((Behaviour)c).enabledField;
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		// As a loaded scene holds them: the serialized arrays, lists and strings of scripts are never null.
		static void SerializedDefaults(Component c)
		{
			// Null fields of a serializable class type stay null here, unlike Unity, whose
			// serializer creates an instance for them.
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(type))
				if (!f.FieldType.IsGenericType || f.GetValue(from) is IList) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) list.Add(CopyValue(e, map));
				return list;
			}
			if (v != null && v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is string))
			{
				object copy = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, copy, v.GetType(), map);
				return copy;
			}
			return v;
		}
	}
}
