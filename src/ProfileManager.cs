/// <summary>
/// Holds the current profile; making a profile current loads it.
/// </summary>
public static class ProfileManager
{
	private static UserProfile s_currentProfile;

	public static UserProfile CurrentProfile
	{
		get
		{
			return s_currentProfile;
		}
		set
		{
			s_currentProfile = value;
			if (value != null)
			{
				value.Load();
			}
		}
	}
}
