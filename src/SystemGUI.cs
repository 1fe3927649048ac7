using UnityEngine;

/// <summary>
/// The GUI mode (null, or "ingame" during play, as set by whoever opens a mode) and the scaling of
/// GUI laid out for the 1024x768 design size.
/// </summary>
public static class SystemGUI
{
	public const string kTitleSceneName = "Title";
	public const float kDesignWidth = 1024f;
	public const float kDesignHeight = 768f;

	private static string s_mode;

	public static string GetCurrentMode()
	{
		return s_mode;
	}

	public static void OpenMode(string mode)
	{
		s_mode = mode;
	}

	public static void OnExitToTitle()
	{
		s_mode = null;
	}

	public static string GetTitleSceneName()
	{
		return kTitleSceneName;
	}

	public static Vector2 ResolutionRatio
	{
		get
		{
			return new Vector2(Screen.width / kDesignWidth, Screen.height / kDesignHeight);
		}
	}

	public static Matrix4x4 AdjustedMatrix
	{
		get
		{
			Vector2 ratio = ResolutionRatio;
			return Matrix4x4.Scale(new Vector3(ratio.x, ratio.y, 1f));
		}
	}
}
