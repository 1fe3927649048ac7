/// <summary>
/// Whether a hint request used up a hint.
/// </summary>
public enum HintUsageMode
{
	CONSUME,
	FREE
}
