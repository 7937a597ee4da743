// Stand-in for the Android Java side of the Hive foundation (org.hive.foundation): the device's
// storage folders, its permission table, the log level and the settings screen.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace org.hive.foundation
{
	public static class Foundation
	{
		/// <summary>Folders on this machine; the host may point them elsewhere.</summary>
		public static string InternalStorage = Path.Combine(AppContext.BaseDirectory, "device", "internal");
		public static string ExternalStorage = Path.Combine(AppContext.BaseDirectory, "device", "external");

		/// <summary>The device's answers to permission requests: 0 unauthorized, 1 granted, 2 denied.
		/// A permission not in the table is granted.</summary>
		public static readonly Dictionary<string, int> Permissions = new Dictionary<string, int>();

		static string[] _authorities;

		public static void setSharedFileProviderAuthorities(string[] authorities) => _authorities = authorities;

		public static void start() => Debug.Log("Native foundation started, file providers: " + string.Join(", ", _authorities ?? new string[0]));

		public static string getInternalStoragePath() => Directory.CreateDirectory(InternalStorage).FullName;

		public static string getExternalStoragePath() => Directory.CreateDirectory(ExternalStorage).FullName;

		public static void openApplicationSettings() => Debug.Log("Application settings opened");

		internal static int Status(string permission) => Permissions.TryGetValue(permission, out var status) ? status : 1;

		public static void requestPermissions(string[] permissions, AndroidJavaProxy handler)
		{
			var answer = new JObject();
			foreach (var permission in permissions)
			{
				answer[permission] = Status(permission);
			}
			handler.Invoke("onComplete", new object[] { answer.ToString() });
		}
	}

	public static class Log
	{
		static int _level = 3;

		public static int getLevel() => _level;

		public static void setLevel(int level) => _level = level;
	}
}
