using UnityEngine;
using Xunit;

public class PaywallExampleTests : EngineTest
{
	[Fact]
	public void PurchaseNow_StoreAnswersUnpaid_ShowsFailureTextAndFullGameStaysOff()
	{
		OptionBool fullGame = PaywallExample.Build(DataPath);
		Host.RunFrame();

		PaywallExample.Click(UpsellScreen.kPurchaseNow);

		Assert.True(Shown(IOSStore.kPurchaseFailedError));
		Assert.False(fullGame.Value);
	}
}
