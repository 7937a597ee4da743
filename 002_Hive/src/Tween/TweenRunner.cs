using System.Collections.Generic;
using Hive;
using UnityEngine;

namespace Tween
{
	public static class TweenExtensions
	{
		public static void RunTween(this Component target, BaseTween tween)
		{
			tween.Begin(target);
			TweenRunner.Instance.Tweens.Add(tween);
		}

		public static void StopTween(this Component target, BaseTween tween)
		{
			TweenRunner.Instance.Tweens.Remove(tween);
		}

		public static void StopAllTweens(this Component target)
		{
			TweenRunner.Instance.Tweens.RemoveAll(tween => tween.Target == target);
		}
	}

	/// <summary>
	/// Advances every running tween each frame by Time.deltaTime, active target or not, until it
	/// ends or its target is destroyed.
	/// </summary>
	internal class TweenRunner : Singleton<TweenRunner>
	{
		internal readonly List<BaseTween> Tweens = new List<BaseTween>();

		private void Update()
		{
			foreach (var tween in Tweens.ToArray())
			{
				if (!Tweens.Contains(tween))
				{
					continue;
				}
				if (tween.Target)
				{
					tween.Elapsed += Time.deltaTime;
					tween.Sample(tween.Duration > 0 ? Mathf.Clamp01(tween.Elapsed / tween.Duration) : 1);
				}
				if (!tween.Target || tween.Done)
				{
					Tweens.Remove(tween);
				}
			}
		}
	}
}
