// Stand-in for the Unity engine's player loop, which the host drives: frames, the app's pause and
// resume, quit and the back key. Also Time and Input.
using System.Linq;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		/// <summary>
		/// Runs one frame: every enabled behaviour of an active object gets its Start (once) and
		/// Update, then its coroutines advance.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.frameCount++;
			foreach (var behaviour in Behaviours())
			{
				if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.Tick();
				}
			}
			Input._back = false;
		}

		/// <summary>Runs frames of the given length until the seconds have passed.</summary>
		public static void Run(float seconds, float deltaTime = 0.05f)
		{
			for (var time = 0f; time < seconds - 0.0001f; time += deltaTime)
			{
				Frame(deltaTime);
			}
		}

		public static void Pause(bool paused)
		{
			foreach (var behaviour in Behaviours())
			{
				behaviour.Send("OnApplicationPause", paused);
			}
		}

		/// <summary>The back key is down for one frame.</summary>
		public static void PressBack(float deltaTime = 0.05f)
		{
			Input._back = true;
			Frame(deltaTime);
		}

		/// <summary>Sends OnApplicationQuit, then destroys every object.</summary>
		public static void Quit()
		{
			foreach (var behaviour in Behaviours())
			{
				behaviour.Send("OnApplicationQuit");
			}
			foreach (var go in GameObject.All.ToArray())
			{
				Object.Destroy(go);
			}
		}

		static MonoBehaviour[] Behaviours() => GameObject.All.SelectMany(go => go._components).OfType<MonoBehaviour>().ToArray();
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		internal static bool _back;

		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && _back;
	}
}
