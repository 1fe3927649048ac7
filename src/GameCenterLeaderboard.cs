/*
 * Turns a JSON object whose keys are leaderboard titles and values are leaderboard ids into a list
 * of leaderboard records, and formats a record for logging.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameCenterLeaderboard
{
	public string leaderboardId;
	public string title;

	public GameCenterLeaderboard( string leaderboardId, string title )
	{
		this.leaderboardId = leaderboardId;
		this.title = title;
	}

	public static List<GameCenterLeaderboard> fromJSON( string json )
	{
		var list = new List<GameCenterLeaderboard>();
		var hash = MiniJsonExtensions.hashtableFromJson( json );
		foreach( DictionaryEntry entry in hash )
			list.Add( new GameCenterLeaderboard( entry.Value as string, entry.Key as string ) );
		return list;
	}

	public override string ToString()
	{
		return string.Format( "<Leaderboard> leaderboardId: {0}, title: {1}", leaderboardId, title );
	}
}
