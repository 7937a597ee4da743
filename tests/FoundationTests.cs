/*
 * Tests of HiveFoundation's lifecycle, seances, start stages and native services. Pause, resume
 * and quit are raised through the PlayerLoop stub, and the events that reach the foundation are
 * collected by a Recorder as one space-separated string, whose order the tests check. Private
 * state is set by reflection to imitate a long pause, and the device's permission answers are
 * changed through the Foundation stub's Permissions map.
 */
using System;
using System.IO;
using System.Reflection;
using Hive;
using UnityEngine;
using Xunit;

public class FoundationTests
{
	[Fact]
	public void LifecycleAndSeanceEventsReachHandlersAndAdvices()
	{
		Host.Reset();
		var recorder = new Recorder(HiveFoundation.Instance);
		HiveFoundation.CreateHost().Start();
		// Launch comes first and the seance starts last, after the resume events.
		Assert.Equal("Launch +launch EarlyResume Resume +resume SeanceStart +start", recorder.Take());

		PlayerLoop.Pause(true);
		// Pausing ends with the seance first, then the app pause; resuming brings the app back
		// before the seance.
		Assert.Equal("SeancePause +seancepause Pause +pause LatePause", recorder.Take());
		PlayerLoop.Pause(false);
		Assert.Equal("EarlyResume Resume +resume SeanceResume +seanceresume", recorder.Take());

		PlayerLoop.Quit();
		Assert.StartsWith("SeanceComplete +complete Pause +pause LatePause Quit +quit", recorder.Take());
	}

	[Fact]
	public void ResumeAfterMoreThanFiveMinutesStartsNewSeance()
	{
		var foundation = Host.Start();
		var recorder = new Recorder(foundation);
		// Writing the private pause time after pausing makes the pause look longer than it was. A
		// 4-minute pause resumes the same seance, while a 6-minute one starts a new seance.
		// Renaming the field breaks this test.
		var pauseTime = typeof(HiveFoundation).GetField("_lastSeancePauseTime", BindingFlags.Instance | BindingFlags.NonPublic);

		PlayerLoop.Pause(true);
		pauseTime.SetValue(foundation, DateTime.UtcNow.AddMinutes(-4));
		PlayerLoop.Pause(false);
		Assert.EndsWith("SeanceResume +seanceresume", recorder.Take());

		PlayerLoop.Pause(true);
		pauseTime.SetValue(foundation, DateTime.UtcNow.AddMinutes(-6));
		PlayerLoop.Pause(false);
		Assert.EndsWith("SeanceStart +start", recorder.Take());
	}

	[Fact]
	public void StagesRunInOrderOnceAndIgnoreLifecycleBeforeLaunch()
	{
		Host.Reset();
		var foundation = HiveFoundation.Instance;
		var recorder = new Recorder(foundation);
		// Stage 3 before launch starts nothing: pause events are ignored, and the native calls
		// throw InvalidOperationException.
		foundation.RunStage3();
		PlayerLoop.Pause(true);
		Assert.Equal("", recorder.Take());
		Assert.False(foundation.Started);
		Assert.Throws<InvalidOperationException>(() => foundation.ShowApplicationSettings());
		Assert.Throws<InvalidOperationException>(() => foundation.RequestPermission(NativePermission.Camera, null));

		HiveFoundation.CreateHost().Start();
		HiveFoundation.CreateHost().Start();
		Assert.True(foundation.Started && foundation.NativeStarted);
		// Starting twice launches only once.
		Assert.Single(recorder.Events, "Launch");
		Assert.False(string.IsNullOrEmpty(foundation.AdvertisingIdentifier));
	}

	[Fact]
	public void NativeServicesAnswerFromTheDevice()
	{
		var foundation = Host.Start();
		Assert.True(Directory.Exists(foundation.InternalStoragePath));
		Assert.Equal(Path.GetFullPath(org.hive.foundation.Foundation.ExternalStorage), foundation.ExternalStoragePath);
		foundation.LogLevel = LogLevel.Verbose;
		Assert.Equal(LogLevel.Verbose, foundation.LogLevel);
		foundation.ShowApplicationSettings();
		Assert.Contains("Application settings opened", Host.Log.ToString());

		NativePermissionStatus status = NativePermissionStatus.Denied;
		foundation.RequestPermission(NativePermission.Camera, s => status = s);
		Assert.Equal(NativePermissionStatus.Granted, status);
		// Camera answers: 0 gives Unauthorized and 2 gives Denied. Notifications stay Granted
		// whatever the camera answer is.
		foreach (var (answer, expected) in new[] { (0, NativePermissionStatus.Unauthorized), (2, NativePermissionStatus.Denied) })
		{
			org.hive.foundation.Foundation.Permissions["android.permission.CAMERA"] = answer;
			foundation.RequestPermission(NativePermission.Camera, s => status = s);
			Assert.Equal(expected, status);
			foundation.RequestPermission(NativePermission.LocalNotifications, s => status = s);
			Assert.Equal(NativePermissionStatus.Granted, status);
		}
	}
}
