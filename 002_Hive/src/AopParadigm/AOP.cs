/*
 * Gathers advices in one shared static list and passes each foundation lifecycle and seance event
 * to all of them. Each join point copies the list to an array before calling, so an advice that
 * adds or removes advices during the call does not break the loop, and such changes take effect
 * from the next event. Every IFoundationAdvice method has an empty default body, so an advice
 * implements only the events it needs.
 */
using System;
using System.Collections.Generic;
using Hive.AopParadigm;

namespace Hive.AopParadigm
{
	public static class AOP
	{
		/// <summary>
		/// The advices that see the foundation's lifecycle and seance events.
		/// </summary>
		public static readonly List<IFoundationAdvice> AdviceFoundation = new List<IFoundationAdvice>();
	}

	public interface IFoundationAdvice
	{
		void OnAppLaunch() { }
		void OnAppResume() { }
		void OnAppPause() { }
		void OnAppQuit() { }
		void OnSeanceStart() { }
		void OnSeancePause() { }
		void OnSeanceResume() { }
		void OnSeanceComplete() { }
	}
}

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
	internal static class OnAppLaunchJPA
	{
		/// <summary>
		/// Calls the advices in the order they were added; an exception from one stops the calls to
		/// the rest.
		/// </summary>
		internal static void OnAppLaunch(List<IFoundationAdvice> advices) => Array.ForEach(advices.ToArray(), a => a.OnAppLaunch());
	}

	internal static class OnAppResumeJPA
	{
		internal static void OnAppResume(List<IFoundationAdvice> advices) => Array.ForEach(advices.ToArray(), a => a.OnAppResume());
	}

	internal static class OnAppPauseJPA
	{
		internal static void OnAppPause(List<IFoundationAdvice> advices) => Array.ForEach(advices.ToArray(), a => a.OnAppPause());
	}

	internal static class OnAppQuitJPA
	{
		internal static void OnAppQuit(List<IFoundationAdvice> advices) => Array.ForEach(advices.ToArray(), a => a.OnAppQuit());
	}

	internal static class OnSeanceStartJPA
	{
		internal static void OnSeanceStart(List<IFoundationAdvice> advices) => Array.ForEach(advices.ToArray(), a => a.OnSeanceStart());
	}

	internal static class OnSeancePauseJPA
	{
		internal static void OnSeancePause(List<IFoundationAdvice> advices) => Array.ForEach(advices.ToArray(), a => a.OnSeancePause());
	}

	internal static class OnSeanceResumeJPA
	{
		internal static void OnSeanceResume(List<IFoundationAdvice> advices) => Array.ForEach(advices.ToArray(), a => a.OnSeanceResume());
	}

	internal static class OnSeanceCompleteJPA
	{
		internal static void OnSeanceComplete(List<IFoundationAdvice> advices) => Array.ForEach(advices.ToArray(), a => a.OnSeanceComplete());
	}
}
