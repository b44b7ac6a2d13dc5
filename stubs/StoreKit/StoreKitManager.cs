// Stand-in for Prime31's StoreKit plugin (Apple in-app purchase), which cannot be had: the events
// that report the answers of StoreKitBinding.
using System;
using System.Collections.Generic;

public static class StoreKitManager
{
	public static event Action<List<StoreKitProduct>> productListReceived;
	public static event Action<string> productListRequestFailed;

	internal static void OnProductListReceived(List<StoreKitProduct> productList)
	{
		if (productListReceived != null) productListReceived(productList);
	}

	internal static void OnProductListRequestFailed(string error)
	{
		if (productListRequestFailed != null) productListRequestFailed(error);
	}
}
