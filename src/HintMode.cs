/// <summary>
/// Whether a hint request would skip the puzzle now.
/// </summary>
public enum HintMode
{
	SKIP,
	CANTSKIP
}
