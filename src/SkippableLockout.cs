/// <summary>
/// Counts the holders of a lockout: while any holds it, skippable actions (leaving a screen, going
/// to the title) wait. Each Add is paired with a Subtract.
/// </summary>
public static class SkippableLockout
{
	private static int s_count;

	public static bool Active
	{
		get
		{
			return s_count > 0;
		}
	}

	public static void Add()
	{
		++s_count;
	}

	public static void Subtract()
	{
		--s_count;
	}
}
