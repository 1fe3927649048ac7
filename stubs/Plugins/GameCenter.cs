// Stand-in for the Game Center plug-in (a sign-in service): it is available, signs a local player in
// on a later frame, and has no achievement metadata.
using System;
using System.Collections.Generic;

public class GameCenterAchievementMetadata
{
	public string identifier;
	public string title;
	public string description;
	public int maximumPoints;

	public override string ToString()
	{
		return string.Format("<AchievementMetadata> identifier: {0}, title: {1}, description: {2}, maximumPoints: {3}", identifier, title, description, maximumPoints);
	}
}

public static class GameCenterManager
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action playerLoggedOut;
	public static event Action<List<GameCenterAchievementMetadata>> achievementMetadataLoaded;
	public static event Action<string> retrieveAchievementMetadataFailed;
	public static event Action<string> reportAchievementFailed;
	public static event Action<string> reportAchievementFinished;

	internal static void AnswerAuthentication()
	{
		if (playerAuthenticated != null)
			playerAuthenticated();
	}

	internal static void AnswerAchievementMetadata()
	{
		if (achievementMetadataLoaded != null)
			achievementMetadataLoaded(new List<GameCenterAchievementMetadata>());
	}
}

public static class GameCenterBinding
{
	public static bool isGameCenterAvailable()
	{
		// Fixed at true here; the plug-in asks the device whether Game Center is supported.
		return true;
	}

	public static void authenticateLocalPlayer()
	{
		// Here sign-in always succeeds a frame later, so playerFailedToAuthenticate is never
		// raised.
		NativeCallbacks.Later(GameCenterManager.AnswerAuthentication);
	}

	public static void retrieveAchievementMetadata()
	{
		NativeCallbacks.Later(GameCenterManager.AnswerAchievementMetadata);
	}
}
