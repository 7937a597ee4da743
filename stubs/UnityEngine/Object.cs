// Stand-in for the Unity engine: objects, game objects, components and the lifecycle methods that
// the engine calls by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;

		public string name { get; set; }

		public static implicit operator bool(Object o) => !IsNull(o);

		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);

		public static bool operator !=(Object a, Object b) => !(a == b);

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

		/// <summary>
		/// A prefab is built afresh; any other object is built anew from its type.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent = null) where T : Object
		{
			// The copy is rebuilt from the source's path and type, so values changed on the
			// original at run time are not carried over, unlike Unity, which clones the current
			// state.
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var copy = Resources.Build(source._path, source._mainType, parent, true);
			return original is GameObject ? (T)(Object)copy : (T)(Object)copy.GetComponent(original.GetType());
		}

		/// <summary>
		/// Destruction happens at once here, unlike Unity, which defers it to the end of the frame;
		/// OnDisable is not sent before OnDestroy.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o)
			{
				return;
			}
			if (o is Component component)
			{
				component.gameObject._components.Remove(component);
				component.Destroyed();
				return;
			}
			var go = (GameObject)o;
			foreach (var child in go.transform._children.ToArray())
			{
				Destroy(child.gameObject);
			}
			go.transform.SetParent(null);
			GameObject.All.Remove(go);
			foreach (var c in go._components.ToArray())
			{
				c.Destroyed();
			}
			go._destroyed = true;
		}

		/// <summary>
		/// This does nothing, unlike Unity, which keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			// Inactive objects are found too, unlike Unity, whose FindObjectOfType skips them.
			return GameObject.All.SelectMany(go => go._components).OfType<T>().FirstOrDefault(c => c);
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>Every live object of the scene; prefabs are not in it.</summary>
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal static bool BuildingPrefab;
		internal readonly List<Component> _components = new List<Component>();
		internal string _path;
		internal Type _mainType = typeof(GameObject);
		bool _active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			if (!BuildingPrefab)
			{
				All.Add(this);
			}
			transform = (Transform)AddComponent(typeof(Transform));
		}

		public Transform transform { get; }

		public bool activeSelf => _active;

		public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// This only sets the flag; Unity also sends OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) => _active = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.name = name;
			component._gameObject = this;
			_components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Resources.Awaken(behaviour);
			}
			return component;
		}

		public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

		public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject => _gameObject;

		public Transform transform => _gameObject.transform;

		public T GetComponent<T>() => _gameObject.GetComponent<T>();

		internal virtual void Destroyed()
		{
			_destroyed = true;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> _children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			// Only the parent's position is added; Unity also applies the parent's rotation and
			// scale.
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}

		public Transform parent => _parent;

		public void SetParent(Transform value)
		{
			_parent?._children.Remove(this);
			_parent = value;
			_parent?._children.Add(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Coroutine
	{
		internal IEnumerator _routine;
		internal int _frame;
		internal float _wait;
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
		readonly List<Coroutine> _coroutines = new List<Coroutine>();
		bool _started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { _routine = routine, _frame = Time.frameCount };
			if (Next(coroutine))
			{
				_coroutines.Add(coroutine);
			}
			return coroutine;
		}

		static bool Next(Coroutine coroutine)
		{
			if (!coroutine._routine.MoveNext())
			{
				return false;
			}
			coroutine._wait = coroutine._routine.Current is WaitForSeconds wait ? wait._seconds : 0;
			return true;
		}

		/// <summary>
		/// One frame: Start before the first Update, then Update, then the coroutines that did not
		/// start in this frame.
		/// </summary>
		internal void Tick()
		{
			if (!_started)
			{
				_started = true;
				Send("Start");
			}
			Send("Update");
			foreach (var coroutine in _coroutines.ToArray())
			{
				if (!this || coroutine._frame == Time.frameCount || (coroutine._wait -= Time.deltaTime) > 0)
				{
					continue;
				}
				if (!Next(coroutine))
				{
					_coroutines.Remove(coroutine);
				}
			}
		}

		internal override void Destroyed()
		{
			base.Destroyed();
			_coroutines.Clear();
			Send("OnDestroy");
		}

		/// <summary>
		/// Calls the method of that name that the class or a base declares, public or not.
		/// </summary>
		internal void Send(string method, params object[] args)
		{
			var key = (GetType(), method);
			if (!Methods.TryGetValue(key, out var info))
			{
				for (var type = GetType(); info == null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					info = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
				}
				Methods[key] = info;
			}
			try
			{
				info?.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds) => _seconds = seconds;
	}
}
