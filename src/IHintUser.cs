/// <summary>
/// Something the hint button can serve: a puzzle that fills a hint meter and can be skipped.
/// </summary>
public interface IHintUser
{
	bool HelpAvailable { get; }
	float HintFillFactor { get; set; }
	HintMode GetHintMode();
	HintUsageMode OnHintRequest();
	void OnHelpRequest();
	void Skip();
}
