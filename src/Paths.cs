using UnityEngine;

/// <summary>
/// Where the game keeps its files.
/// </summary>
public static class Paths
{
	public static string GameAppDataPath
	{
		get
		{
			return Application.persistentDataPath;
		}
	}
}
