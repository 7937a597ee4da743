/*
 * Sequences startup in three guarded stages and turns Unity lifecycle callbacks into launch,
 * resume, pause and quit events plus seance events. Each event also notifies a matching AOP join
 * point. Stage 1 starts the native side once, stage 2 marks the foundation started and requests
 * the advertising id, and stage 3 needs stage 2 and fires launch. All lifecycle callbacks are
 * ignored until stage 3 has run. The _paused flag makes each resume or pause fire only on a real
 * transition, and Update ticks a shared Scheduler every frame.
 */
using System;
using Hive.AopParadigm;
using Hive.Impl.AopParadigm.JoinPoints.Foundation;
using UnityEngine;

namespace Hive
{
	public abstract class HiveFoundation : FoundationBase
	{
		private bool _started = false;
		private bool _completelyReady = false;
		/// <summary>
		/// Starts true so the resume run by launch passes its guard and fires the first seance
		/// start.
		/// </summary>
		private bool _paused = true;
		private bool _nativeStarted = false;
		/// <summary>
		/// Set only by an ordinary pause, never by quit; while null, elapsed time counts as 0.
		/// </summary>
		private DateTime? _lastSeancePauseTime = null;

		private Scheduler _scheduler = new Scheduler();

		protected HiveFoundation()
		{
		}

		public static HiveFoundation Instance => GetFoundationInstance<HiveFoundation_Android>();

		protected abstract void StartImpl();

		protected virtual void ShowApplicationSettingsImpl()
		{
		}

		protected virtual void RequestPermissionImpl(NativePermission permission, Action<NativePermissionStatus> callback)
		{
			callback?.Invoke(NativePermissionStatus.Granted);
		}

		public bool Started => _started;

		public bool Paused => _paused;

		public static void AssertStarted()
		{
			if (!Instance.Started)
			{
				throw new InvalidOperationException("Operation failed due Foundation is not started yet");
			}
		}

		public static void AssertNativeStarted()
		{
			if (!Instance.NativeStarted)
			{
				throw new InvalidOperationException("Operation failed due Foundation native plugin is not started yet");
			}
		}

		public static IHiveHostBuilder CreateHost()
		{
			return new HiveHostBuilder();
		}

		/// <summary>
		/// Both storage paths throw InvalidOperationException until RunStage1 has succeeded.
		/// </summary>
		public override string InternalStoragePath
		{
			get
			{
				AssertNativeStarted();
				return base.InternalStoragePath;
			}
		}

		public override string ExternalStoragePath
		{
			get
			{
				AssertNativeStarted();
				return base.ExternalStoragePath;
			}
		}

		public void ShowApplicationSettings()
		{
			AssertNativeStarted();
			ShowApplicationSettingsImpl();
		}

		public void RequestPermission(NativePermission permission, Action<NativePermissionStatus> callback)
		{
			AssertNativeStarted();
			RequestPermissionImpl(permission, callback);
		}

		public string AdvertisingIdentifier
		{
			get;
			private set;
		}

		private void UpdateAdvertisingIdentifier(bool force = false)
		{
			// Fetches only when forced or still empty. The id arrives asynchronously, so it can
			// still be null right after RunStage2, and an empty reply keeps the previous value.
			if (force || string.IsNullOrEmpty(AdvertisingIdentifier))
			{
				Application.RequestAdvertisingIdentifierAsync((advertisingId, trackingEnabled, errorMsg) => {
					if (!string.IsNullOrEmpty(advertisingId))
					{
						AdvertisingIdentifier = advertisingId;
					}
				});
			}
		}

		public Scheduler Scheduler => _scheduler;

		public event Action Launch;

		private void OnLaunch()
		{
			Launch?.Invoke();
			OnAppLaunchJPA.OnAppLaunch(AOP.AdviceFoundation);
		}

		public event Action EarlyResume;

		private void OnEarlyResume()
		{
			EarlyResume?.Invoke();
		}

		public event Action Resume;

		private void OnResume()
		{
			Resume?.Invoke();
			OnAppResumeJPA.OnAppResume(AOP.AdviceFoundation);
		}

		public event Action Pause;

		private void OnPause()
		{
			Pause?.Invoke();
			OnAppPauseJPA.OnAppPause(AOP.AdviceFoundation);
		}

		public event Action LatePause;

		private void OnLatePause()
		{
			LatePause?.Invoke();
		}

		public event Action Quit;

		protected virtual void OnQuit()
		{
			Quit?.Invoke();
			OnAppQuitJPA.OnAppQuit(AOP.AdviceFoundation);
		}

		public event Action SeanceStart;

		protected virtual void OnSeanceStart()
		{
			if (SeanceStart != null)
			{
				SeanceStart();
			}
			OnSeanceStartJPA.OnSeanceStart(AOP.AdviceFoundation);
		}

		public event Action SeancePause;

		protected virtual void OnSeancePause()
		{
			if (SeancePause != null)
			{
				SeancePause();
			}
			OnSeancePauseJPA.OnSeancePause(AOP.AdviceFoundation);
		}

		public event Action SeanceResume;

		protected virtual void OnSeanceResume()
		{
			if (SeanceResume != null)
			{
				SeanceResume();
			}
			OnSeanceResumeJPA.OnSeanceResume(AOP.AdviceFoundation);
		}

		public event Action SeanceComplete;

		protected virtual void OnSeanceComplete()
		{
			if (SeanceComplete != null)
			{
				SeanceComplete();
			}
			OnSeanceCompleteJPA.OnSeanceComplete(AOP.AdviceFoundation);
		}

		public bool NativeStarted => _nativeStarted;

		internal void RunStage1()
		{
			// If StartImpl throws, the exception is logged and _nativeStarted stays false, so a
			// later call tries again.
			if (_nativeStarted)
			{
				return;
			}
			try
			{
				StartImpl();
				_nativeStarted = true;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
			}
		}

		internal void RunStage2()
		{
			if (_started)
			{
				return;
			}
			// Does not check _nativeStarted, so Started can be true while native calls still
			// throw.
			UpdateAdvertisingIdentifier();
			_started = true;
		}

		internal void RunStage3()
		{
			// Does nothing before stage 2 and runs only once, because _completelyReady is set
			// before launch processing.
			if (!_started || _completelyReady)
			{
				return;
			}
			_completelyReady = true;
			ProcessOnLaunch();
		}

		protected virtual void Awake()
		{
		}

		protected virtual void OnDestroy()
		{
			if (!_completelyReady)
			{
				return;
			}
			ProcessOnQuit();
		}

		protected virtual void OnApplicationPause(bool paused)
		{
			if (!_completelyReady)
			{
				return;
			}
			if (paused)
			{
				ProcessOnPause();
			}
			else
			{
				ProcessOnResume();
			}
		}

		protected virtual void OnApplicationQuit()
		{
			if (!_completelyReady)
			{
				return;
			}
			ProcessOnQuit();
		}

		protected virtual void Update()
		{
			// Runs queued tasks once per frame on Unity's main thread.
			_scheduler.ProcessScheduledTasks();
		}

		private void ProcessOnLaunch()
		{
			OnLaunch();
			// The launch flag forces a seance start no matter how long ago the last pause was.
			ProcessOnResume(true);
		}

		private void ProcessOnResume(bool launch = false)
		{
			if (!_paused)
			{
				return;
			}
			_paused = false;

			OnEarlyResume();
			OnResume();

			// Example: paused at 12:00 and resumed at 12:07 gives 7 > 5, so the seance starts
			// anew. Resumed at 12:03, or exactly at 12:05, the seance resumes instead.
			double elapsedMinutes = _lastSeancePauseTime == null ? 0 : (DateTime.UtcNow - _lastSeancePauseTime.Value).TotalMinutes;
			if (launch || elapsedMinutes > 5)
			{
				OnSeanceStart();
			}
			else
			{
				OnSeanceResume();
			}
		}

		private void ProcessOnPause(bool quit = false)
		{
			if (_paused)
			{
				return;
			}
			_paused = true;

			// On quit, SeanceComplete replaces SeancePause and no pause time is stored. Seance
			// events fire before Pause here, mirroring resume, where they come after Resume.
			if (quit)
			{
				OnSeanceComplete();
			}
			else
			{
				OnSeancePause();
				_lastSeancePauseTime = DateTime.UtcNow;
			}
			OnPause();
			OnLatePause();
		}

		private void ProcessOnQuit()
		{
			// The pause half is skipped when already paused, but OnQuit still runs on every call.
			ProcessOnPause(true);
			OnQuit();
		}
	}
}
