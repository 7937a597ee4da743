using UnityEngine;

namespace Hive.Android
{
	public delegate void AndroidCallbackDelegate(object[] args);

	/// <summary>
	/// A proxy of a Java callback interface that hands the completion's arguments to its delegate.
	/// </summary>
	public abstract class AndroidCallbackProxyBase : AndroidJavaProxy
	{
		private readonly AndroidCallbackDelegate _callback;

		protected AndroidCallbackProxyBase(string javaInterface, AndroidCallbackDelegate callback) : base(javaInterface)
		{
			_callback = callback;
		}

		protected void Invoke(params object[] args)
		{
			_callback?.Invoke(args);
		}
	}
}
