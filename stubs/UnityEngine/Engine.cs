// Stand-in for Unity's player loop: the world of objects, message order (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, Destroy, Instantiate, Time, Input, Debug, and the host side
// (EngineHost) that the example and the tests drive frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only these keys exist here, numbered from 0 in this order; Unity's KeyCode has many more
	/// keys and gives them other numeric values.
	/// </summary>
	public enum KeyCode
	{
		Escape,
		Space,
		A, D, E, I, J, K, L, O, R, S, U, W,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
		Mouse0,
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts exactly 1/60 s of unscaled time here, while Unity's frame time follows
		/// the real time each frame took.
		/// </summary>
		internal const float FrameTime = 1f / 60f;
		internal static bool _inFixedStep;

		public static float timeScale = 1f;
		/// <summary>
		/// Read inside FixedUpdate, this still gives the current frame's time; Unity gives
		/// Time.fixedTime there.
		/// </summary>
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 and read-only in this stub; Unity lets scripts set fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float deltaTime => _inFixedStep ? fixedDeltaTime : FrameTime * timeScale;
		public static float unscaledDeltaTime => FrameTime;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> _nextDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> _nextUp = new HashSet<KeyCode>();

		internal static void NextFrame()
		{
			_down.Clear();
			_up.Clear();
			_down.UnionWith(_nextDown);
			_up.UnionWith(_nextUp);
			_nextDown.Clear();
			_nextUp.Clear();
		}

		internal static void Clear()
		{
			_held.Clear();
			_down.Clear();
			_up.Clear();
			_nextDown.Clear();
			_nextUp.Clear();
		}

		public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

		public static bool GetKeyUp(KeyCode key) => _up.Contains(key);

		public static bool GetKey(KeyCode key) => _held.Contains(key);

		public static bool anyKey => _held.Count > 0;

		public static bool anyKeyDown => _down.Count > 0;

		/// <summary>
		/// Only button 0 is tracked; any other button gives false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && _down.Contains(KeyCode.Mouse0);

		/// <summary>
		/// Only Horizontal and Vertical are known, read from fixed keys; any other name gives 0
		/// here, where Unity throws an ArgumentException for an axis not set up in its Input
		/// Manager.
		/// </summary>
		public static float GetAxisRaw(string axisName)
		{
			float value = 0f;
			if (axisName == "Horizontal")
			{
				value += GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f;
				value -= GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f;
			}
			else if (axisName == "Vertical")
			{
				value += GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f;
				value -= GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f;
			}
			return value;
		}
	}

	public class Logger
	{
		public bool logEnabled = true;
	}

	public static class Debug
	{
		public static readonly Logger unityLogger = new Logger();

		public static void Log(object message)
		{
			if (unityLogger.logEnabled)
			{
				Engine.Log(message?.ToString());
			}
		}

		/// <summary>
		/// Goes to the same output as Log with no error level; Unity logs it as an error.
		/// </summary>
		public static void LogError(object message)
		{
			Log(message);
		}
	}

	public static partial class EngineHost
	{
		/// <summary>Starts a clean world: every object gone, settings and prefs from these places, Random seeded.</summary>
		public static void Setup(string resourcesDir, string scenesDir, string prefsFile, int seed)
		{
			PlayerPrefs.Open(null); // what the last world saves as it goes is not kept
			Engine.Reset();
			Random.Seed(seed);
			Resources.SetRoot(resourcesDir);
			SceneManagement.SceneManager.SetScenesDir(scenesDir);
			PlayerPrefs.Open(prefsFile);
		}

		/// <summary>The program closes, as after Application.Quit: every OnDestroy runs.</summary>
		public static void Quit()
		{
			Engine.DestroyWorld();
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			Engine.RunFrame();
		}

		public static void KeyDown(KeyCode key)
		{
			if (Input._held.Add(key))
			{
				Input._nextDown.Add(key);
			}
		}

		public static void KeyUp(KeyCode key)
		{
			if (Input._held.Remove(key))
			{
				Input._nextUp.Add(key);
			}
		}

		public static void MouseDown()
		{
			KeyDown(KeyCode.Mouse0);
		}

		public static void MouseUp()
		{
			KeyUp(KeyCode.Mouse0);
		}

		/// <summary>Exceptions that scripts threw (logged, as Unity does, and kept here for the host and the tests).</summary>
		public static IReadOnlyList<Exception> Exceptions => Engine._exceptions;

		/// <summary>Every object of the world, in creation order.</summary>
		public static IEnumerable<GameObject> Objects => Engine.WorldObjects();
	}

	internal static partial class Engine
	{
		internal static bool AssetMode;
		internal static int FrameCount;
		internal static readonly List<Exception> _exceptions = new List<Exception>();

		private static readonly List<GameObject> _objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<(MonoBehaviour owner, string method, float time)> _invokes = new List<(MonoBehaviour, string, float)>();
		private static readonly List<(Object target, float time)> _destroys = new List<(Object, float)>();
		private static readonly List<Component> _pendingAwake = new List<Component>();
		private static int _buildDepth;
		private static float _fixedAccumulator;
		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		private static readonly Dictionary<Type, FieldInfo[]> _serializedFields = new Dictionary<Type, FieldInfo[]>();

		internal static event Action<float> PhysicsStep;
		internal static event Action<float> AnimationStep;
		internal static event Action<float, float> TweenStep;
		internal static event Action SceneUnloading;
		internal static event Action EndOfFrame;

		internal static void Log(string line)
		{
			Console.Error.WriteLine(line);
		}

		internal static void Reset()
		{
			for (int pass = 0; pass < 10 && _objects.Count > 0; pass++)
			{
				// an OnDestroy may make new objects (a singleton asked for anew): they go too
				DestroyWorld();
			}
			_objects.Clear();
			_behaviours.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_destroys.Clear();
			_pendingAwake.Clear();
			_exceptions.Clear();
			_buildDepth = 0;
			_fixedAccumulator = 0f;
			AssetMode = false;
			FrameCount = 0;
			Time.timeScale = 1f;
			Time.time = 0f;
			Time.unscaledTime = 0f;
			Input.Clear();
			PhysicsStep = null;
			AnimationStep = null;
			TweenStep = null;
			SceneUnloading = null;
			EndOfFrame = null;
			foreach (MethodInfo install in typeof(Engine).Assembly.GetTypes()
				.Select(t => t.GetMethod("Install", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, Type.EmptyTypes))
				.Where(m => m != null))
			{
				install.Invoke(null, null);
			}
		}

		// ---------- the world ----------

		internal static void Register(GameObject go)
		{
			if (!go._isAsset)
			{
				_objects.Add(go);
			}
		}

		internal static IEnumerable<GameObject> WorldObjects()
		{
			return _objects.Where(go => !go._destroyed).ToList();
		}

		internal static IEnumerable<T> AllComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (GameObject go in _objects)
			{
				if (!go._destroyed && go.activeInHierarchy)
				{
					list.AddRange(go._components.Where(c => !c._destroyed).OfType<T>());
				}
			}
			return list;
		}

		internal static void Reparent(Transform t, Transform newParent)
		{
			t._parent?._children.Remove(t);
			t._parent = newParent;
			newParent?._children.Add(t);
		}

		internal static void BeginBuild()
		{
			_buildDepth++;
		}

		internal static void EndBuild()
		{
			_buildDepth--;
			if (_buildDepth > 0)
			{
				return;
			}
			List<Component> pending = new List<Component>(_pendingAwake);
			_pendingAwake.Clear();
			foreach (Component c in pending)
			{
				if (!c._destroyed && c.gameObject.activeInHierarchy)
				{
					Activate(c);
				}
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject._isAsset)
			{
				return;
			}
			if (c is MonoBehaviour mb)
			{
				_behaviours.Add(mb);
			}
			if (_buildDepth > 0)
			{
				_pendingAwake.Add(c);
			}
			else if (c.gameObject.activeInHierarchy)
			{
				Activate(c);
			}
		}

		/// <summary>Awake (once) and OnEnable of a component whose object is now active in the world.</summary>
		private static void Activate(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (!mb._awoken)
				{
					mb._awoken = true;
					Call(mb, "Awake");
				}
				if (mb.enabled && !mb._onEnableCalled && !mb._destroyed && mb.gameObject.activeInHierarchy)
				{
					mb._onEnableCalled = true;
					Call(mb, "OnEnable");
					mb._OnEnableChange(true);
				}
			}
			else if (c is Behaviour b && b.enabled)
			{
				b._OnEnableChange(true);
			}
		}

		private static void Deactivate(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb._onEnableCalled)
				{
					mb._onEnableCalled = false;
					Call(mb, "OnDisable");
					mb._OnEnableChange(false);
				}
			}
			else if (c is Behaviour b && b.enabled)
			{
				b._OnEnableChange(false);
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go._isAsset || go._destroyed)
			{
				return;
			}
			bool isActive = go.activeInHierarchy;
			if (isActive == wasActive)
			{
				return;
			}
			foreach (GameObject each in Hierarchy(go, onlyActiveSelf: true))
			{
				foreach (Component c in each._components.ToList())
				{
					if (_pendingAwake.Contains(c))
					{
						continue;
					}
					if (isActive)
					{
						Activate(c);
					}
					else
					{
						Deactivate(c);
					}
				}
				if (!isActive)
				{
					foreach (Coroutine co in _coroutines)
					{
						if (co._owner.gameObject == each)
						{
							co._stopped = true;
						}
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject == null || b.gameObject._isAsset || !b.gameObject.activeInHierarchy || _pendingAwake.Contains(b))
			{
				return;
			}
			if (b is MonoBehaviour mb)
			{
				if (b.enabled)
				{
					Activate(mb);
				}
				else
				{
					Deactivate(mb);
				}
			}
			else
			{
				b._OnEnableChange(b.enabled);
			}
		}

		/// <summary>The object and its descendants, parents first (with onlyActiveSelf, inactive branches are left out).</summary>
		private static IEnumerable<GameObject> Hierarchy(GameObject go, bool onlyActiveSelf)
		{
			List<GameObject> list = new List<GameObject>();
			void Walk(GameObject g)
			{
				if (onlyActiveSelf && !g._activeSelf && g != go)
				{
					return;
				}
				list.Add(g);
				foreach (Transform child in g._transform._children.ToList())
				{
					Walk(child.gameObject);
				}
			}
			Walk(go);
			return list;
		}

		// ---------- messages ----------

		private static MethodInfo FindMethod(Type type, string name)
		{
			if (_methods.TryGetValue((type, name), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (found != null)
				{
					break;
				}
			}
			_methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a message by name; an exception is logged and kept, as Unity logs it and goes on.</summary>
		internal static bool Call(Component target, string method, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), method);
			if (m == null)
			{
				return false;
			}
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine && target is MonoBehaviour mb)
				{
					StartCoroutine(mb, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException ?? e);
			}
			return true;
		}

		internal static void ReportException(Exception e)
		{
			_exceptions.Add(e);
			Log($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
		}

		/// <summary>
		/// A method that no component has is skipped silently here; Unity's SendMessage logs an
		/// error by default when nothing receives it.
		/// </summary>
		internal static void SendMessage(GameObject go, string method, object arg)
		{
			if (go == null || go._isAsset)
			{
				return;
			}
			foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToList())
			{
				if (!mb._destroyed)
				{
					Call(mb, method, arg);
				}
			}
		}

		// ---------- coroutines and Invoke ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Log($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { _owner = owner };
			co._stack.Push(routine);
			_coroutines.Add(co);
			Step(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			co._resumeTime = -1f;
			co._waitFor = null;
			while (co._stack.Count > 0)
			{
				IEnumerator top = co._stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					ReportException(e);
					co._done = true;
					return;
				}
				if (co._stopped)
				{
					return;
				}
				if (!more)
				{
					co._stack.Pop();
					continue;
				}
				switch (top.Current)
				{
					case IEnumerator nested:
						co._stack.Push(nested);
						continue;
					case WaitForSeconds w:
						co._realtime = false;
						co._resumeTime = Time.time + w._seconds;
						return;
					case WaitForSecondsRealtime w:
						co._realtime = true;
						co._resumeTime = Time.unscaledTime + w._seconds;
						return;
					case Coroutine other:
						co._waitFor = other;
						return;
					default:
						co._resumeFrame = FrameCount + 1;
						return;
				}
			}
			co._done = true;
		}

		private static void ResumeCoroutines()
		{
			foreach (Coroutine co in _coroutines.ToList())
			{
				if (co._done || co._stopped || co._owner._destroyed)
				{
					continue;
				}
				bool ready;
				if (co._waitFor != null)
				{
					ready = co._waitFor._done || co._waitFor._stopped;
				}
				else if (co._resumeTime >= 0f)
				{
					ready = (co._realtime ? Time.unscaledTime : Time.time) >= co._resumeTime - 1E-05f;
				}
				else
				{
					ready = FrameCount >= co._resumeFrame;
				}
				if (ready)
				{
					Step(co);
				}
			}
			_coroutines.RemoveAll(co => co._done || co._stopped || co._owner._destroyed);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			_invokes.Add((owner, method, Time.time + delay));
		}

		private static void RunInvokes()
		{
			foreach (var invoke in _invokes.ToList())
			{
				if (Time.time >= invoke.time - 1E-05f && _invokes.Remove(invoke) && !invoke.owner._destroyed)
				{
					Call(invoke.owner, invoke.method);
				}
			}
		}

		// ---------- Destroy ----------

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null)
			{
				return;
			}
			_destroys.Add((obj, Time.time + delay));
		}

		private static void RunDestroys()
		{
			foreach (var d in _destroys.ToList())
			{
				if (Time.time >= d.time - 1E-05f && _destroys.Remove(d))
				{
					DestroyNow(d.target);
				}
			}
		}

		/// <summary>Removes every scene object but those kept by DontDestroyOnLoad (SceneManager calls it on a load).</summary>
		internal static void DestroySceneObjects()
		{
			SceneUnloading?.Invoke();
			foreach (GameObject go in _objects.ToList())
			{
				if (!go._destroyed && go._transform._parent == null && !go._dontDestroyOnLoad)
				{
					DestroyNow(go);
				}
			}
		}

		/// <summary>As the program ends: the scene is unloaded, then what outlives loads (every OnDestroy runs).</summary>
		internal static void DestroyWorld()
		{
			DestroySceneObjects();
			foreach (GameObject go in _objects.ToList())
			{
				if (!go._destroyed && go._transform._parent == null)
				{
					DestroyNow(go);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj._destroyed)
			{
				return;
			}
			if (obj is Component c && !(c is Transform))
			{
				if (c.gameObject.activeInHierarchy)
				{
					Deactivate(c);
				}
				if (c is MonoBehaviour mb && mb._awoken)
				{
					Call(mb, "OnDestroy");
				}
				c._destroyed = true;
				c.gameObject._components.Remove(c);
				return;
			}
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			if (go.activeInHierarchy)
			{
				bool wasActive = true;
				go._activeSelf = false;
				ActiveChanged(go, wasActive);
				go._activeSelf = true;
			}
			foreach (GameObject each in Hierarchy(go, onlyActiveSelf: false).Reverse())
			{
				foreach (Component comp in each._components.ToList())
				{
					if (comp is MonoBehaviour mb && mb._awoken)
					{
						Call(mb, "OnDestroy");
					}
					comp._destroyed = true;
				}
				each._destroyed = true;
				_invokes.RemoveAll(i => i.owner.gameObject == each);
			}
			Reparent(go._transform, null);
			_objects.RemoveAll(o => o._destroyed);
			_behaviours.RemoveAll(b => b._destroyed);
		}

		// ---------- Instantiate ----------

		internal static Object Instantiate(Object original, Transform parent, bool worldPosition, Vector3 position)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			BeginBuild();
			try
			{
				GameObject copy = CloneTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToList())
				{
					if (pair.Key is Component from)
					{
						CopyFields(from, (Component)pair.Value, map);
					}
				}
				Vector3 local = source._transform.localPosition;
				if (parent != null)
				{
					Reparent(copy._transform, parent);
				}
				if (worldPosition)
				{
					copy._transform.position = position;
				}
				else
				{
					copy._transform.localPosition = local;
				}
				return map[original];
			}
			finally
			{
				EndBuild();
			}
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name)
			{
				tag = source.tag,
				layer = source.layer,
			};
			copy._activeSelf = source._activeSelf;
			copy._transform.localPosition = source._transform.localPosition;
			copy._transform.localScale = source._transform.localScale;
			copy._transform.right = source._transform.right;
			map[source] = copy;
			map[source._transform] = copy._transform;
			foreach (Component c in source._components)
			{
				if (c is Transform || c._destroyed)
				{
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc._gameObject = copy;
				copy._components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source._transform._children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				Reparent(childCopy._transform, copy._transform);
			}
			foreach (Component cc in copy._components)
			{
				if (!(cc is Transform))
				{
					ComponentAdded(cc);
				}
			}
			return copy;
		}

		/// <summary>Serialized fields (Unity's rule: public or [SerializeField], not [NonSerialized], no delegates), up the class chain.</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (_serializedFields.TryGetValue(type, out FieldInfo[] fields))
			{
				return fields;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineField = t.Assembly == typeof(Engine).Assembly;
					// Fields declared readonly pass this test and are copied, though Unity does
					// not serialize readonly fields.
					if ((f.IsPublic || engineField || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.Name.Contains("k__BackingField"))
					{
						list.Add(f);
					}
				}
			}
			fields = list.ToArray();
			_serializedFields[type] = fields;
			return fields;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb)
			{
				((Behaviour)to).enabled = fb.enabled;
			}
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				if (Copyable(f.FieldType))
				{
					f.SetValue(to, CloneValue(f.GetValue(from), map));
				}
			}
		}

		/// <summary>
		/// Interface-typed fields count as copyable here, and an Object inside one is remapped to
		/// its clone; Unity does not serialize interface fields unless they carry
		/// SerializeReference.
		/// </summary>
		private static bool Copyable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
				|| t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				|| t.IsDefined(typeof(SerializableAttribute), false) || t.IsInterface;
		}

		private static object CloneValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _:
					return value;
				case Array array:
					Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++)
					{
						arrayCopy.SetValue(CloneValue(array.GetValue(i), map), i);
					}
					return arrayCopy;
				case IList list when value.GetType().IsGenericType:
					IList listCopy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
					{
						listCopy.Add(CloneValue(item, map));
					}
					return listCopy;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType)
			{
				return value;
			}
			object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
			foreach (FieldInfo f in SerializedFields(type))
			{
				if (Copyable(f.FieldType))
				{
					f.SetValue(copy, CloneValue(f.GetValue(value), map));
				}
			}
			return copy;
		}

		// ---------- the frame ----------

		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in _behaviours.ToList())
			{
				if (!mb._started && mb._awoken && !mb._destroyed && mb.isActiveAndEnabled)
				{
					mb._started = true;
					Call(mb, "Start");
				}
			}
		}

		private static void RunMessage(string message)
		{
			RunStarts();
			foreach (MonoBehaviour mb in _behaviours.ToList())
			{
				if (mb._started && !mb._destroyed && mb.isActiveAndEnabled)
				{
					Call(mb, message);
				}
			}
		}

		internal static void RunFrame()
		{
			FrameCount++;
			Input.NextFrame();
			Time.unscaledTime += Time.FrameTime;
			Time.time += Time.deltaTime;
			RunStarts();
			_fixedAccumulator += Time.FrameTime * Time.timeScale;
			while (_fixedAccumulator >= Time.fixedDeltaTime - 1E-06f)
			{
				_fixedAccumulator -= Time.fixedDeltaTime;
				Time._inFixedStep = true;
				try
				{
					RunMessage("FixedUpdate");
					PhysicsStep?.Invoke(Time.fixedDeltaTime);
				}
				finally
				{
					Time._inFixedStep = false;
				}
			}
			RunMessage("Update");
			RunInvokes();
			ResumeCoroutines();
			AnimationStep?.Invoke(Time.deltaTime);
			RunMessage("LateUpdate");
			TweenStep?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
			RunDestroys();
			EndOfFrame?.Invoke();
		}
	}
}
