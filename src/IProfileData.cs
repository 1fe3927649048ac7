/// <summary>
/// Data kept in each user profile, as lines in its own file.
/// </summary>
public interface IProfileData
{
	string[] SaveToStrings();
	void LoadFromStrings(string[] data);
	string FileName { get; }
}
