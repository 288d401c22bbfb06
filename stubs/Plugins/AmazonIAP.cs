// Stand-in for the Amazon in-app purchasing plugin (AmazonIAP, its event manager
// AmazonIAPManager and the AmazonItem and AmazonReceipt it reports). There is no store here:
// billing answers unpaid. The first request brings the store up (reported as available, in test
// mode), an item data request finds one item for each sku asked for, and every purchase fails.
// Nothing here ever reports a purchase as successful.
using System;
using System.Collections.Generic;

public class AmazonItem
{
	public string sku;

	public AmazonItem(string sku)
	{
		this.sku = sku;
	}

	public override string ToString()
	{
		return "AmazonItem: " + sku;
	}
}

public class AmazonReceipt
{
	public string sku;

	public AmazonReceipt(string sku)
	{
		this.sku = sku;
	}

	public override string ToString()
	{
		return "AmazonReceipt: " + sku;
	}
}

public static class AmazonIAPManager
{
	// Some events are only raised by a real store or network, never by this stand-in.
#pragma warning disable 0067
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<string> onGetUserIdResponseEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
#pragma warning restore 0067

	internal static void RaiseSdkAvailable(bool isTestMode)
	{
		if (onSdkAvailableEvent != null)
			onSdkAvailableEvent(isTestMode);
	}

	internal static void RaiseItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> availableItems)
	{
		if (itemDataRequestFinishedEvent != null)
			itemDataRequestFinishedEvent(unavailableSkus, availableItems);
	}

	internal static void RaisePurchaseFailed(string reason)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(reason);
	}
}

public static class AmazonIAP
{
	private static bool sdkAvailable;

	// Asks the store about the skus: each one named is found as an item; an empty name is not.
	public static void initiateItemDataRequest(string[] skus)
	{
		BringUpSdk();

		List<string> unavailableSkus = new List<string>();
		List<AmazonItem> availableItems = new List<AmazonItem>();
		if (skus != null)
		{
			foreach (string sku in skus)
			{
				if (string.IsNullOrEmpty(sku))
					unavailableSkus.Add(sku);
				else
					availableItems.Add(new AmazonItem(sku));
			}
		}
		UnityEngine.Debug.Log("AmazonIAP: item data request: " + availableItems.Count + " available, " + unavailableSkus.Count + " unavailable");
		AmazonIAPManager.RaiseItemDataRequestFinished(unavailableSkus, availableItems);
	}

	// The store answers unpaid: the purchase fails with the reason.
	public static void initiatePurchaseRequest(string sku)
	{
		BringUpSdk();

		string reason = "purchase of " + sku + " failed: the store answers unpaid";
		UnityEngine.Debug.Log("AmazonIAP: " + reason);
		AmazonIAPManager.RaisePurchaseFailed(reason);
	}

	private static void BringUpSdk()
	{
		if (sdkAvailable)
			return;
		sdkAvailable = true;
		UnityEngine.Debug.Log("AmazonIAP: store available (test mode)");
		AmazonIAPManager.RaiseSdkAvailable(true);
	}
}
