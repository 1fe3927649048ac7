// The start. It does the host's part and no more: it registers the build settings asset that the
// build would carry, builds in code what the title-init prefab and the Paywall scene would hold,
// then runs frames, clicks the paywall's buttons and prints what each step draws.
using System;
using System.IO;
using UnityEngine;

public static class PaywallExample
{
	public const string kSku = "com.example.fullgame";
	public const string kSuccessScene = "Map";
	public const string kFailureScene = "Title";

	/// <summary>Builds the title-init objects and the Paywall scene; returns its UpsellScreen.</summary>
	public static UpsellScreen Build(string dataPath)
	{
		Application.persistentDataPath = dataPath;
		Host.AddResource("Build Settings/StoreSettings", Host.Create<StoreSettings>("StoreSettings", "m_activeStore", StoreSettings.StoreKind.IOS));

		// Title-init prefab
		OptionBool fullGame = Host.Create<OptionBool>("FullGame");
		OptionSet fullGameOn = Host.Create<OptionSet>("FullGameOn");
		fullGameOn.m_priority = 10f;
		fullGameOn.m_setters = new[] { new OptionSetter(fullGame) { m_boolValue = true } };
		Host.Spawn<OptionManager>("_Option Manager", "m_masterSetList", new[] { fullGameOn });
		Product product = Host.Create<Product>("Full Game", "m_appliedOptionSets", new[] { fullGameOn });
		StoreItem item = Host.Create<StoreItem>("Full Game Item", "m_sku", kSku, "m_product", product);
		Host.Spawn<IOSStore>("IOS Store", "m_items", new[] { item }, "m_storeKind", StoreSettings.StoreKind.IOS);
		Host.Spawn<SceneLoader>("Scene Loader");
		Host.Spawn<FullscreenFader>("Fullscreen Fader");
		Host.Spawn<GameCenterx>("Game Center");
		ProfileManager.CurrentProfile = new UserProfile("Player");

		// Paywall scene
		Application.loadedLevelName = UpsellScreen.SceneName;
		UpsellScreen.Configure(kSuccessScene, kFailureScene, fullGame);
		UpsellScreenRects rects = Host.Create<UpsellScreenRects>("Upsell Screen Rects");
		rects.productRects = new[] { new UpsellScreenRects.ProductRect { rect = new Rect(312f, 240f, 400f, 90f), style = "button", product = product } };
		rects.statusTextRect = new UpsellScreenRects.StyledRect { rect = new Rect(212f, 360f, 600f, 120f), style = "label" };
		rects.notNowRect = new UpsellScreenRects.StyledRect { rect = new Rect(312f, 520f, 190f, 60f), style = "button" };
		rects.alreadyPaidRect = new UpsellScreenRects.StyledRect { rect = new Rect(522f, 520f, 190f, 60f), style = "button" };
		rects.waitIconRect = new Rect(480f, 400f, 64f, 64f);
		return Host.Spawn<UpsellScreen>("Upsell Screen", "m_rects", rects, "m_provides", new[] { fullGame }, "m_waitIcon", new Texture2D(64, 64) { name = "wait icon" });
	}

	/// <summary>Clicks a control on the screen, then runs the frames that the store takes to answer.</summary>
	public static void Click(string text)
	{
		Host.Click(text);
		Host.RunFrames(4);
	}

	static void Print(string step)
	{
		Console.WriteLine("== " + step + " (level " + Application.loadedLevelName + ")");
		foreach (Host.Control control in Host.Controls)
			Console.WriteLine("   " + control);
	}

	static void Main()
	{
		Build(Directory.CreateTempSubdirectory("paywall-example").FullName);
		Host.RunFrame();
		Print("Paywall shown");
		Click(UpsellScreen.kPurchaseNow);
		Print("After Purchase Now");
		Click(UpsellScreen.kAlreadyPaid);
		Print("After Already Paid?");
		Click(UpsellScreen.kNotYet);
		Print("After Not yet");
		Host.RunFrames(60);
		Print("After the fade");
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);
	}
}
