// Stand-in for the Google Play in-app billing plugin (IABAndroid and its event manager
// IABAndroidManager). There is no store here: billing answers unpaid. init reports billing
// supported, a restore restores nothing, and every purchase fails. Nothing here ever reports a
// purchase as successful.
using System;
using System.Collections;

public static class IABAndroidManager
{
	// Some events are only raised by a real store or network, never by this stand-in.
#pragma warning disable 0067
	public static event Action<bool> billingSupportedEvent;
	public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
	public static event Action<string, string> purchaseSucceededEvent;
	public static event Action<string, string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;
#pragma warning restore 0067

	internal static void RaiseBillingSupported(bool isSupported)
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent(isSupported);
	}

	internal static void RaisePurchaseFailed(string productId, string developerPayload)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(productId, developerPayload);
	}

	internal static void RaiseTransactionsRestored()
	{
		if (transactionsRestoredEvent != null)
			transactionsRestoredEvent();
	}
}

public static class IABAndroid
{
	private static string publicKey;

	// Binds to the store with the game's public key; the store always supports billing.
	public static void init(string key)
	{
		publicKey = key;
		UnityEngine.Debug.Log("IABAndroid: billing initialised, billing is supported");
		IABAndroidManager.RaiseBillingSupported(true);
	}

	// Nothing was ever bought from this store, so there is nothing to restore.
	public static void restoreTransactions()
	{
		UnityEngine.Debug.Log("IABAndroid: restoring transactions, 0 restored");
		IABAndroidManager.RaiseTransactionsRestored();
	}

	// The store answers unpaid: the purchase fails with an empty developer payload.
	public static void purchaseProduct(string productId)
	{
		UnityEngine.Debug.Log("IABAndroid: purchase of " + productId + " failed: the store answers unpaid");
		IABAndroidManager.RaisePurchaseFailed(productId, "");
	}
}
