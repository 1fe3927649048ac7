// Stand-in for the Etcetera plug-in's Android side (device UI: web view, mail composer, review
// prompt): each call logs what it would show.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showWebView(string title, string url)
	{
		Debug.Log("Web view: " + title + " " + url);
	}

	public static void showEmailComposer(string toAddress, string subject, string text)
	{
		Debug.Log("Mail composer: to " + toAddress + ", subject " + subject + ", body " + text);
	}

	public static void askForReview(int launchesUntilPrompt, float hoursUntilFirstPrompt, string title, string message, string rateButton, string neverButton, string remindButton, string iTunesUrl)
	{
		Debug.Log("Review prompt after " + launchesUntilPrompt + " launches and " + hoursUntilFirstPrompt + " hours: " + string.Join(" | ", title, message, rateButton, neverButton, remindButton, iTunesUrl));
	}

	public static void askForReviewNow(string title, string message, string rateButton, string neverButton, string remindButton, string iTunesUrl)
	{
		Debug.Log("Review prompt now: " + string.Join(" | ", title, message, rateButton, neverButton, remindButton, iTunesUrl));
	}
}
