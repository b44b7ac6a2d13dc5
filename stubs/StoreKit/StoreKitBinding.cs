// Stand-in for Prime31's StoreKit plugin (Apple in-app purchase), which cannot be had: a billing
// stand-in with no purchase paid and no product listed unless a test's own call sets products.
using System;
using System.Collections.Generic;

public static class StoreKitBinding
{
	/// <summary>
	/// The products the store lists; empty unless a test adds some.
	/// </summary>
	public static List<StoreKitProduct> products = new List<StoreKitProduct>();

	/// <summary>
	/// Answers at once through StoreKitManager: the listed products asked for, or a failure when
	/// none is listed.
	/// </summary>
	public static void requestProductData(params string[] productIdentifiers)
	{
		List<StoreKitProduct> found = products.FindAll(p => Array.IndexOf(productIdentifiers, p.productIdentifier) >= 0);
		if (found.Count > 0)
		{
			StoreKitManager.OnProductListReceived(found);
		}
		else
		{
			StoreKitManager.OnProductListRequestFailed("No product listed");
		}
	}
}
