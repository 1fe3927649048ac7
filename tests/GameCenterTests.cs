/*
 * Tests of GameCenterx: how its Status moves through the first frames and the sign-in events,
 * logging of achievements on sign-in, no event reaching it once its object is gone, and the JSON
 * readers for leaderboards and players.
 */
using UnityEngine;
using Xunit;

public class GameCenterTests : EngineTest
{
	[Fact]
	public void Status_IsIndeterminateAfterStart_AvailableAfterSignIn_UnavailableAfterAFailureOrLogout()
	{
		Host.Spawn<GameCenterx>("Game Center");

		// The first frame leaves the status Indeterminate, and sign-in is complete only after the
		// second.
		Host.RunFrame();
		Assert.Equal(GameCenterx.Availability.Indeterminate, GameCenterx.Status);
		Host.RunFrame();
		Assert.Equal(GameCenterx.Availability.Available, GameCenterx.Status);
		Raise(typeof(GameCenterManager), "playerLoggedOut");
		Assert.Equal(GameCenterx.Availability.Unavailable, GameCenterx.Status);
		// An authentication followed at once by a failure leaves the status Unavailable.
		Raise(typeof(GameCenterManager), "playerAuthenticated");
		Raise(typeof(GameCenterManager), "playerFailedToAuthenticate", "cancelled");
		Assert.Equal(GameCenterx.Availability.Unavailable, GameCenterx.Status);
	}

	[Fact]
	public void SignIn_FetchesAndLogsTheAchievementList_WhenAsked()
	{
		Host.Spawn<GameCenterx>("Game Center", "m_logAchievementListOnAuth", true);

		Host.RunFrames(3);

		Assert.True(Logged("GameCenter fetched metadata for 0 achievements"));
	}

	[Fact]
	public void NoEventReachesIt_AfterItsObjectIsDestroyed()
	{
		GameCenterx gameCenter = Host.Spawn<GameCenterx>("Game Center");
		Host.RunFrames(2);

		// Destroy takes effect only at the end of a frame, so RunFrame must run before the event
		// is raised.
		Object.Destroy(gameCenter.gameObject);
		Host.RunFrame();
		Raise(typeof(GameCenterManager), "playerLoggedOut");

		// Status is still Available from before, so the logout event had no effect.
		Assert.Equal(GameCenterx.Availability.Available, GameCenterx.Status);
	}

	[Fact]
	public void FromJSON_ReadsLeaderboardsByTitle_AndPlayersWithMissingKeysLeftEmpty()
	{
		// Leaderboards are read from a JSON object whose keys are titles and whose values are ids.
		var boards = GameCenterLeaderboard.fromJSON("{\"High Scores\": \"board.high\"}");
		var players = GameCenterPlayer.fromJSON("[{\"playerId\": \"G:1\", \"alias\": \"Ann\", \"isFriend\": true}, {\"alias\": \"Bob\"}]");

		Assert.Equal("board.high", boards[0].leaderboardId);
		Assert.Equal("High Scores", boards[0].title);
		Assert.Equal("G:1", players[0].playerId);
		Assert.True(players[0].isFriend);
		Assert.Equal("Bob", players[1].alias);
		// The second player has no playerId or isFriend key, so it gets null and false.
		Assert.Null(players[1].playerId);
		Assert.False(players[1].isFriend);
	}
}
