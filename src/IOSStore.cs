using System;
using System.Collections.Generic;
using UnityEngine;


public class IOSStore : Store
{
	// Strings
	[Localizable]
	public const string kProductUnavailableError = "Unable to purchase: Product currently unavailable.";
	[Localizable]
	public const string kPurchaseFailedError = "Purchase failed. Please try again.";


	// State
	public override Store.StoreState State { get; protected set; }
	protected StoreItem m_activePurchase;


	// Properties
	[SerializeField] protected StoreItem[] m_iPadItems = new StoreItem[0];
	[SerializeField] protected StoreItem[] m_iPhoneItems = new StoreItem[0];


	// Mono methods
	protected override void Awake()
	{
		base.Awake();
		if (Store.ActiveStore == this)
		{
			if (StoreSettings.iOSStore == StoreSettings.iOSStoreKind.iPad)
				foreach (var si in m_iPadItems)
					si.Product.StoreItem = si;
			if (StoreSettings.iOSStore == StoreSettings.iOSStoreKind.iPhone)
				foreach (var si in m_iPhoneItems)
					si.Product.StoreItem = si;

		}
	}
	
	
	protected void Start()
	{
		StoreKitManager.purchaseSuccessful += purchaseSuccessful;
		StoreKitManager.purchaseCancelled += purchaseCancelled;
		StoreKitManager.purchaseFailed += purchaseFailed;
		StoreKitManager.productListReceived += productListReceived;
		StoreKitManager.productListRequestFailed += productListRequestFailed;
		StoreKitManager.restoreTransactionsFailed += restoreTransactionsFailed;
		StoreKitManager.restoreTransactionsFinished += restoreTransactionsFinished;
	}
	
	
	protected void OnDestroy()
	{
		StoreKitManager.purchaseSuccessful -= purchaseSuccessful;
		StoreKitManager.purchaseCancelled -= purchaseCancelled;
		StoreKitManager.purchaseFailed -= purchaseFailed;
		StoreKitManager.productListReceived -= productListReceived;
		StoreKitManager.productListRequestFailed -= productListRequestFailed;
		StoreKitManager.restoreTransactionsFailed -= restoreTransactionsFailed;
		StoreKitManager.restoreTransactionsFinished -= restoreTransactionsFinished;
	}


	// Store methods
	public override void Purchase(StoreItem item)
	{
		#if UNITY_IPHONE && !UNITY_EDITOR
		Debug.Log("Searching for StoreItem with sku " + item.Sku);
		m_activePurchase = item;
		State = Store.StoreState.Waiting;
		StoreKitBinding.requestProductData(new string[] { m_activePurchase.Sku });
		#elif UNITY_EDITOR
		Debug.LogError("Can't purchase product while in editor");
		#endif
	}


    public override void RestoreTransactions()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            State = Store.StoreState.Waiting;
	        StoreKitBinding.restoreCompletedTransactions();
        }
        else
        {
            State = Store.StoreState.Unavailable;
        }
    }


	public override bool AllowManualRestore
	{
		get { return true; }
	}


	// Callbacks
	protected void productListReceived(System.Collections.Generic.List<StoreKitProduct> productList)
	{
		Debug.Log("Product list received (" + productList.Count + " products)");
		var sp = productList.Find(skp => skp.productIdentifier == m_activePurchase.Sku);
		if (sp != null)
		{
			StoreKitBinding.purchaseProduct(m_activePurchase.Sku, 1);
		}
		else
		{
			if (PurchaseCallback != null)
				PurchaseCallback(Store.PurchaseState.Failed, LocalText.Get(kProductUnavailableError));
			m_activePurchase = null;
			State = Store.StoreState.Unavailable;
		}

	}
	
	
	protected void productListRequestFailed(string error)
	{
		Debug.Log("productListRequestFailed: " + error);
		State = Store.StoreState.Unavailable;
		m_activePurchase = null;
	}
	
	
	protected void purchaseFailed(string error)
	{
		Debug.Log("purchase failed with error: " + error);
		if (PurchaseCallback != null)
			PurchaseCallback(Store.PurchaseState.Failed, LocalText.Get(kPurchaseFailedError));
		State = StoreState.Available;
		m_activePurchase = null;
	}
	
	
	protected void purchaseCancelled(string error)
	{
		Debug.Log("purchase cancelled with message: " + error);
		if (PurchaseCallback != null)
			PurchaseCallback(Store.PurchaseState.Cancelled, null);
		State = StoreState.Available;
		m_activePurchase = null;
	}
	
	
	protected void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
	{
		Debug.Log("purchased product: " + productIdentifier + ", quantity: " + quantity);
		
		var valid = false;
		if (quantity >= 1)
		{
			var storeItem = Array.Find(m_items, StoreItem.HasSku(productIdentifier));
			if (storeItem == null && StoreSettings.iOSStore == StoreSettings.iOSStoreKind.iPad)
				storeItem = Array.Find(m_iPadItems, StoreItem.HasSku(productIdentifier));
			if (storeItem == null && StoreSettings.iOSStore == StoreSettings.iOSStoreKind.iPhone)
				storeItem = Array.Find(m_iPhoneItems, StoreItem.HasSku(productIdentifier));

			if (storeItem)
			{
				storeItem.Product.ApplyProduct();
				valid = true;

				if (m_activePurchase != null && m_activePurchase.Sku == productIdentifier)
				{
					if (PurchaseCallback != null)
						PurchaseCallback(Store.PurchaseState.Successful, null);
					m_activePurchase = null;
					State = Store.StoreState.Available;
				}
			}
		}

		if (!valid)
		{
			Debug.LogError("Purchase not actually applied");
			m_activePurchase = null;
			State = Store.StoreState.Available;
			if (PurchaseCallback != null)
				PurchaseCallback(Store.PurchaseState.Failed, LocalText.Get(kPurchaseFailedError));
		}
	}
	
	
	protected void restoreTransactionsFailed(string error)
	{
		Debug.Log("restore transactions failed with error : " + error);
		State = Store.StoreState.Unavailable;
	}
	
	
	protected void restoreTransactionsFinished()
	{
		Debug.Log("Restored transactions successfully");
		if (RestoreTransactionsCallback != null)
			RestoreTransactionsCallback();
		State = Store.StoreState.Available;
	}
}
