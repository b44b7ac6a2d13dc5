/*
 * Caches StoreKit product data so any code can look it up. Start renames this object, keeps it
 * across scene loads and requests the freemium product when the network is up. The reply fills the
 * dictionary through the handler subscribed in OnEnable, and the static GetProduct finds the
 * object by name to read it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductLoader : MonoBehaviour
{
    Dictionary<string,StoreKitProduct> Products = new Dictionary<string, StoreKitProduct>();
	
    void Start () {
        // GetProduct locates this object by this exact name, so changing it breaks every lookup.
        gameObject.name = typeof(ProductLoader).ToString();
        DontDestroyOnLoad (gameObject);
        if(NetworkUtils.isNetworkAvailable())
            StoreKitBinding.requestProductData (ConfigSwitcher.BuildConfig.FreemiumProductIdentifier);
    }

    public static StoreKitProduct GetProduct(string productIdentifier)
    {
        GameObject go = GameObject.Find(typeof(ProductLoader).ToString());
        if (go != null)
        {
            ProductLoader pl = go.GetComponent<ProductLoader>();
            // In the editor a fixed $8.99 product is returned, whatever identifier was asked for.
            if (Application.isEditor)
            {
                return new StoreKitProduct
                {
                    price = "8.99",
                    currencySymbol = "$",
                    productIdentifier = ConfigSwitcher.BuildConfig.FreemiumProductIdentifier
                };
            }

            // Null comes back until a product list has arrived, or when the identifier was not in
            // it.
            if (pl.Products.ContainsKey(productIdentifier))
            {
                return pl.Products[productIdentifier];
            }
            else
            {
                return null;
            }
        }
        else
        {
            Debug.LogError("ProductLoader was not instantiated.");
            return null;
        }
    }

    void OnEnable()
    {
        StoreKitManager.productListReceived += productListReceived;
        StoreKitManager.productListRequestFailed += productListRequestFailed;
    }


    void OnDisable()
    {
        // Remove all event handlers
        StoreKitManager.productListReceived -= productListReceived;
        StoreKitManager.productListRequestFailed -= productListRequestFailed;
    }

    void productListReceived( List<StoreKitProduct> productList )
    {
        foreach (StoreKitProduct p in productList)
        {
            // Assigning by key makes a repeated identifier replace the earlier entry rather than
            // throw.
            Products[p.productIdentifier] = p;
        }
    }

    void productListRequestFailed( string error )
    {
    }
}
