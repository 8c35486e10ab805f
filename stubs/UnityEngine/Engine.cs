// Stand-in for the Unity engine's player loop: a headless frame loop on a virtual clock.
// It keeps the live objects, calls Unity's messages in Unity's order (Awake, OnEnable, Start,
// FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy, OnDisable, OnDestroy), loads
// scenes through the start program's table, and fills the serialized fields of the components
// it creates with blank placeholders, as a scene would have held them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class Invocation
		{
			public readonly string method;
			public readonly double at;
			public Invocation(string method, double at) { this.method = method; this.at = at; }
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object target, double at)> destroyQueue = new List<(Object, double)>();
		static readonly List<Component> batch = new List<Component>();
		static int batchDepth;
		static string pendingScene;
		static AsyncOperation pendingOperation;
		internal static double time;
		internal static int frameCount;

		/// <summary>Game time added by each frame, in seconds (setting GAME_FRAME_STEP).</summary>
		public static float FrameStep = 0.05f;
		/// <summary>Builds a scene by name: the start program's scene table.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Answers a prefab path of Resources.Load with a prefab asset, or null.</summary>
		public static Func<string, GameObject> PrefabProvider;
		/// <summary>The length that the scene set for an array or list field (component type, field name), or null.</summary>
		public static Func<Type, string, int?> ArrayLength;
		/// <summary>Called when a component is filled, before Awake: the scene table's item values.</summary>
		public static Action<Component> Configure;
		/// <summary>Told of each object that is shown or hidden.</summary>
		public static Action<GameObject, bool> ActiveChanged;
		/// <summary>Told of each scene as it is loaded.</summary>
		public static Action<string> SceneLoaded;
		public static string LoadedScene { get; private set; }

		public static bool IsEngineType(Type type) { return type.Assembly == typeof(Engine).Assembly; }

		internal static void Register(GameObject go) { objects.Add(go); }
		public static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		internal static IEnumerable<Object> FindObjectsOfType(Type type, bool includeInactive = false)
		{
			foreach (GameObject go in objects.ToList())
			{
				if (go.destroyed || go.isPrefabAsset || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type == typeof(GameObject)) { yield return go; continue; }
				foreach (Component c in go.components.ToList())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- scenes ----

		internal static AsyncOperation RequestScene(string name)
		{
			pendingScene = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		/// <summary>Loads a scene now: clears what is not kept and asks the start program's table for it.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.Where(g => !g.destroyed && g.transform.parent == null && !g.keptOnLoad && !g.isPrefabAsset).ToList())
				DestroyNow(go);
			objects.RemoveAll(g => g.destroyed);
			LoadedScene = name;
			SceneLoaded?.Invoke(name);
			BeginBatch();
			try { SceneBuilder?.Invoke(name); }
			finally { EndBatch(); }
		}

		/// <summary>Components added between BeginBatch and EndBatch are filled together, then woken together, as a scene's are.</summary>
		public static void BeginBatch() { batchDepth++; }
		public static void EndBatch()
		{
			if (--batchDepth > 0) return;
			List<Component> added = batch.ToList();
			batch.Clear();
			foreach (Component c in added) if (!c.destroyed) Fill(c);
			foreach (Component c in added) if (!c.destroyed) Configure?.Invoke(c);
			foreach (Component c in added) if (!c.destroyed) Wake(c);
		}

		// ---- placeholders ----

		static bool IsSerialized(FieldInfo f)
		{
			// Only public fields count here: a private field marked SerializeField, which Unity
			// serializes and Instantiate copies, is neither filled nor copied.
			return f.IsPublic && !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute));
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		/// <summary>Gives every empty serialized field of a game component the blank object a scene would have held.</summary>
		public static void Fill(Component c)
		{
			if (IsEngineType(c.GetType())) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				object value = f.GetValue(c);
				Type ft = f.FieldType;
				if (ft.IsArray)
				{
					Type et = ft.GetElementType();
					if (value != null && ((Array)value).Length > 0) continue;
					int n = ArrayLength?.Invoke(c.GetType(), f.Name) ?? 0;
					Array array = Array.CreateInstance(et, n);
					for (int i = 0; i < n; i++) array.SetValue(Element(c, et, f.Name + "_" + (i + 1)), i);
					f.SetValue(c, array);
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (value != null && ((IList)value).Count > 0) continue;
					IList list = (IList)(value ?? Activator.CreateInstance(ft));
					int n = ArrayLength?.Invoke(c.GetType(), f.Name) ?? 0;
					for (int i = 0; i < n; i++) list.Add(Element(c, ft.GetGenericArguments()[0], f.Name + "_" + (i + 1)));
					f.SetValue(c, list);
				}
				else if (value == null)
					f.SetValue(c, Placeholder(c, ft, f.Name));
			}
		}

		/// <summary>An array item: a game component item is a row of its own (a shown child), not the scene's one instance.</summary>
		static object Element(Component owner, Type type, string name)
		{
			if (!typeof(Component).IsAssignableFrom(type) || IsEngineType(type)) return Placeholder(owner, type, name);
			var go = new GameObject(name) { isPlaceholder = true };
			go.transform.SetParent(owner.transform);
			return go.AddComponent(type);
		}

		static object Placeholder(Component owner, Type type, string name)
		{
			if (type == typeof(string)) return "";
			if (type == typeof(GameObject))
			{
				bool prefab = name.StartsWith("prefab", StringComparison.OrdinalIgnoreCase);
				GameObject go = prefab ? CreatePrefab(name) : new GameObject(name);
				go.isPlaceholder = true;
				if (!prefab)
				{
					go.activeSelfFlag = false;
					go.transform.SetParent(owner.transform);
				}
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (!IsEngineType(type))
				{
					Object found = FindObjectsOfType(type, true).FirstOrDefault();
					if (found != null) return found;
					return new GameObject(type.Name) { isPlaceholder = true }.AddComponent(type);
				}
				if (type.IsAbstract) return null;
				var holder = new GameObject(name) { isPlaceholder = true };
				placing = true;
				holder.transform.SetParent(owner.transform);
				placing = false;
				return type == typeof(Transform) ? holder.transform : holder.AddComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
			{
				var o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				return o;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(type);
			return null;
		}

		/// <summary>A prefab asset: an object outside the scene whose components wake only in its clones.</summary>
		public static GameObject CreatePrefab(string name, params Type[] types)
		{
			var go = new GameObject(name, false) { isPrefabAsset = true };
			foreach (Type t in types) go.AddComponent(t);
			foreach (Component c in go.components.ToList()) Fill(c);
			return go;
		}

		// ---- lifecycle ----

		internal static void OnComponentAdded(Component c)
		{
			if (c.gameObject.isPrefabAsset) return;
			if (batchDepth > 0) { batch.Add(c); return; }
			Fill(c);
			Wake(c);
		}

		static void Wake(Component c)
		{
			if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy)
			{
				if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
				if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
			}
		}

		static bool placing;
		// new clones are seen once placed: at the end of the frame (or before the next) if shown
		static readonly List<GameObject> cloned = new List<GameObject>();
		static void ShowClones()
		{
			foreach (GameObject g in cloned.ToList()) if (!g.destroyed && g.activeInHierarchy) ActiveChanged?.Invoke(g, true);
			cloned.Clear();
		}
		internal static void OnActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			// objects still being built (a scene, a clone not yet placed) or inside a prefab asset are not seen
			bool asset = false;
			for (Transform t = go.transform; t != null; t = t.parent) asset |= t.gameObject.isPrefabAsset || cloned.Contains(t.gameObject);
			if (batchDepth == 0 && !asset && !placing) ActiveChanged?.Invoke(go, now);
			Propagate(go, now);
		}

		static void Propagate(GameObject go, bool now)
		{
			if (go.isPrefabAsset) return;
			foreach (Component c in go.components.ToList())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (now) Wake(mb);
				else
				{
					if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
					mb.coroutines.Clear();
				}
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelfFlag) Propagate(child.gameObject, now);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.gameObject.activeInHierarchy || mb.gameObject.isPrefabAsset || !mb.awoken) return;
			Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object target, float delay) { destroyQueue.Add((target, time + delay)); }

		internal static void DestroyNow(Object target)
		{
			if (target.destroyed) return;
			if (target is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToList())
				{
					if (c is MonoBehaviour mb && mb.awoken && !go.isPrefabAsset)
					{
						if (active && mb.enabled) Call(mb, "OnDisable");
						Call(mb, "OnDestroy");
					}
					c.destroyed = true;
				}
				go.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (target is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.isActiveAndEnabled) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else target.destroyed = true;
		}

		// ---- cloning ----

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			BeginBatch();
			try
			{
				GameObject clone = CloneTree(original, map);
				clone.name = original.name + "(Clone)";
				cloned.Add(clone);
				if (parent != null) clone.transform.SetParent(parent);
				foreach (var pair in map.ToList())
					if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)pair.Value, map);
				// the clone's components are filled from the original, so EndBatch finds them full
				return clone;
			}
			finally { EndBatch(); }
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name) { isPlaceholder = original.isPlaceholder };
			go.activeSelfFlag = original.activeSelfFlag;
			map[original] = go;
			map[original.transform] = go.transform;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			go.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components.Skip(1).Where(c => !c.destroyed).ToList())
			{
				Component copy = go.AddComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children.ToList())
				CloneTree(child.gameObject, map).transform.SetParent(go.transform);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			IEnumerable<FieldInfo> fields = IsEngineType(from.GetType())
				? AllFields(from.GetType()).Where(f => f.DeclaringType.IsSubclassOf(typeof(Component)) && f.DeclaringType != typeof(Behaviour) && f.DeclaringType != typeof(MonoBehaviour))
				: SerializedFields(from.GetType());
			foreach (FieldInfo f in fields)
			{
				object v = f.GetValue(from);
				if (v is Object o) v = map.TryGetValue(o, out Object m) ? m : o;
				else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
				{
					var copy = (Array)a.Clone();
					for (int i = 0; i < copy.Length; i++)
						if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
					v = copy;
				}
				else if (v is IList list && v.GetType().IsGenericType)
				{
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
					v = copy;
				}
				// An array of plain values, or an instance of a serializable class, is handed over
				// as the same reference, so clone and original share it, where Unity's Instantiate
				// gives the clone its own copy.
				f.SetValue(to, v);
			}
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		static void Call(MonoBehaviour mb, string name)
		{
			object result = CallMethod(mb, name, null, true);
			if (name == "Start" && result is IEnumerator e) StartCoroutine(mb, e, null);
		}

		/// <summary>Calls a method by name as Unity's SendMessage and Invoke do; an exception is logged, as Unity logs it.</summary>
		public static object CallMethod(MonoBehaviour mb, string name, object arg, bool quiet = false)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null)
			{
				if (!quiet) Debug.LogError("Method " + name + " not found on " + mb.GetType().Name);
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			try { return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) }); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine, methodName);
			owner.coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutine(Coroutine c)
		{
			c.finished = true;
			c.owner.coroutines.Remove(c);
		}

		static void Step(Coroutine c)
		{
			c.waitingFor = null;
			while (!c.finished)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); }
				if (c.finished) return;
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.finished = true; c.owner.coroutines.Remove(c); return; }
					continue;
				}
				object y = top is CustomYieldInstruction ? null : top.Current;
				switch (y)
				{
					case WaitForSeconds w: c.resumeAt = time + w.seconds; c.waitingFor = w; return;
					case WaitForEndOfFrame e: c.waitingFor = e; return;
					case Coroutine other: c.waitingFor = other; return;
					case AsyncOperation op: c.waitingFor = op; return;
					case IEnumerator nested: c.stack.Push(nested); continue;
					default: c.resumeFrame = frameCount + 1; return;
				}
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			switch (c.waitingFor)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && time + 1e-6 >= c.resumeAt;
				case Coroutine other: return !endOfFrame && other.finished;
				case AsyncOperation op: return !endOfFrame && op.isDone;
				default: return !endOfFrame && frameCount >= c.resumeFrame;
			}
		}

		static void RunCoroutines(List<MonoBehaviour> live, bool endOfFrame)
		{
			foreach (MonoBehaviour mb in live)
				foreach (Coroutine c in mb.coroutines.ToList())
					if (!c.finished && !mb.destroyed && Ready(c, endOfFrame)) Step(c);
		}

		// ---- the frame ----

		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && !go.isPrefabAsset)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
			return list;
		}

		/// <summary>Runs one frame at the present game time, then moves the clock on by FrameStep.</summary>
		public static void Frame()
		{
			ShowClones();
			// deltaTime is the same scaled step every frame, where Unity's changes with each
			// frame's real length.
			float step = FrameStep * Time.timeScale;
			Time.deltaTime = step;
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && !mb.destroyed && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
			// FixedUpdate runs exactly once per frame with the same step as Update, where Unity
			// runs it zero or more times per frame on its own fixed timestep.
			foreach (MonoBehaviour mb in live)
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) CallMethod(mb, "FixedUpdate", null, true);
			foreach (MonoBehaviour mb in live)
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) CallMethod(mb, "Update", null, true);
			foreach (MonoBehaviour mb in live) RunInvokes(mb);
			RunCoroutines(live, false);
			foreach (MonoBehaviour mb in live)
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) CallMethod(mb, "LateUpdate", null, true);
			RunCoroutines(live, true);
			ShowClones();
			foreach (var d in destroyQueue.Where(d => d.at <= time + 1e-6).ToList())
			{
				destroyQueue.Remove(d);
				// a shown object that is destroyed leaves the player's sight
				if (d.target is GameObject g && !g.destroyed && g.activeInHierarchy) ActiveChanged?.Invoke(g, false);
				DestroyNow(d.target);
			}
			objects.RemoveAll(g => g.destroyed);
			if (pendingScene != null)
			{
				string scene = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null;
				LoadScene(scene);
				if (op != null) op.isDone = true;
			}
			time += step;
			frameCount++;
		}

		static void RunInvokes(MonoBehaviour mb)
		{
			for (int guard = 0; guard < 1000 && !mb.destroyed; guard++)
			{
				Invocation due = mb.invocations.Where(i => i.at <= time + 1e-6).OrderBy(i => i.at).FirstOrDefault();
				if (due == null) return;
				mb.invocations.Remove(due);
				CallMethod(mb, due.method, null);
			}
		}

		/// <summary>Lets the given seconds of game time pass, frame by frame.</summary>
		public static void Run(double seconds)
		{
			double end = time + seconds - 1e-6;
			while (time < end) Frame();
		}
	}
}
