using System;
using InAppProductLib;
using UnityEngine;

namespace Hive.Market.UI
{
	/// <summary>
	/// A product on offer; its buy button asks billing for it.
	/// </summary>
	public class ProductItem : MonoBehaviour
	{
		public string ProductId;

		public event Action OnStartGet;

		public event Action OnSucceeded;

		public void OnBuyPressed()
		{
			OnStartGet?.Invoke();
			SubscriptionMan.Instance.Purchase(ProductId, succeeded =>
			{
				if (succeeded)
					OnSucceeded?.Invoke();
			});
		}
	}
}
