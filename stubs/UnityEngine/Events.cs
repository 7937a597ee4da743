// Stand-in for the Unity engine's UnityEvent and Camera.
using System;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		event UnityAction _calls;

		public void AddListener(UnityAction call) => _calls += call;

		public void Invoke() => _calls?.Invoke();
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		event UnityAction<T0> _calls;

		public void AddListener(UnityAction<T0> call) => _calls += call;

		public void Invoke(T0 arg0) => _calls?.Invoke(arg0);
	}
}

namespace UnityEngine
{
	/// <summary>An orthographic camera of one world unit a pixel, its position at the screen's corner.</summary>
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
	}
}
