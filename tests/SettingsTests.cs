/*
 * Checks that each settings type reads its values from a ScriptableObject registered under Build
 * Settings in the host resources. After a host reset with no assets, each must fall back to
 * defaults and log its missing-asset error exactly once.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : EngineTest
{
	/// <summary>
	/// Registers an asset of type T, named after the type, at the resource path the settings look
	/// up; fields are name/value pairs handed to Host.Create.
	/// </summary>
	static void Register<T>(params object[] fields) where T : ScriptableObject
	{
		Host.AddResource("Build Settings/" + typeof(T).Name, Host.Create<T>(typeof(T).Name, fields));
	}

	[Fact]
	public void Settings_ReadTheirBuildSettingsAsset_ElseUseDefaultsAndLogOneError()
	{
		Register<BFGLibSettings>("m_disableAds", true);
		Register<SideloadSettings>("m_enableSideloading", true);
		Register<StoreSettings>("m_activeStore", StoreSettings.StoreKind.IOS);
		Register<EtceteraSettings>("m_reviewEnabled", true);
		Register<OptionDebugSettings>("m_useDebug", true);
		Register<BuildLayerOptions>("m_optionSets", new[] { Host.Create<OptionSet>("Set") });

		Assert.True(BFGLibSettings.DisableAds && SideloadSettings.EnableSideloading && EtceteraSettings.ReviewEnabled && OptionDebugSettings.UseDebugSettings);
		Assert.Equal(StoreSettings.StoreKind.IOS, StoreSettings.ActiveStoreKind);
		Assert.Single(BuildLayerOptions.OptionSets);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error:"));

		Host.Reset();
		// Every property is read twice so the single-line assertions below also prove the
		// missing-asset error is not logged again on a later read.
		for (int i = 0; i < 2; i++)
		{
			Assert.False(BFGLibSettings.DisableAds || SideloadSettings.EnableSideloading || EtceteraSettings.ReviewEnabled || OptionDebugSettings.UseDebugSettings);
			Assert.Equal(StoreSettings.StoreKind.None, StoreSettings.ActiveStoreKind);
			Assert.Empty(BuildLayerOptions.OptionSets);
		}
		foreach (string name in new[] { "BFGLibSettings", "SideloadSettings", "StoreSettings", "EtceteraSettings", "OptionDebugSettings", "BuildLayerOptions" })
			Assert.Single(Host.Log, "Error: Could not find " + name + " in Resources! Default values used all around!");
	}
}
