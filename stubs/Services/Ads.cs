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

		public static AdvertisingManager Instance { get; } = new AdvertisingManager();

		public bool IsBannerShowing => false;

		public bool CrossPromoSuppressed => _strategies.Exists(strategy => strategy.Suppress);

		public void SuppressCrossPromo(ManualCrossPromoSuppressionStrategy strategy) => _strategies.Add(strategy);
	}
}

public static class LLPromoFetchManager
{
	public static void OpenUrlForPlacement(string placement) => Debug.Log("Promo placement opened: " + placement);
}
