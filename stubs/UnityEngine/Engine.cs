// Stand-in for the Unity engine's services: Debug (to the console), Application, the prefab
// placeholders of Resources, blank assets (Material, AudioClip) and an AudioSource that logs, and the bridge to the Android Java side.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));

		public static void LogError(object message) => Console.WriteLine("Error: " + message);

		public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

		static readonly string AdvertisingId = Guid.NewGuid().ToString();

		/// <summary>A setting of the stand-in device.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
		{
			callback(AdvertisingId, true, null);
			return true;
		}

		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Material : Object
	{
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Plays nothing: the sound is written to the log.</summary>
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name);
	}

	public static class Resources
	{
		static readonly List<MonoBehaviour> Pending = new List<MonoBehaviour>();
		static int _building;

		internal static IEnumerable<Type> Types() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
		{
			try
			{
				return a.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		});

		static string Read(string path)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			return File.Exists(file + ".json") ? File.ReadAllText(file + ".json") : File.Exists(file + ".txt") ? File.ReadAllText(file + ".txt") : null;
		}

		/// <summary>
		/// A prefab is a placeholder GameObject named after the path, carrying the type of that
		/// name where it is a T; text assets read Resources/path.json or .txt; other assets are
		/// blank and named after the path.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			var name = Path.GetFileName(path);
			if (typeof(T) == typeof(TextAsset))
			{
				var text = Read(path);
				return text == null ? null : (T)(Object)new TextAsset { name = name, text = text };
			}
			if (!typeof(Component).IsAssignableFrom(typeof(T)) && typeof(T) != typeof(GameObject))
			{
				var asset = (T)Activator.CreateInstance(typeof(T), true);
				asset.name = name;
				return asset;
			}
			var bound = typeof(T) == typeof(GameObject) ? typeof(Component) : typeof(T);
			var type = Types().FirstOrDefault(t => t.Name == name && bound.IsAssignableFrom(t) && !t.IsAbstract) ?? typeof(T);
			GameObject.BuildingPrefab = true;
			try
			{
				var go = Build(path, type, null, false);
				return typeof(T) == typeof(GameObject) ? (T)(Object)go : (T)(Object)go.GetComponent(type);
			}
			finally
			{
				GameObject.BuildingPrefab = false;
			}
		}

		/// <summary>
		/// Builds the object with its serialized fields filled; a live one is awoken once all of
		/// them are in place.
		/// </summary>
		internal static GameObject Build(string path, Type type, Transform parent, bool live)
		{
			_building++;
			var go = new GameObject(path == null ? type.Name : Path.GetFileName(path)) { _path = path, _mainType = type };
			go.transform.SetParent(parent);
			if (type != typeof(GameObject))
			{
				Fill(go.AddComponent(type), path == null ? null : JToken.Parse(Read(path) ?? "{}"), 0);
			}
			if (--_building == 0)
			{
				var pending = Pending.ToArray();
				Pending.Clear();
				foreach (var behaviour in live ? pending : new MonoBehaviour[0])
				{
					behaviour.Send("Awake");
				}
			}
			return go;
		}

		internal static void Awaken(MonoBehaviour behaviour)
		{
			if (_building > 0)
			{
				Pending.Add(behaviour);
			}
			else
			{
				behaviour.Send("Awake");
			}
		}

		/// <summary>
		/// A serialized reference gets a blank child of its type (an abstract type takes its
		/// concrete subclass); other fields take the prefab's values, and a serializable class is
		/// made when null.
		/// </summary>
		static void Fill(Component component, JToken values, int depth)
		{
			for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
					{
						continue;
					}
					var fieldType = field.FieldType;
					var value = values?[field.Name];
					if (fieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(fieldType))
					{
						if (depth > 6)
						{
							continue;
						}
						var child = new GameObject(field.Name);
						child.transform.SetParent(component.transform);
						if (fieldType == typeof(GameObject) || fieldType == typeof(Transform))
						{
							field.SetValue(component, fieldType == typeof(GameObject) ? child : child.transform);
							continue;
						}
						var concrete = fieldType.IsAbstract ? Types().First(t => fieldType.IsAssignableFrom(t) && !t.IsAbstract) : fieldType;
						var part = child.AddComponent(concrete);
						Fill(part, value, depth + 1);
						field.SetValue(component, part);
					}
					else if (value != null)
					{
						field.SetValue(component, value.ToObject(fieldType));
					}
					else if (fieldType.IsClass && fieldType.Attributes.HasFlag(TypeAttributes.Serializable) && field.GetValue(component) == null && fieldType.GetConstructor(Type.EmptyTypes) != null)
					{
						field.SetValue(component, Activator.CreateInstance(fieldType));
					}
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public class AndroidJavaClass
	{
		readonly Type _type;

		/// <summary>Reaches the stand-in type whose full name is the Java class name.</summary>
		public AndroidJavaClass(string className)
		{
			_type = Resources.Types().FirstOrDefault(t => t.FullName == className) ?? throw new TypeLoadException("Java class not found: " + className);
		}

		public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

		public T CallStatic<T>(string methodName, params object[] args) => (T)Call(methodName, args);

		object Call(string methodName, object[] args)
		{
			try
			{
				return _type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface) => this.javaInterface = javaInterface;

		/// <summary>As Java does: calls the proxy's own method of that name.</summary>
		public virtual object Invoke(string methodName, object[] args)
		{
			for (var type = GetType(); type != null; type = type.BaseType)
			{
				var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
				if (method != null)
				{
					return method.Invoke(this, args);
				}
			}
			throw new MissingMethodException(GetType().Name, methodName);
		}
	}
}
