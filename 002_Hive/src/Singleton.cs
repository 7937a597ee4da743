using UnityEngine;

namespace Hive
{
	/// <summary>
	/// The live instance, else one made from the prefab named after T.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance = null;

		public static T Instance => _instance ? _instance : (_instance = FindObjectOfType<T>() ?? Instantiate(Resources.Load<T>(typeof(T).Name)));
	}

	/// <summary>
	/// The base of a screen in a scene.
	/// </summary>
	public abstract class SceneScreen : MonoBehaviour
	{
		protected virtual void Start()
		{
		}
	}
}
