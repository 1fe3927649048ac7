/*
 * Exercises IOSStore against one full-game product whose purchase applies an option set that turns
 * the FullGame option on. Each test selects the iOS store kind, spawns the store and lets a frame
 * run. It then fires StoreKitManager events by name through Raise and checks the store state, the
 * purchase callback's state and message, and whether the option changed. The callback captures
 * into m_state and m_message, which stay null until a purchase reports.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StoreTests : EngineTest
{
	const string kSku = "com.example.fullgame";

	readonly OptionBool m_fullGame;
	readonly Product m_product;
	readonly StoreItem m_item;
	Store.PurchaseState? m_state;
	string m_message;

	/// <summary>
	/// Builds the chain the tests rely on: the option set turns FullGame on, the option manager is
	/// spawned with it, the product applies that set, and the store item ties kSku to the product.
	/// </summary>
	public StoreTests()
	{
		m_fullGame = NewOption("FullGame");
		OptionSet fullGameOn = NewSet("FullGameOn", 10f, m_fullGame, true);
		SpawnOptionManager(fullGameOn);
		m_product = Host.Create<Product>("Full Game", "m_appliedOptionSets", new[] { fullGameOn });
		m_item = Host.Create<StoreItem>("Full Game Item", "m_sku", kSku, "m_product", m_product);
	}

	/// <summary>
	/// The settings kind is set before spawning so the store matches it; the callback is attached
	/// after one frame, before any test starts a purchase.
	/// </summary>
	IOSStore SpawnStore()
	{
		UseStore(StoreSettings.StoreKind.IOS);
		IOSStore store = Host.Spawn<IOSStore>("IOS Store", "m_items", new[] { m_item }, "m_storeKind", StoreSettings.StoreKind.IOS);
		Host.RunFrame();
		store.PurchaseCallback = (state, message) => { m_state = state; m_message = message; };
		return store;
	}

	[Fact]
	public void MatchingStore_BecomesActive_AndConnectsItsItems_WithTheIPadsOnIPad()
	{
		// On iPad, m_iPadItems must connect to their products alongside m_items while
		// m_iPhoneItems stay unconnected, yet a product known only through an iPad item still has
		// no purchase method.
		UseStore(StoreSettings.StoreKind.IOS, StoreSettings.iOSStoreKind.iPad);
		Product pad = Host.Create<Product>("Pad");
		Product phone = Host.Create<Product>("Phone");

		IOSStore store = Host.Spawn<IOSStore>("IOS Store", "m_items", new[] { m_item }, "m_storeKind", StoreSettings.StoreKind.IOS,
			"m_iPadItems", new[] { Host.Create<StoreItem>("Pad Item", "m_product", pad) },
			"m_iPhoneItems", new[] { Host.Create<StoreItem>("Phone Item", "m_product", phone) });

		Assert.Same(store, Store.ActiveStore);
		Assert.Same(m_item, m_product.StoreItem);
		Assert.Equal("Pad Item", pad.StoreItem.name);
		Assert.Null(phone.StoreItem);
		Assert.True(store.HasPurchaseMethodForProduct(m_product));
		Assert.False(store.HasPurchaseMethodForProduct(pad));
	}

	[Fact]
	public void StoreOfAnotherKind_DestroysItsObject_AndKindNoneLogsAnError()
	{
		UseStore(StoreSettings.StoreKind.None);

		IOSStore other = Host.Spawn<IOSStore>("IOS Store", "m_storeKind", StoreSettings.StoreKind.IOS);
		IOSStore none = Host.Spawn<IOSStore>("No Store", "m_storeKind", StoreSettings.StoreKind.None);
		Host.RunFrame();

		// A destroyed UnityEngine.Object compares as false, so both objects must be gone: one for
		// not matching the None setting, the other for declaring None itself, which also logs.
		Assert.False(other.gameObject);
		Assert.False(none.gameObject);
		Assert.True(Logged("Error: No Store has storekind = None, which is not allowed"));
	}

	[Fact]
	public void Purchase_WithoutStoreItem_LogsAnError()
	{
		Host.Create<Product>("Unsold").Purchase();

		Assert.True(Logged("Error: There is no active store or it doesn't support this product"));
	}

	[Fact]
	public void Purchase_WaitsWhileAsking_ThenFailsUnpaid_AndTheStoreIsAvailableAgain()
	{
		IOSStore store = SpawnStore();

		m_product.Purchase();
		Assert.Equal(Store.StoreState.Waiting, store.State);
		// With no StoreKitManager event raised, three frames are enough for the purchase to end as
		// failed with the unpaid message.
		Host.RunFrames(3);

		Assert.Equal(Store.PurchaseState.Failed, m_state);
		Assert.Equal(IOSStore.kPurchaseFailedError, m_message);
		Assert.Equal(Store.StoreState.Available, store.State);
		Assert.False(m_fullGame.Value);
	}

	[Fact]
	public void ProductListWithoutTheSku_FailsAsUnavailable_AndAFailedListMakesTheStoreUnavailable()
	{
		IOSStore store = SpawnStore();

		m_product.Purchase();
		// An empty product list means kSku was not found, so the purchase fails as unavailable and
		// the whole store turns Unavailable.
		Raise(typeof(StoreKitManager), "productListReceived", new List<StoreKitProduct>());
		Assert.Equal(Store.PurchaseState.Failed, m_state);
		Assert.Equal(IOSStore.kProductUnavailableError, m_message);
		Assert.Equal(Store.StoreState.Unavailable, store.State);

		m_product.Purchase();
		// A second attempt whose list request fails leaves the store Unavailable.
		Raise(typeof(StoreKitManager), "productListRequestFailed", "offline");
		Assert.Equal(Store.StoreState.Unavailable, store.State);
	}

	[Fact]
	public void PaidPurchase_AppliesTheProduct_AndCallsBackSuccessful()
	{
		IOSStore store = SpawnStore();

		m_product.Purchase();
		Raise(typeof(StoreKitManager), "purchaseSuccessful", kSku, "receipt", 1);

		Assert.True(m_fullGame.Value);
		Assert.Equal(Store.PurchaseState.Successful, m_state);
		Assert.Equal(Store.StoreState.Available, store.State);
	}

	[Fact]
	public void PaidPurchase_OfAnUnknownSkuOrNoQuantity_IsNotApplied_AndFails()
	{
		SpawnStore();

		// No purchase was started; a successful-purchase event for a sku outside m_items, or with
		// quantity 0, must still report Failed and leave the option off.
		Raise(typeof(StoreKitManager), "purchaseSuccessful", "com.example.other", "receipt", 1);
		Assert.Equal(Store.PurchaseState.Failed, m_state);
		// Cleared so the second Failed can only come from the zero-quantity event.
		m_state = null;
		Raise(typeof(StoreKitManager), "purchaseSuccessful", kSku, "receipt", 0);
		Assert.Equal(Store.PurchaseState.Failed, m_state);

		Assert.False(m_fullGame.Value);
		Assert.True(Logged("Error: Purchase not actually applied"));
	}

	[Fact]
	public void Restore_NeedsTheNetwork_WaitsForTheAnswer_AndAFailureMakesTheStoreUnavailable()
	{
		IOSStore store = SpawnStore();
		bool finished = false;
		store.RestoreTransactionsCallback = () => finished = true;

		// Unreachable means Unavailable at once; on a carrier network the store waits one frame,
		// then calls the restore callback and becomes Available.
		Application.internetReachability = NetworkReachability.NotReachable;
		store.RestoreTransactions();
		Assert.Equal(Store.StoreState.Unavailable, store.State);

		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		store.RestoreTransactions();
		Assert.Equal(Store.StoreState.Waiting, store.State);
		Host.RunFrame();
		Assert.True(finished);
		Assert.Equal(Store.StoreState.Available, store.State);

		// A later restore-failure event still turns the store Unavailable.
		Raise(typeof(StoreKitManager), "restoreTransactionsFailed", "offline");
		Assert.Equal(Store.StoreState.Unavailable, store.State);
	}
}
