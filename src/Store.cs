using System;
using UnityEngine;


/// <summary>
/// Ancestor class for all platform-specific Store implementations.
/// </summary>
public abstract class Store : MonoBehaviour
{
	public enum StoreState
	{
		Available, //Platform specific storefront is ready for queries
		Unavailable, //Platform specific storefront is not avaliable; waiting for data, or not supported on this platform
		Waiting //Platform specific storefront is unavaliable, but for temporary reasons; might be available soon
	}


	public static Store ActiveStore
	{ get; protected set; }
	public abstract Store.StoreState State { get; protected set; }


	public bool HasPurchaseMethodForProduct(Product product)
	{ return Array.Exists(m_items, x => x.Product == product); }

	public enum PurchaseState
	{ Failed, Cancelled, Successful }
	public delegate void OnPurchaseCompleted(Store.PurchaseState state, string message);
	public OnPurchaseCompleted PurchaseCallback { get; set;}
	public abstract void Purchase(StoreItem item);

	public delegate void OnRestoreTransactionsCompleted();
	public OnRestoreTransactionsCompleted RestoreTransactionsCallback { get; set;}
	public abstract void RestoreTransactions();

	[SerializeField]
	protected StoreItem[] m_items;
	
	[SerializeField] protected StoreSettings.StoreKind m_storeKind;


	protected const string kAdapterClass = "com.torreno.primate.Marketplace";
	protected const string kAdapterMethod = "setCallbackNames";

	protected virtual void Awake()
	{
		if(StoreSettings.ActiveStoreKind != m_storeKind)
		{
			Destroy(gameObject);
		}
		else if(m_storeKind == StoreSettings.StoreKind.None)
		{
			Debug.LogError(name + " has storekind = None, which is not allowed");
			Destroy(gameObject);
			return;
		}
		else
		{
			ActiveStore = this;
			Debug.Log(name + " became active store for StoreKind " + StoreSettings.ActiveStoreKind);
			foreach (var si in m_items)
				si.Product.StoreItem = si; //Connect backwards
			
			State = StoreState.Available;
		}
	}

	public abstract bool AllowManualRestore
	{ get; }
}
