/*
 * Holds the one foundation component, which the first call to GetFoundationInstance makes on a new
 * game object kept across scene loads. The storage paths stay null unless a subclass gives them.
 */
using UnityEngine;

namespace Hive
{
	public abstract class FoundationBase : MonoBehaviour
	{
		private static FoundationBase _instance = null;

		/// <summary>
		/// Makes the one foundation object on first use and keeps it across scenes.
		/// </summary>
		protected static T GetFoundationInstance<T>() where T : FoundationBase
		{
			if (_instance == null)
			{
				var gameObject = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(gameObject);
				_instance = gameObject.AddComponent<T>();
			}
			// The cast throws if the first call asked for a different subclass of FoundationBase.
			return (T)_instance;
		}

		public virtual string InternalStoragePath => null;

		public virtual string ExternalStoragePath => null;

		public abstract LogLevel LogLevel { get; set; }
	}

	public enum LogLevel
	{
		Disabled,
		Error,
		Warning,
		Info,
		Debug,
		Verbose
	}

	public enum NativePermission
	{
		None,
		LocalNotifications,
		Camera,
		Gallery
	}

	public enum NativePermissionStatus
	{
		Granted,
		Denied,
		Unauthorized
	}
}
