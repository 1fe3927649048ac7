/*
 * Buying from the upsell screen, when the store answers that the game is unpaid, shows the failure
 * text and leaves FullGame off.
 */
using UnityEngine;
using Xunit;

public class PaywallExampleTests : EngineTest
{
	[Fact]
	public void PurchaseNow_StoreAnswersUnpaid_ShowsFailureTextAndFullGameStaysOff()
	{
		PaywallExample.Build(DataPath);
		OptionBool fullGame = UpsellScreen.ExitRequirements[0];
		Host.RunFrame();

		PaywallExample.Click(UpsellScreen.kPurchaseNow);

		Assert.True(Shown(IOSStore.kPurchaseFailedError));
		Assert.False(fullGame.Value);
	}
}
