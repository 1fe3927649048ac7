/*
 * Exposes sideloading options through static read-only accessors, all backed by one asset loaded
 * lazily from the Build Settings folder in Resources.
 */
using UnityEngine;

public class SideloadSettings : ScriptableObject
{
	protected static SideloadSettings m_instance;

	protected static SideloadSettings Instance
	{
		get
		{
			// The asset is loaded once on first access and cached; if it is missing, a fresh
			// instance with default field values is cached instead, so later reads don't retry the
			// load.
			if (m_instance == null)
			{
				m_instance = Resources.Load("Build Settings/" + kSideloadSettingsFile, typeof(SideloadSettings)) as SideloadSettings;
				if (!m_instance)
				{
					Debug.LogError("Could not find SideloadSettings in Resources! Default values used all around!");
					m_instance = ScriptableObject.CreateInstance<SideloadSettings>();
				}
			}
			return m_instance;
		}
	}


	[SerializeField] protected bool m_enableSideloading;
	public static bool EnableSideloading
	{
		get { return Instance.m_enableSideloading; }
	}

	[SerializeField] protected string m_rootURL;
	public static string RootURL
	{
		get { return Instance.m_rootURL; }
	}
	

	[SerializeField] protected string[] m_gameInitPrefabNames;
	public static string[] GameInitPrefabNames
	{
		get { return Instance.m_gameInitPrefabNames; }
	}
	
	[SerializeField] protected string m_gameInitBundleName;
	public static string GameInitBundleName
	{
		get { return Instance.m_gameInitBundleName; }
	}


	[SerializeField] protected string[] m_sceneBundleNames;
	public static string[] SceneBundleNames
	{
		get { return Instance.m_sceneBundleNames; }
	}


	/// <summary>
	/// Asset name appended to the Build Settings path.
	/// </summary>
	public const string kSideloadSettingsFile = "SideloadSettings";
}
