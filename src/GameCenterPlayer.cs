/*
 * Turns a JSON array of player objects into player records, copying only the keys each object
 * contains and leaving absent fields at null or false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameCenterPlayer
{
	public string playerId;
	public string alias;
	public bool isFriend;

	public GameCenterPlayer( Hashtable ht )
	{
		if( ht.Contains( "playerId" ) )
			playerId = ht["playerId"] as string;

		if( ht.Contains( "alias" ) )
			alias = ht["alias"] as string;

		// This direct cast throws if isFriend is present but not a boolean, unlike the as casts
		// above, which yield null.
		if( ht.Contains( "isFriend" ) )
			isFriend = (bool)ht["isFriend"];
	}

	public static List<GameCenterPlayer> fromJSON( string json )
	{
		var list = new List<GameCenterPlayer>();
		var arrayList = MiniJsonExtensions.arrayListFromJson( json );
		// The foreach casts each array element to Hashtable, so an element that is not a JSON
		// object throws instead of being skipped.
		foreach( Hashtable hash in arrayList )
			list.Add( new GameCenterPlayer( hash ) );
		return list;
	}

	public override string ToString()
	{
		return string.Format( "<Player> playerId: {0}, alias: {1}, isFriend: {2}", playerId, alias, isFriend );
	}
}
