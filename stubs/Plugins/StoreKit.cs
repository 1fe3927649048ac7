// Stand-in for the StoreKit in-app purchase plug-in (a billing service). It answers unpaid: the
// product list names the requested ids, a purchase fails as not paid, a restore finishes with
// nothing restored. Answers come on a later frame. Nothing here raises purchaseSuccessful.
using System;
using System.Collections.Generic;

public class StoreKitProduct
{
	public string productIdentifier;

	public StoreKitProduct(string productIdentifier)
	{
		this.productIdentifier = productIdentifier;
	}
}

public static class StoreKitManager
{
	public static event Action<string, string, int> purchaseSuccessful;
	public static event Action<string> purchaseCancelled;
	public static event Action<string> purchaseFailed;
	public static event Action<List<StoreKitProduct>> productListReceived;
	public static event Action<string> productListRequestFailed;
	public static event Action<string> restoreTransactionsFailed;
	public static event Action restoreTransactionsFinished;

	internal static void AnswerProductList(string[] productIdentifiers)
	{
		var products = new List<StoreKitProduct>();
		foreach (string id in productIdentifiers)
			products.Add(new StoreKitProduct(id));
		if (productListReceived != null)
			productListReceived(products);
	}

	internal static void AnswerPurchase(string productIdentifier)
	{
		if (purchaseFailed != null)
			purchaseFailed("Payment for " + productIdentifier + " was not made");
	}

	internal static void AnswerRestore()
	{
		if (restoreTransactionsFinished != null)
			restoreTransactionsFinished();
	}
}

public static class StoreKitBinding
{
	public static void requestProductData(string[] productIdentifiers)
	{
		NativeCallbacks.Later(() => StoreKitManager.AnswerProductList(productIdentifiers));
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		NativeCallbacks.Later(() => StoreKitManager.AnswerPurchase(productIdentifier));
	}

	public static void restoreCompletedTransactions()
	{
		NativeCallbacks.Later(StoreKitManager.AnswerRestore);
	}
}
