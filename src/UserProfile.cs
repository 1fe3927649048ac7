using System.Collections.Generic;
using System.IO;

/// <summary>
/// A named player profile: a folder under Paths.GameAppDataPath holding one file per registered
/// IProfileData.
/// </summary>
public class UserProfile
{
	// Keyed by file name, so a data object registered again (a new OptionManager) replaces the old.
	protected static Dictionary<string, IProfileData> s_data = new Dictionary<string, IProfileData>();

	public static void RegisterData(IProfileData data)
	{
		s_data[data.FileName] = data;
	}

	public UserProfile(string name)
	{
		Name = name;
	}

	public string Name { get; protected set; }

	public string FolderPath
	{
		get
		{
			return Path.Combine(Paths.GameAppDataPath, Name);
		}
	}

	public void Save()
	{
		Directory.CreateDirectory(FolderPath);
		foreach (IProfileData data in s_data.Values)
		{
			File.WriteAllLines(Path.Combine(FolderPath, data.FileName), data.SaveToStrings());
		}
	}

	/// <summary>
	/// Data with no file yet loads as empty.
	/// </summary>
	public void Load()
	{
		foreach (IProfileData data in s_data.Values)
		{
			string path = Path.Combine(FolderPath, data.FileName);
			data.LoadFromStrings(File.Exists(path) ? File.ReadAllLines(path) : new string[0]);
		}
	}
}
