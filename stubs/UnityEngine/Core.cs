// Stand-in for Unity's object model: Object (with Unity's null rules), GameObject, Component, Behaviour,
// MonoBehaviour (coroutines, Invoke), Transform / RectTransform, the inspector attributes and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header text is dropped here; Unity's HeaderAttribute keeps it in a header field.
		/// </summary>
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}

	public class Object
	{
		private string _name = "";
		internal bool _destroyed;

		public virtual string name
		{
			get => _name;
			set => _name = value;
		}

		private static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false, Vector3.zero);

		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, false, Vector3.zero);

		/// <summary>
		/// The rotation argument is ignored in this stub; Unity also applies it to the copy.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Instantiate(original, null, true, position);

		public static void Destroy(Object obj, float t = 0f)
		{
			Engine.Destroy(obj, t);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T found in Engine.AllComponents<T>())
			{
				return found;
			}
			return null;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject._dontDestroyOnLoad = true;
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool _isAsset;
		internal bool _dontDestroyOnLoad;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			_isAsset = Engine.AssetMode;
			// Every object gets a RectTransform in this stub, while in Unity a plain GameObject
			// gets a Transform.
			_transform = new RectTransform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.Register(this);
		}

		public Transform transform => _transform;

		public bool activeSelf => _activeSelf;

		public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

		public GameObject gameObject => this;

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			Engine.ActiveChanged(this, wasActive);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
			{
				if (c is T t && !c._destroyed)
				{
					return t;
				}
			}
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c) && !c._destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in _components)
			{
				if (c is T t && !c._destroyed)
				{
					list.Add(t);
				}
			}
			return list.ToArray();
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		/// <summary>
		/// This stub searches inactive objects too; Unity's GetComponentInParent skips inactive
		/// objects unless includeInactive is true.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return _transform;
			}
			// RequireComponent attributes are not read here; Unity's AddComponent also adds any
			// components the new type requires.
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			c.name = name;
			_components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.WorldObjects())
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject => _gameObject;

		public Transform transform => _gameObject._transform;

		public override string name
		{
			get => _gameObject != null ? _gameObject.name : base.name;
			set
			{
				if (_gameObject != null)
				{
					_gameObject.name = value;
				}
				else
				{
					base.name = value;
				}
			}
		}


		/// <summary>
		/// Read-only in this stub; Unity's Component.tag can also be set.
		/// </summary>
		public string tag => _gameObject.tag;

		public T GetComponent<T>() => _gameObject.GetComponent<T>();

		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();

		public bool TryGetComponent<T>(out T component) => _gameObject.TryGetComponent(out component);

		public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;

		/// <summary>Called when the behaviour starts or stops taking part (enabled and active in the world).</summary>
		internal virtual void _OnEnableChange(bool on)
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;
		internal bool _onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine._stopped = true;
			}
		}

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		private Vector3 _localPosition;
		private Vector3 _localScale = Vector3.one;
		private Vector3 _right = Vector3.right;

		public Vector3 localPosition
		{
			get => _localPosition;
			set => _localPosition = value;
		}

		public Vector3 localScale
		{
			get => _localScale;
			set => _localScale = value;
		}

		public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

		public Vector3 position
		{
			get => _parent == null ? _localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, _localPosition);
			set
			{
				if (_parent == null)
				{
					_localPosition = value;
					return;
				}
				Vector3 s = _parent.lossyScale;
				Vector3 d = value - _parent.position;
				_localPosition = new Vector3(s.x != 0f ? d.x / s.x : 0f, s.y != 0f ? d.y / s.y : 0f, s.z != 0f ? d.z / s.z : 0f);
			}
		}

		/// <summary>Only a direction: the stand-in draws nothing, so a rotation never moves children.</summary>
		public Vector3 right
		{
			get => _right;
			set => _right = value.normalized;
		}

		public Transform parent
		{
			get => _parent;
			set => SetParent(value, true);
		}

		public Transform root => _parent == null ? this : _parent.root;

		public int childCount => _children.Count;

		public Transform GetChild(int index) => _children[index];

		/// <summary>
		/// With worldPositionStays, only the world position is kept here; Unity also adjusts local
		/// rotation and scale so that world rotation and scale stay the same.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (newParent == _parent)
			{
				return;
			}
			Vector3 world = position;
			bool wasActive = gameObject.activeInHierarchy;
			Engine.Reparent(this, newParent);
			if (worldPositionStays)
			{
				position = world;
			}
			Engine.ActiveChanged(gameObject, wasActive);
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current._children)
				{
					if (child.name == part && !child.gameObject._destroyed)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator() => new List<Transform>(_children).GetEnumerator();
	}

	public class RectTransform : Transform
	{
	}

	public class Coroutine
	{
		internal MonoBehaviour _owner;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal bool _stopped;
		internal bool _done;
		internal int _resumeFrame;
		internal float _resumeTime = -1f;
		internal bool _realtime;
		internal Coroutine _waitFor;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSecondsRealtime(float time)
		{
			_seconds = time;
		}
	}
}
