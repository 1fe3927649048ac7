/*
 * Static bridge from game code to an Android helper class and the EtceteraAndroid plugin. Ad,
 * rating and analytics requests are forwarded by method name to kJavaClass, and only on Android,
 * while mail and web views go through EtceteraAndroid. NewsletterSent and AlreadyRated are cached
 * in nullable statics on their first read and written back through SetBool. GetString, GetBool and
 * SetBool only log, returning empty strings or false, so email text built from them comes out
 * empty. m_showingAds makes repeated show or hide requests reach Java only once.
 */
using System;
using UnityEngine;

/// <summary>
/// An empty AddComponentMenu path hides this component from Unity's Add Component menu.
/// </summary>
[AddComponentMenu("")]
public class BFGLib : MonoBehaviour
{
    /// <summary>
    /// This fully qualified Java class name is handed to AndroidJavaClass on each call, so it must
    /// match a class that exists in the Android build.
    /// </summary>
    public const string kJavaClass = "com.torreno.primate.BFGLibAdapter";

    protected const string BFGSETTING_NEWSLETTER_SENT = "bfgsplash_newsletter_sent";
    protected const string BFGRATING_APP_NAME = "bfgrating/app_name";
    protected const string BFGRATING_APP_ID = "bfgrating/apple_store_id";
    protected const string TELL_A_FRIEND_URL = "tellAFriend/tell_a_friend_url_template";
    protected const string TELL_A_FRIEND_CONCAT_NAME = "tellAFriend/tell_a_friend_concatenated_name";
    protected const string TELL_A_FRIEND_HYPH_NAME = "tellAFriend/tell_a_friend_hyphenated_name";
    protected const string TELL_A_FRIEND_SUBJECT = "tellAFriend/tell_a_friend_subject";
    protected const string TELL_A_FRIEND_BODY = "tellAFriend/tell_a_friend_body";
    protected const string kbfgRatingDeclinedToRate = "kbfgRatingDeclinedToRate";
    protected const string kbfgRatingRatedCurrentVersion = "kbfgRatingRatedCurrentVersion";
    protected const string MORE_GAMES_URL = "moreGames/more_games_url";
    protected const string MORE_GAMES_BUNDLE_ID_SUFFIX = "moreGames/more_games_bundle_id_suffix";
    protected const string SUPPORT_URL = "support/support_url";

    /// <summary>
    /// Null means the stored value has not been read yet; the first NewsletterSent read fills it
    /// and later reads use the cache.
    /// </summary>
    protected static bool? m_newsletterSent;

    protected static bool? m_alreadyRated;

    /// <summary>
    /// This holds the last requested ad state on every platform, not only Android, which is what
    /// lets ShowAds and HideAds skip repeated calls.
    /// </summary>
    protected static bool m_showingAds = false;

    public static bool NewsletterSent
    {
        get
        {
            if (!m_newsletterSent.HasValue)
                m_newsletterSent = GetBool(BFGSETTING_NEWSLETTER_SENT);
            return m_newsletterSent.Value;
        }
        set
        {
            m_newsletterSent = value;
            // The cache and the store are updated together, so later reads never go back to
            // GetBool.
            SetBool(BFGSETTING_NEWSLETTER_SENT, value);
        }
    }

    public static bool AlreadyRated
    {
        get
        {
            if (!m_alreadyRated.HasValue)
                m_alreadyRated = GetBool(kbfgRatingDeclinedToRate) || GetBool(kbfgRatingRatedCurrentVersion);
            return m_alreadyRated.Value;
        }
        set
        {
            // Only true is recorded. Assigning false does nothing: it neither clears the cache nor
            // the stored keys.
            if (value)
            {
                m_alreadyRated = true;
                SetBool(kbfgRatingRatedCurrentVersion, true);
            }
        }
    }

    protected static void SendEmailIfPossible(string to, string subject, string body)
    {
        // The composer is opened directly, with no check that mail can be sent.
        EtceteraAndroid.showEmailComposer(to, subject, body);
    }

    public static void SendNewsletterRequest()
    {
        FlurryEvent("iSplash Newsletter");
        SendEmailIfPossible(GetString("bfgsplash/newsletter_emailaddress"), GetString("bfgsplash/newsletter_emailtitle"), GetNewsletterContent());
    }

    public static void SendFeedback()
    {
        SendEmailIfPossible(GetString("bfgsplash/feedback_emailaddress"), GetString("bfgsplash/feedback_emailtitle"), GetFeedbackContent());
    }

    public static void SendFriendTell()
    {
        string APP_NAME = GetString(BFGRATING_APP_NAME);
        string APP_ID = GetString(BFGRATING_APP_ID);
        string SUBJECT = GetString(TELL_A_FRIEND_SUBJECT);
        string BODY = GetString(TELL_A_FRIEND_BODY);
        string URL = GetString(TELL_A_FRIEND_URL);
        string CONCAT_NAME = GetString(TELL_A_FRIEND_CONCAT_NAME);
        string HYPH_NAME = GetString(TELL_A_FRIEND_HYPH_NAME);
        Debug.Log(APP_NAME + "\n" + APP_ID + "\n" + SUBJECT + "\n" + BODY + "\n" + URL + "\n" + CONCAT_NAME + "\n" + HYPH_NAME);
        // Placeholder tokens are plain text replacements. For example, a subject of "Try
        // BFGRATING_APP_NAME" with an app name of "Foo" becomes "Try Foo".
        SUBJECT = SUBJECT.Replace("BFGRATING_APP_NAME", APP_NAME);
        BODY = BODY.Replace("BFGRATING_APP_NAME", APP_NAME);
        // The URL tokens are filled before the URL is put into the body at 94, so the body gets
        // the finished link. Doing it the other way round would leave raw tokens in the mail.
        URL = URL.Replace("TELL_A_FRIEND_CONCAT_NAME", CONCAT_NAME);
        URL = URL.Replace("TELL_A_FRIEND_HYPH_NAME", HYPH_NAME);
        URL = URL.Replace("BFGRATING_APP_ID", APP_ID);
        BODY = BODY.Replace("TELL_A_FRIEND_URL", URL);
        // The recipient is left empty.
        SendEmailIfPossible(string.Empty, SUBJECT, BODY);
    }

    public static void ShowMoreGames()
    {
        // This only sends the analytics event; no screen is opened here.
        FlurryEvent("Free Games");
    }

    public static void ShowSupport()
    {
        FlurryEvent("Support");
        // When the settings asset could not be loaded, this is the default of a fresh instance,
        // which is null.
        string url = BFGLibSettings.SupportUrl;
        Debug.Log("[Mobile Only] Going to support page: " + url);
        EtceteraAndroid.showWebView(string.Empty, url);
    }

    public static void RatingOpportunity()
    {
        // Despite the log text, the call is still forwarded when running on Android.
        Debug.Log("iPhone-only: Sending significant event to bfgRating...");
        if (Application.platform == RuntimePlatform.Android)
        {
            // Each call creates a new Java class handle and disposes it; no handle is kept between
            // calls.
            using (AndroidJavaClass jc = new AndroidJavaClass(kJavaClass))
            {
                jc.CallStatic("ratingOpportunity");
            }
        }
    }

    public static void RateGameImmediately()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(kJavaClass))
            {
                jc.CallStatic("rateGameImmediately");
            }
        }
    }

    public static void FlurryEvent(string eventName)
    {
        Debug.Log("iPhone-only: Sending event to flurry...");
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(kJavaClass))
            {
                jc.CallStatic("flurryEvent", eventName);
            }
        }
    }

    public static void ShowAds()
    {
        // Returns with no Java call when ads are already marked as showing or are turned off in
        // settings.
        if (m_showingAds || BFGLibSettings.DisableAds)
			return;
        Debug.Log("Showing ads...");
        // The flag is set before the platform check, so in the editor it still flips and HideAds
        // stays symmetric with this method.
        m_showingAds = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(kJavaClass))
            {
                jc.CallStatic("showAds");
            }
        }
    }

    public static void HideAds()
    {
        // Hiding is not gated by DisableAds; it only needs a prior ShowAds to have set the flag.
        if (!m_showingAds)
			return;
        Debug.Log("Hiding ads...");
        m_showingAds = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(kJavaClass))
            {
                jc.CallStatic("hideAds");
            }
        }
    }

    /// <summary>
    /// Returns an empty string for every key; the key is not read.
    /// </summary>
    public static string GetString(string key)
    {
        Debug.Log("iPhone-only: Getting string from BFGlib...");
        return string.Empty;
    }

    public static string GetNewsletterContent()
    {
        Debug.Log("iPhone-only: Getting newsletter signup content from BFGlib...");
        return string.Empty;
    }

    public static string GetFeedbackContent()
    {
        Debug.Log("iPhone-only: Getting feedback signup content from BFGlib...");
        return string.Empty;
    }

    /// <summary>
    /// Returns false for every key, so NewsletterSent and AlreadyRated start out false.
    /// </summary>
    public static bool GetBool(string key)
    {
        Debug.Log("iPhone-only: Getting bool...");
        return false;
    }

    /// <summary>
    /// Nothing is stored here, so a value survives only in the cache fields above, for the current
    /// session.
    /// </summary>
    public static void SetBool(string key, bool value)
    {
        Debug.Log("iPhone-only: Setting bool...");
    }

    /// <summary>
    /// Returns the same constant string on every call.
    /// </summary>
    public static string GetUDID()
    {
        Debug.Log("iPhone-only: Getting UDID...");
        return "0000000000000000000000000000000000000000";
    }

    public static string GetCurrentLanguage()
    {
        Debug.Log("iPhone-only: Getting current language...");
        return string.Empty;
    }

	/// <summary>
	/// The parameter is not read. Nothing happens while SkippableLockout.Active is true.
	/// </summary>
	public void ExitToTitleIfPossible(string ignoredParam)
	{		
		if (SkippableLockout.Active) return;
		
		// The exit goes ahead only when there is no current mode or the mode is "ingame"; any
		// other mode ignores the request.
		if (SystemGUI.GetCurrentMode() == null || SystemGUI.GetCurrentMode() == "ingame")
		{
			// The exit hook runs before the title scene node is loaded.
			SystemGUI.OnExitToTitle();
			Node.LoadNode(SystemGUI.GetTitleSceneName());
		}
	}
}
