// Stand-in for the ad services (Hive.LLSdk.AdvertisingManager, its cross-promo strategies,
// LLPromoFetchManager, Ads): no banner shows; a rewarded video is there only when the host or a
// test loads one, and it reports the result it was given; cross-promo stays suppressed while any
// strategy holds it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hive.LLSdk
{
	public class ManualCrossPromoSuppressionStrategy
	{
		public ManualCrossPromoSuppressionStrategy(bool suppress) => Suppress = suppress;

		public bool Suppress { get; private set; }

		public void Release() => Suppress = false;
	}

	public class AdvertisingManager
	{
		readonly List<ManualCrossPromoSuppressionStrategy> _strategies = new List<ManualCrossPromoSuppressionStrategy>();

		static AdvertisingManager _instance;

		public static AdvertisingManager Instance => _instance ?? (_instance = new AdvertisingManager());

		public bool IsBannerShowing => false;

		public bool CrossPromoSuppressed => _strategies.Exists(strategy => strategy.Suppress);

		public void SuppressCrossPromo(ManualCrossPromoSuppressionStrategy strategy) => _strategies.Add(strategy);
	}
}

public static class LLPromoFetchManager
{
	public static void OpenUrlForPlacement(string placement) => Debug.Log("Promo placement opened: " + placement);
}

public static class Ads
{
	static bool? _video;

	/// <summary>The host's or a test's: a rewarded video that reports the given result, or none.</summary>
	public static void LoadRewardedVideo(bool? watched) => _video = watched;

	public static bool IsRewardedVideoAvailable => _video.HasValue;

	public static bool TryShowRewardVideo(string placement, Action<bool> onShown)
	{
		if (_video == null)
		{
			return false;
		}
		var watched = _video.Value;
		_video = null;
		Debug.Log($"Rewarded video {placement} shown, watched: {watched}");
		onShown(watched);
		return true;
	}
}
