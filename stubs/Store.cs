// Stand-in for Unity IAP's purchase button and the app store behind it. The store answers unpaid, so
// onPurchaseFailed runs; only a test's own call (paid is visible to the tests alone) makes it answer paid.
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
	public class IAPButton : MonoBehaviour
	{
		public string productId;
		public UnityEvent onPurchaseComplete = new UnityEvent(), onPurchaseFailed = new UnityEvent();
		internal static bool paid;

		public void Purchase()
		{
			Console.WriteLine("Store: " + productId + (paid ? " paid" : " not paid"));
			(paid ? onPurchaseComplete : onPurchaseFailed).Invoke();
		}
	}
}
