using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Hive;
using Hive.AopParadigm;
using Hive.IO.StorageFiles;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh device and scene, and records the log and the foundation's events.
/// </summary>
static class Host
{
	/// <summary>
	/// Holds everything Debug wrote since the last Reset, because Debug writes to the console and
	/// Reset redirects it here.
	/// </summary>
	public static StringWriter Log;

	/// <summary>What a fresh run of the app has not loaded yet.</summary>
	public static readonly Type[] Statics = { typeof(StorageFileSingleton<HiveHostData>), typeof(HiveHostDataSegmentSingleton<Volume>), typeof(Sharing), typeof(StorageFileSingleton<PixelArt.GameData>), typeof(PixelArt.ListColoring), typeof(Hive.LLSdk.AdvertisingManager) };

	public static void Reset()
	{
		PlayerLoop.Quit();
		AOP.AdviceFoundation.Clear();
		// A new Guid gives each test an empty folder, so files saved by an earlier test are never
		// found.
		var device = Path.Combine(Path.GetTempPath(), "hive-tests", Guid.NewGuid().ToString());
		org.hive.foundation.Foundation.InternalStorage = Path.Combine(device, "internal");
		org.hive.foundation.Foundation.ExternalStorage = Path.Combine(device, "external");
		org.hive.foundation.Foundation.Permissions.Clear();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		InAppProductLib.SubscriptionMan.TrialSubscriptionAvailable = true;
		InAppProductLib.SubscriptionMan.Instance.RestoreAnswer = InAppProductLib.PurchasesRestoreStatus.NothingToRestore;
		InAppProductLib.SubscriptionMan.Instance.PurchasesComplete = false;
		Ads.LoadRewardedVideo(null);
		// Forget needs a static non-public field named _instance on each type; without one,
		// GetField returns null and SetValue throws.
		foreach (var type in Statics)
		{
			Forget(type);
		}
		Log = new StringWriter();
		Console.SetOut(Log);
	}

	public static HiveFoundation Start()
	{
		Reset();
		HiveFoundation.CreateHost().Start();
		return HiveFoundation.Instance;
	}

	/// <summary>The first scene of the game, as the example builds it.</summary>
	public static void StartGame()
	{
		Reset();
		// Load builds the placeholder Game with its serialized fields filled, and the frame then
		// runs its Start and first Update.
		Object.Instantiate(Resources.Load<Game>("Game"));
		PlayerLoop.Frame(0.05f);
	}

	/// <summary>A serialized field that only the prefab sets.</summary>
	public static T Field<T>(object owner, string name)
	{
		// The loop has no end test, so a name that no class declares ends in a
		// NullReferenceException once the walk passes object. The walk up the base types is needed
		// because GetField does not return a base class's private fields.
		for (var type = owner.GetType(); ; type = type.BaseType)
		{
			var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (field != null)
			{
				return (T)field.GetValue(owner);
			}
		}
	}

	/// <summary>Forgets a static instance, as a fresh run of the app would.</summary>
	public static void Forget(Type type) => type.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
}

class Recorder : IFoundationAdvice
{
	public readonly List<string> Events = new List<string>();

	public Recorder(HiveFoundation foundation)
	{
		foundation.Launch += () => Events.Add("Launch");
		foundation.EarlyResume += () => Events.Add("EarlyResume");
		foundation.Resume += () => Events.Add("Resume");
		foundation.Pause += () => Events.Add("Pause");
		foundation.LatePause += () => Events.Add("LatePause");
		foundation.Quit += () => Events.Add("Quit");
		foundation.SeanceStart += () => Events.Add("SeanceStart");
		foundation.SeancePause += () => Events.Add("SeancePause");
		foundation.SeanceResume += () => Events.Add("SeanceResume");
		foundation.SeanceComplete += () => Events.Add("SeanceComplete");
		// Registering as advice adds the lower-case "+" entries next to the event names.
		AOP.AdviceFoundation.Add(this);
	}

	/// <summary>
	/// Each call returns only what arrived since the previous call.
	/// </summary>
	public string Take()
	{
		var events = string.Join(" ", Events);
		Events.Clear();
		return events;
	}

	void IFoundationAdvice.OnAppLaunch() => Events.Add("+launch");
	void IFoundationAdvice.OnAppResume() => Events.Add("+resume");
	void IFoundationAdvice.OnAppPause() => Events.Add("+pause");
	void IFoundationAdvice.OnAppQuit() => Events.Add("+quit");
	void IFoundationAdvice.OnSeanceStart() => Events.Add("+start");
	void IFoundationAdvice.OnSeancePause() => Events.Add("+seancepause");
	void IFoundationAdvice.OnSeanceResume() => Events.Add("+seanceresume");
	void IFoundationAdvice.OnSeanceComplete() => Events.Add("+complete");
}

static class Restart
{
	/// <summary>Quits the app and starts it again on the same device, forgetting what it had loaded.</summary>
	public static void App()
	{
		PlayerLoop.Quit();
		foreach (var type in Host.Statics)
		{
			Host.Forget(type);
		}
		HiveFoundation.CreateHost().Start();
	}
}
