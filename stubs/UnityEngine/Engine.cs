// Stand-in for the Unity player loop: scenes, object lifecycle, coroutines, prefab cloning. A host calls it as Unity would run a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static List<GameObject> _roots = new List<GameObject>();
		static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static List<Coroutine> _coroutines = new List<Coroutine>();
		static List<Action> _nextFrame = new List<Action>();
		internal static List<Task> _requests = new List<Task>();
		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static string _pendingScene;
		static int _hold;

		public static string loadedScene;
		public static string resourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static readonly List<Exception> exceptions = new List<Exception>();

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		public static void RegisterAsset(string path, Object asset)
		{
			Asset(asset);
			Resources._assets[path] = asset;
		}

		public static T Asset<T>(T obj) where T : Object
		{
			GameObject go = obj is GameObject ? (GameObject)(Object)obj : obj is Component ? ((Component)(Object)obj).gameObject : null;
			if (go != null)
			{
				_roots.Remove(go.transform.root.gameObject);
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t._gameObject._isAsset = true;
			}
			return obj;
		}

		public static void NextFrame(Action action) { _nextFrame.Add(action); }

		public static void Build(Action build)
		{
			_hold++;
			try { build(); }
			finally { _hold--; }
			if (_hold == 0) AwakePending();
		}

		public static void LoadScene(string name)
		{
			_pendingScene = null;
			foreach (GameObject root in _roots.ToArray())
			{
				if (!root._dontDestroy) Destroy(root);
			}
			loadedScene = name;
			Debug.Log("Loading scene: " + name);
			Build(_scenes[name]);
		}

		internal static void RequestLoad(string name) { _pendingScene = name; }

		// A key the host presses is down in the next frame only
		public static void PressKey(KeyCode key) { Input._pressed.Add(key); }

		// A click at a world point reaches the active objects whose box holds it in x and z
		public static void Click(Vector3 point)
		{
			foreach (GameObject root in _roots.ToArray())
			{
				foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
				{
					// The box is placed by position plus center alone, with no scale or rotation,
					// and y is never tested. Unity casts a ray from the camera and sends
					// OnMouseDown only to the nearest collider hit. Here every box holding the
					// point in x and z gets the message, including several boxes that overlap.
					Vector3 d = point - box.transform.position - box.center;
					if (Math.Abs(d.x) <= box.size.x / 2 && Math.Abs(d.z) <= box.size.z / 2) box.SendMessage("OnMouseDown");
				}
			}
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			int frames = (int)Math.Round(seconds / dt);
			for (int i = 0; i < frames; i++) Step(dt);
		}

		public static void Step(float dt = 1f / 30f)
		{
			if (_pendingScene != null) LoadScene(_pendingScene);
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input._down = Input._pressed;
			Input._pressed = new List<KeyCode>();

			// A request answers by the next frame, as a fast network would.
			Task[] requests = _requests.ToArray();
			_requests.Clear();
			// Unity lets a request finish over later frames while the game keeps running. Here the
			// frame blocks until every request started since the last step ends or 30 seconds
			// pass, so a WWW is usually done by the time the coroutine waiting on it is checked
			// below.
			Task.WaitAll(requests, TimeSpan.FromSeconds(30));

			Action[] actions = _nextFrame.ToArray();
			_nextFrame.Clear();
			foreach (Action action in actions) Guard(action);

			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (mb._awoken && !mb._started && mb.isActiveAndEnabled)
				{
					mb._started = true;
					Invoke(mb, "Start", null);
				}
			}
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (mb._started && mb.isActiveAndEnabled) Invoke(mb, "Update", null);
			}
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) StopCoroutine(c);
				else if (c.Ready()) Advance(c);
			}
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (mb._started && mb.isActiveAndEnabled) Invoke(mb, "LateUpdate", null);
			}
			if (_pendingScene != null) LoadScene(_pendingScene);
		}

		public static void Reset()
		{
			foreach (GameObject root in _roots.ToArray()) Destroy(root);
			foreach (Object asset in Resources._assets.Values) Destroy(asset);
			_roots.Clear();
			_behaviours.Clear();
			_coroutines.Clear();
			_nextFrame.Clear();
			_requests.Clear();
			_scenes.Clear();
			Resources._assets.Clear();
			Resources._cache.Clear();
			PlayerPrefs._values = null;
			_pendingScene = null;
			loadedScene = null;
			_hold = 0;
			exceptions.Clear();
			Input._pressed.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
		}

		internal static void OnComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			_behaviours.Add(mb);
			if (_hold == 0 && c.gameObject.activeInHierarchy) Wake(mb);
		}

		internal static void OnActiveChanged(GameObject go, bool active)
		{
			if (_hold > 0) return;
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (active && mb.gameObject.activeInHierarchy) Wake(mb);
				else if (!active) Disable(mb);
			}
		}

		internal static void OnEnabledChanged(MonoBehaviour mb)
		{
			if (_hold > 0 || !mb._awoken) return;
			if (mb.isActiveAndEnabled) Wake(mb);
			else Disable(mb);
		}

		static void AwakePending()
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (mb && mb.gameObject.activeInHierarchy) Wake(mb);
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb._awoken)
			{
				mb._awoken = true;
				Invoke(mb, "Awake", null);
			}
			if (mb && !mb._onEnabled && mb.isActiveAndEnabled)
			{
				mb._onEnabled = true;
				Invoke(mb, "OnEnable", null);
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb._onEnabled) return;
			mb._onEnabled = false;
			Invoke(mb, "OnDisable", null);
		}

		/// <summary>
		/// Destruction happens at once, and OnDisable and OnDestroy run inside this call, whereas
		/// Unity defers destruction requested through Object.Destroy to the end of the current
		/// frame. Code that reads the object later in the same frame sees it already destroyed
		/// here.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Component c in go.GetComponentsInChildren<Component>(true)) DestroyComponent(c);
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t._gameObject._destroyed = true;
				if (go._transform._parent != null) go._transform._parent._children.Remove(go._transform);
				_roots.Remove(go);
			}
			else if (obj is Component && !(obj is Transform))
			{
				DestroyComponent((Component)obj);
				((Component)obj).gameObject._components.Remove((Component)obj);
			}
			else if (!(obj is Transform)) obj._destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Disable(mb);
				StopCoroutines(mb);
				if (mb._awoken) Invoke(mb, "OnDestroy", null);
				_behaviours.Remove(mb);
			}
			c._destroyed = true;
		}

		internal static void Invoke(MonoBehaviour target, string name, object arg)
		{
			MethodInfo method = FindMethod(target.GetType(), name);
			if (method == null) return;
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { arg };
			try { method.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
				}
			}
			_methods[key] = found;
			return found;
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Report(e); }
		}

		static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			_coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutine(Coroutine c)
		{
			c.done = true;
			_coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in _coroutines.ToArray()) if (c.owner == owner) StopCoroutine(c);
		}

		static void Advance(Coroutine c)
		{
			bool more = false;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); }
			if (!more) { StopCoroutine(c); return; }
			object current = c.routine.Current;
			if (current is IEnumerator && !(current is CustomYieldInstruction)) current = StartCoroutine(c.owner, (IEnumerator)current);
			c.wait = current;
			c.resumeAt = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).seconds - 1e-4f : 0f;
		}

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]>();
			GameObject clone;
			_hold++;
			try
			{
				clone = CloneTree(source, null, map, pairs);
				clone.name = source.name + "(Clone)";
				foreach (Component[] pair in pairs) CopyFields(pair[0], pair[1], map);
				if (parent != null) clone.transform.SetParent(parent, false);
			}
			finally { _hold--; }
			if (_hold == 0 && clone.activeInHierarchy) AwakePending();
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
		{
			GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			go._activeSelf = source._activeSelf;
			if (parent != null) go.transform.SetParent(parent, false);
			Transform st = source.transform, dt = go.transform;
			dt._localPosition = st._localPosition;
			dt._localRotation = st._localRotation;
			dt._localScale = st._localScale;
			if (st is RectTransform) ((RectTransform)dt)._sizeDelta = ((RectTransform)st)._sizeDelta;
			map[source] = go;
			map[st] = dt;
			foreach (Component c in source._components)
			{
				if (c is Transform || !c) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy._gameObject = go;
				go._components.Add(copy);
				if (copy is MonoBehaviour) _behaviours.Add((MonoBehaviour)copy);
				map[c] = copy;
				pairs.Add(new Component[] { c, copy });
			}
			foreach (Transform child in st._children) CloneTree(child.gameObject, dt, map, pairs);
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				// Types in the UnityEngine namespaces have every field copied unless it is
				// readonly or NonSerialized, whether Unity would serialize it or not. Other types
				// keep only public or SerializeField fields whose types Serializable accepts, so a
				// private field without the attribute starts in the clone with the value its
				// constructor gives.
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))) continue;
					f.SetValue(target, CloneValue(f.GetValue(source), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract;
		}

		static object CloneValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CloneValue(source.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) copy.Add(CloneValue(item, map));
				return copy;
			}
			if (value.GetType().IsSerializable && !(value is Delegate))
			{
				Type type = value.GetType();
				object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}

	public partial class YieldInstruction {}

	public partial class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() {}
	}

	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float resumeAt;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready()
		{
			if (wait is WaitForSeconds) return Time.time >= resumeAt;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is CustomYieldInstruction) return !((CustomYieldInstruction)wait).keepWaiting;
			return true;
		}
	}
}
