/*
 * Tests of the BFGLib bridge and its helpers. Java calls are counted as Host log lines with the
 * adapter's prefix; web views and mail composers are counted by their own log lines. Further tests
 * cover the stored newsletter and rating flags, the exit-to-title rules, and the review prompt of
 * Etceterax.
 */
using UnityEngine;
using Xunit;

public class PublisherTests : EngineTest
{
	/// <summary>
	/// Prefix of every logged call to the Java adapter class.
	/// </summary>
	const string kJava = "Java: " + BFGLib.kJavaClass + ".";

	public PublisherTests()
	{
		// These statics persist between tests, so they are cleared here: no ads showing, and no
		// stored newsletter or rating flag.
		SetStatic(typeof(BFGLib), "m_showingAds", false);
		SetStatic(typeof(BFGLib), "m_newsletterSent", null);
		SetStatic(typeof(BFGLib), "m_alreadyRated", null);
	}

	static string[] JavaCalls()
	{
		return Host.Log.FindAll(line => line.StartsWith(kJava)).ToArray();
	}

	static void CallTheBridge()
	{
		BFGLib.ShowAds();
		BFGLib.ShowAds();
		BFGLib.HideAds();
		BFGLib.RatingOpportunity();
		BFGLib.RateGameImmediately();
		BFGLib.FlurryEvent("Level");
	}

	[Fact]
	public void BridgeCalls_ReachTheJavaAdapter_OnlyOnAndroid_AndAdsShowOnceUntilHidden()
	{
		CallTheBridge();
		// The base constructor sets the platform to iPhone, so no call reaches Java.
		Assert.Empty(JavaCalls());

		Application.platform = RuntimePlatform.Android;
		CallTheBridge();
		// The second ShowAds is missing because ads are already showing; only one call is logged
		// for each other bridge method.
		Assert.Equal(new[] { kJava + "showAds()", kJava + "hideAds()", kJava + "ratingOpportunity()", kJava + "rateGameImmediately()", kJava + "flurryEvent(Level)" }, JavaCalls());
	}

	[Fact]
	public void ShowAds_DoesNothing_WhenAdsAreDisabled()
	{
		// With m_disableAds set, ShowAds sends nothing, even on Android.
		Host.AddResource("Build Settings/BFGLibSettings", Host.Create<BFGLibSettings>("BFGLibSettings", "m_disableAds", true));
		Application.platform = RuntimePlatform.Android;

		BFGLib.ShowAds();

		Assert.Empty(JavaCalls());
	}

	[Fact]
	public void ShowSupport_SendsItsEvent_ThenOpensTheSupportPage()
	{
		Host.AddResource("Build Settings/BFGLibSettings", Host.Create<BFGLibSettings>("BFGLibSettings", "m_supportUrl", "https://support.example.com"));
		Application.platform = RuntimePlatform.Android;

		BFGLib.ShowSupport();

		int sent = Host.Log.IndexOf(kJava + "flurryEvent(Support)");
		// The Support event must be logged before the support page opens.
		Assert.True(sent >= 0 && Host.Log.IndexOf("Web view:  https://support.example.com") > sent);
	}

	[Fact]
	public void Mails_GoToTheMailComposer()
	{
		BFGLib.SendNewsletterRequest();
		BFGLib.SendFeedback();
		BFGLib.SendFriendTell();

		// Newsletter, feedback and tell-a-friend each open one mail composer.
		Assert.Equal(3, Host.Log.FindAll(line => line.StartsWith("Mail composer:")).Count);
	}

	[Fact]
	public void NewsletterSentAndAlreadyRated_KeepWhatWasSet_AndRatedStaysTrue()
	{
		// The flag was reset to null in the constructor, and it reads false.
		Assert.False(BFGLib.NewsletterSent);
		BFGLib.NewsletterSent = true;
		Assert.True(BFGLib.NewsletterSent);

		BFGLib.AlreadyRated = false;
		Assert.False(BFGLib.AlreadyRated);
		BFGLib.AlreadyRated = true;
		BFGLib.AlreadyRated = false;
		// Once AlreadyRated is true, setting it to false has no effect.
		Assert.True(BFGLib.AlreadyRated);
	}

	[Fact]
	public void ExitToTitle_LeavesTheModeAndLoadsTheTitle_OnlyInPlayWithoutALockout()
	{
		BFGLib lib = Host.Spawn<BFGLib>("BFGLib");

		SystemGUI.OpenMode("options");
		// In the "options" mode the call does nothing.
		lib.ExitToTitleIfPossible(null);
		Assert.Equal("options", SystemGUI.GetCurrentMode());
		SystemGUI.OpenMode("ingame");
		SkippableLockout.Add();
		// An active SkippableLockout blocks the exit, even in the "ingame" mode.
		lib.ExitToTitleIfPossible(null);
		Assert.Equal("", Application.loadedLevelName);
		SkippableLockout.Subtract();

		lib.ExitToTitleIfPossible(null);
		// A successful exit leaves no current mode and loads the "Title" level.
		Assert.Null(SystemGUI.GetCurrentMode());
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void AskForReview_ReachesThePrompt_WithItsFieldsAndTranslatedTexts()
	{
		// Each line of the translation resource is an English text, a tab, and its translation.
		// The cached table is cleared so that this resource is read.
		Host.AddResource(LocalText.kResourceName, new TextAsset("Rate us\tBewerten Sie uns\n"));
		SetStatic(typeof(LocalText), "s_translations", null);
		var title = new TaggedText();
		Host.SetField(title, "m_text", "Rate us");
		Host.Spawn<Etceterax>("Etceterax", "m_launchCount", 3, "m_hoursBetweenPrompts", 24f, "m_title", title, "m_iTunesUrl", "https://apps.example.com/game");

		Etceterax.AskForReview();
		Etceterax.AskForReviewImmediately();

		// The logged prompt gives the launch count, the hours, the translated title, four empty
		// fields and the store URL, separated by " | ".
		Assert.True(Logged("Review prompt after 3 launches and 24 hours: Bewerten Sie uns |  |  |  |  | https://apps.example.com/game"));
		Assert.True(Logged("Review prompt now: Bewerten Sie uns |  |  |  |  | https://apps.example.com/game"));
	}

	[Fact]
	public void AskForReview_WithoutAnInstance_LogsAnError_AndASecondInstanceIsRefused()
	{
		Etceterax.AskForReview();
		Assert.True(Logged("Error: Etceterax instance does not exist"));

		Host.Spawn<Etceterax>("Etceterax");
		Host.Spawn<Etceterax>("Etceterax");
		// The second Etceterax logs an error instead of taking over as the instance.
		Assert.True(Logged("Error: Etceterax Instance already assigned"));
	}
}
