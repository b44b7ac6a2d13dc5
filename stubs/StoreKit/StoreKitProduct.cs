// Stand-in for Prime31's StoreKit plugin (Apple in-app purchase), which cannot be had: a product
// record of the store's product list.
public class StoreKitProduct
{
	public string productIdentifier;
	public string price;
	public string currencySymbol;
}
