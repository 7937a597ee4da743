// Stand-in for the billing service (InAppProductLib): it answers as the store does for a new
// unpaid user. A trial is available, a restore finds nothing, a purchase does not complete; only a
// test's own call may change these answers.
using System;
using UnityEngine;

namespace InAppProductLib
{
	public enum PurchasesRestoreStatus
	{
		Completed,
		NothingToRestore,
		Failed
	}

	public class SubscriptionMan
	{
		public static SubscriptionMan Instance { get; } = new SubscriptionMan();

		public static bool TrialSubscriptionAvailable { get; set; } = true;

		public PurchasesRestoreStatus RestoreAnswer { get; set; } = PurchasesRestoreStatus.NothingToRestore;

		public bool PurchasesComplete { get; set; }

		public void Restore(Action<PurchasesRestoreStatus> callback) => callback(RestoreAnswer);

		public void Purchase(string productId, Action<bool> callback)
		{
			Debug.Log($"Billing: purchase of {productId} {(PurchasesComplete ? "completed" : "not completed")}");
			callback(PurchasesComplete);
		}
	}
}
