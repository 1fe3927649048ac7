/*
 * Tests UpsellScreen, mostly on the Paywall scene that PaywallExample builds from DataPath. It
 * clicks buttons, raises store events and runs frames, then checks which texts are shown and which
 * level ends up loaded.
 */
using UnityEngine;
using Xunit;

public class UpsellScreenTests : EngineTest
{
	static UpsellScreen Spawn(params object[] fields)
	{
		return Host.Spawn<UpsellScreen>("Upsell Screen", fields);
	}

	/// <summary>The Paywall scene of the example, shown once.</summary>
	UpsellScreen ShowPaywall()
	{
		UpsellScreen screen = PaywallExample.Build(DataPath);
		Host.RunFrame();
		return screen;
	}

	/// <summary>
	/// Runs at most 100 frames until the level loads, then asserts it did, so a stuck transition
	/// fails instead of looping.
	/// </summary>
	static void RunUntilLoaded(string level)
	{
		for (int i = 0; i < 100 && Application.loadedLevelName != level; i++)
			Host.RunFrame();
		Assert.Equal(level, Application.loadedLevelName);
	}

	[Fact]
	public void Awake_StaysInactive_WhenProhibited_LackingARequirement_OrNotProvidingTheExit_AndRefusesASecondScreen()
	{
		OptionBool on = NewOption("On", true);
		OptionBool off = NewOption("Off");
		// In order, an on prohibitor, an off requirement and no provides each keep the screen
		// inactive. With all satisfied it activates. The last spawn, otherwise valid, stays
		// inactive because a screen is already active, and logs.
		UpsellScreen.Configure("Map", "Title", off);

		Assert.False(Spawn("m_prohibitors", new[] { on }, "m_provides", new[] { off }).gameObject.activeSelf);
		Assert.False(Spawn("m_requirements", new[] { off }, "m_provides", new[] { off }).gameObject.activeSelf);
		Assert.False(Spawn().gameObject.activeSelf);
		Assert.True(Spawn("m_prohibitors", new[] { off }, "m_requirements", new[] { on }, "m_provides", new[] { off }).gameObject.activeSelf);
		Assert.False(Spawn("m_provides", new[] { off }).gameObject.activeSelf);
		Assert.True(Logged("Error: Attempted to activate Upsell Screen while Upsell Screen was already active"));
	}

	[Fact]
	public void Screen_ShowsWaitingWhileTheStoreWaits_AndUnreachableWithTheButtonsWhenUnavailableOrMissing()
	{
		ShowPaywall();

		// After Purchase now the store waits, so the screen replaces the button with the waiting
		// text and icon.
		Host.Click(UpsellScreen.kPurchaseNow);
		Host.RunFrames(2);
		Assert.True(Shown(UpsellScreen.kWaitingForStore));
		Assert.True(Shown("wait icon"));
		Assert.False(Shown(UpsellScreen.kPurchaseNow));
		Host.RunFrames(2);

		// With no network, Already paid shows the unreachable error and brings the purchase button
		// back.
		Application.internetReachability = NetworkReachability.NotReachable;
		PaywallExample.Click(UpsellScreen.kAlreadyPaid);
		Assert.True(Shown(UpsellScreen.kStoreUnreachableError));
		Assert.True(Shown(UpsellScreen.kPurchaseNow));

		// Clears the static ActiveStore through reflection, so the next click runs with no store
		// at all and must show the same error.
		typeof(Store).GetProperty("ActiveStore").SetValue(null, null);
		PaywallExample.Click(UpsellScreen.kAlreadyPaid);
		Assert.True(Shown(UpsellScreen.kStoreUnreachableError));
	}

	[Fact]
	public void PaidPurchase_ExitsToTheSuccessScene()
	{
		ShowPaywall();

		Host.Click(UpsellScreen.kPurchaseNow);
		Host.RunFrames(2);
		Raise(typeof(StoreKitManager), "purchaseSuccessful", PaywallExample.kSku, "receipt", 1);

		Host.RunFrame();
		Assert.False(Shown(UpsellScreen.kPurchaseNow));
		RunUntilLoaded(PaywallExample.kSuccessScene);
	}

	[Fact]
	public void CompletedPurchaseOrRestore_ShowsItsText_UntilTheExitRequirementsAreMet()
	{
		UpsellScreen screen = ShowPaywall();

		// A successful result alone only shows the success text, and a restore then shows the
		// did-not-entitle text. Once the paid event applies the product, the next restore
		// completion loads the success scene.
		screen.OnPurchaseCompleted(Store.PurchaseState.Successful, null);
		Host.RunFrame();
		Assert.True(Shown(UpsellScreen.kPurchaseSuccess));
		PaywallExample.Click(UpsellScreen.kAlreadyPaid);
		Assert.True(Shown(UpsellScreen.kRestoredTransactionsDidNotEntitle));

		Raise(typeof(StoreKitManager), "purchaseSuccessful", PaywallExample.kSku, "receipt", 1);
		screen.OnRestoreTransactionsCompleted();
		RunUntilLoaded(PaywallExample.kSuccessScene);
	}

	[Fact]
	public void NotYet_LoadsTheFailureScene_ButNothingExitsDuringALockout()
	{
		ShowPaywall();

		// While a lockout is held, Not yet leaves the screen up; once it is released, the same
		// click hides the screen and loads the failure scene.
		SkippableLockout.Add();
		PaywallExample.Click(UpsellScreen.kNotYet);
		Assert.True(Shown(UpsellScreen.kPurchaseNow));
		SkippableLockout.Subtract();

		PaywallExample.Click(UpsellScreen.kNotYet);
		Assert.False(Shown(UpsellScreen.kPurchaseNow));
		RunUntilLoaded(PaywallExample.kFailureScene);
	}

	[Fact]
	public void DebugGUI_IsDrawnInsteadOfTheLiveScreen_WhileTicked()
	{
		UpsellScreen screen = ShowPaywall();

		// With m_debugGUI ticked, the next frame draws the debug view, showing the unreachable
		// text and wait icon but no purchase button.
		Host.SetField(screen, "m_debugGUI", true);
		Host.RunFrame();

		Assert.True(Shown(UpsellScreen.kStoreUnreachableError));
		Assert.True(Shown("wait icon"));
		Assert.False(Shown(UpsellScreen.kPurchaseNow));
	}
}
