/*
 * Bridges the foundation to a Java class through static JNI calls, plus a fallback implementation
 * with no native side. Awake creates the Java class handle. StartImpl then passes the provider
 * authorities and an optional encoded key to native, and finally starts it. Log level, storage
 * paths, settings and permission requests are each forwarded as one static call. Permission
 * results come back asynchronously through a Java proxy that parses a JSON object into one status.
 */
using System;
using Hive.Json;
using UnityEngine;

namespace Hive
{
	internal class HiveFoundation_Android : HiveFoundation
	{
		private AndroidJavaClass _foundationClass;

		public HiveFoundation_Android() : base()
		{

		}

		protected override void Awake()
		{
			base.Awake();
			// Every other member of this class uses this handle, so Awake must run before
			// StartImpl or any overridden property is read.
			_foundationClass = new AndroidJavaClass("org.hive.foundation.Foundation");
		}

		protected override void StartImpl()
		{
			var appProfile = AppProfile.GooglePlay;

			// Pass BaseAuthorities to native
			_foundationClass.CallStatic("setSharedFileProviderAuthorities", new object[] { appProfile.GetSharedFilesProviderAuthorities() });

			// Pass encoded application key to native
			var encodedAppPublicKey = appProfile.EncodedApplicationPublicKey;
			// An empty key skips both calls, so ApplicationPublicKey is left as the profile
			// already had it.
			if (!string.IsNullOrEmpty(encodedAppPublicKey))
			{
				_foundationClass.CallStatic("setEncodedApplicationPublicKey", encodedAppPublicKey);
				// Read back from native right after the encoded key is set, so these two calls
				// must stay in this order.
				appProfile.ApplicationPublicKey = _foundationClass.CallStatic<string>("getApplicationPublicKey");
			}

			// Start native foundation
			_foundationClass.CallStatic("start");
		}

		public override LogLevel LogLevel
		{
			get
			{
				// The level crosses as a plain int in both directions, so LogLevel values must
				// match the native numbering one to one.
				var logClass = new AndroidJavaClass("org.hive.foundation.Log");
				return (LogLevel) logClass.CallStatic<int>("getLevel");
			}
			set
			{
				var logClass = new AndroidJavaClass("org.hive.foundation.Log");
				logClass.CallStatic("setLevel", (int) value);
			}
		}

		public override string InternalStoragePath => _foundationClass.CallStatic<string>("getInternalStoragePath");

		public override string ExternalStoragePath => _foundationClass.CallStatic<string>("getExternalStoragePath");

		protected override void ShowApplicationSettingsImpl()
		{
			_foundationClass.CallStatic("openApplicationSettings");
		}

		protected override void RequestPermissionImpl(NativePermission permission, Action<NativePermissionStatus> callback)
		{
			string[] permissions = null;

			// None and LocalNotifications need no runtime permission here, and unmapped values
			// only log a warning; all three leave permissions null.
			switch (permission)
			{
				case NativePermission.None:
				case NativePermission.LocalNotifications:
					break;
				case NativePermission.Camera:
					permissions = new string[] { "android.permission.CAMERA" };
					break;
				case NativePermission.Gallery:
					permissions = new string[] { "android.permission.WRITE_EXTERNAL_STORAGE" };
					break;
				default:
					Debug.LogWarningFormat("Failed to associate permission '{0}' with native permissions.", permission);
					break;
			}

			// With no Android permission to ask for, success is reported at once without a native
			// call, e.g. LocalNotifications yields Granted immediately.
			if (permissions == null)
			{
				callback?.Invoke(NativePermissionStatus.Granted);
				return;
			}

			// The proxy carries the callback across to Java and receives the answer in onComplete.
			var handler = new RequestPermissionsHandler(callback);
			_foundationClass.CallStatic("requestPermissions", permissions, handler);
		}

		private class RequestPermissionsHandler : AndroidJavaProxy
		{
			private readonly Action<NativePermissionStatus> _callback;

			public RequestPermissionsHandler(Action<NativePermissionStatus> callback) : base("org.hive.foundation.UnityMessageHandler")
			{
				_callback = callback;
			}

			// ReSharper disable once UnusedMember.Local
			private void onComplete(string msg)
			{
				// With no callback the message is not even parsed.
				if (_callback == null)
				{
					return;
				}
				var json = JsonNode.ParseJsonString(msg)?.AsObject;
				if (json == null)
				{
					Debug.LogError("Failed to parse json");
					return;
				}
				// Starts as Granted. A 0 sets Unauthorized but scanning continues, and a 2 sets
				// Denied and stops. Any other value leaves the status unchanged. Example:
				// {a:1,b:0} gives Unauthorized, and {a:0,b:2} gives Denied; a later 1 never
				// restores Granted.
				var permissionStatus = NativePermissionStatus.Granted;
				foreach (var pair in json)
				{
					int result = pair.Value.AsInt32;
					if (result == 0)
					{
						permissionStatus = NativePermissionStatus.Unauthorized;
						continue;
					}
					if (result == 2)
					{
						permissionStatus = NativePermissionStatus.Denied;
						break;
					}
				}
				_callback.Invoke(permissionStatus);
			}
		}
	}

	/// <summary>
	/// Fallback with no native side: start does nothing, log level always reads Disabled and
	/// ignores writes, and inherited permission requests report Granted.
	/// </summary>
	internal class HiveFoundation_Dummy : HiveFoundation
	{
		public HiveFoundation_Dummy() : base()
		{
		}

		protected override void StartImpl()
		{

		}

		public override LogLevel LogLevel
		{
			get { return LogLevel.Disabled; }
			set { }
		}
	}
}
