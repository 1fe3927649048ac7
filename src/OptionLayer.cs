/// <summary>
/// Where an OptionSet was added. Of sets with equal priority, the higher layer is the one in force.
/// </summary>
public enum OptionLayer
{
	Build,
	Global,
	Profile
}
