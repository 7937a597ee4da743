// Stand-in for the analytics services (Analytics, Hive.LLSdk.AnalyticsHelper): each call writes
// one log line naming the event and its value.
using UnityEngine;

public static class Analytics
{
	public enum SubscriberType
	{
		Standart
	}

	public enum SubscriptionSelect
	{
		Monthly,
		Weekly,
		Year,
		Closed
	}

	public enum BoosterType
	{
		Bomb
	}

	public static void BoosterUsed(BoosterType type) => Debug.Log("Analytics: BoosterUsed " + type);

	public static void VipScreenIsUsed(SubscriptionSelect select) => Debug.Log("Analytics: VipScreenIsUsed " + select);

	public static void PurchaseHasCome(SubscriberType type) => Debug.Log("Analytics: PurchaseHasCome " + type);
}

namespace Hive.LLSdk
{
	public static class AnalyticsHelper
	{
		public static class StartupSubscriptionDialog
		{
			public static void OnShow() => Log("Show");
			public static void OnSkip() => Log("Skip");
			public static void OnPurchasing() => Log("Purchasing");
			public static void OnPurchased() => Log("Purchased");
			public static void OnRestoringPurchases() => Log("RestoringPurchases");
			public static void OnRestoringComplete() => Log("RestoringComplete");

			static void Log(string name) => Debug.Log("Analytics: StartupSubscriptionDialog " + name);
		}
	}
}
