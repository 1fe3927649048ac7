/*
 * Tracks whether Game Center can be used and logs its callbacks. Start attaches handlers to the
 * manager's events, resets the shared Status to Indeterminate and asks for authentication only
 * when Game Center is available. The authentication, failure and logout handlers then set Status
 * to Available or Unavailable. OnDestroy detaches every handler Start attached. When Game Center
 * is unavailable, Start logs that and leaves Status at Indeterminate.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameCenterx : MonoBehaviour
{
	/// <summary>
	/// When true, a successful authentication also requests achievement metadata, and
	/// FetchedMetadata logs each entry.
	/// </summary>
	[SerializeField]
	private bool m_logAchievementListOnAuth;

	
	public enum Availability
	{
		Indeterminate,
		Available,
		Unavailable
	}

	/// <summary>
	/// Static, so every instance shares one value, and each instance's Start resets it to
	/// Indeterminate.
	/// </summary>
	public static Availability Status { get; private set; }
	
	
	void Start()
	{
		// Listen to all game center events
		GameCenterManager.playerAuthenticated += PlayerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate += PlayerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut += PlayerLoggedOut;
		GameCenterManager.achievementMetadataLoaded += FetchedMetadata;
		GameCenterManager.retrieveAchievementMetadataFailed += FailedFetchedMetadata;
		GameCenterManager.reportAchievementFailed += AchievementReportFailed;
		GameCenterManager.reportAchievementFinished += AchievementReportFinished;

		// Authenticate
		Status = Availability.Indeterminate;
		// The handlers are attached above before this request, so they are already in place when
		// the authentication result is raised.
		if( GameCenterBinding.isGameCenterAvailable() )
		{
			Debug.Log( "GameCenter: Authenticating ..." );
			GameCenterBinding.authenticateLocalPlayer();
		}
		else
		{
			Debug.Log( "GameCenter is unavailable" );
		}
	}

	
	/// <summary>
	/// The events are static, so handlers left attached would keep calling into this destroyed
	/// component.
	/// </summary>
	void OnDestroy()
	{
		GameCenterManager.playerAuthenticated -= PlayerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate -= PlayerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut -= PlayerLoggedOut;
		GameCenterManager.achievementMetadataLoaded -= FetchedMetadata;
		GameCenterManager.retrieveAchievementMetadataFailed -= FailedFetchedMetadata;
		GameCenterManager.reportAchievementFailed -= AchievementReportFailed;
		GameCenterManager.reportAchievementFinished -= AchievementReportFinished;
	}

	#region GameCenter Events

	private void PlayerAuthenticated()
	{
		Debug.Log( "GameCenter authenticated player" );
		Status = Availability.Available;

		if( m_logAchievementListOnAuth )
			GameCenterBinding.retrieveAchievementMetadata();
	}

	private void PlayerFailedToAuthenticate( string message )
	{
		Debug.LogWarning( "GameCenter authentication failed: " + message );
		Status = Availability.Unavailable;
	}

	private void PlayerLoggedOut()
	{
		Debug.Log( "Player logged out of GameCenter" );
		// A logout sets Unavailable rather than Indeterminate, and only a new playerAuthenticated
		// event sets Available again.
		Status = Availability.Unavailable;
	}

	private void FailedFetchedMetadata( string message )
	{
		Debug.LogWarning( "GameCenter failed fetch achievement data: " + message );
	}

	private void FetchedMetadata( List<GameCenterAchievementMetadata> data )
	{
		Debug.Log( "GameCenter fetched metadata for " + data.Count + " achievements" );
		foreach( var achievement in data )
			Debug.Log( achievement.ToString() );
	}

	private void AchievementReportFailed( string message )
	{
		Debug.LogWarning( "Failed to report achievement: " + message );
	}

	private void AchievementReportFinished( string message )
	{
		Debug.Log( "Achievement reported successfully: " + message );
	}

	#endregion
}
