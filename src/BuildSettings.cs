using UnityEngine;

/// <summary>
/// Base of the settings assets that a build carries in Resources under "Build Settings/", one per
/// settings type, named after it. Derived classes read their values through Instance.
/// </summary>
public class BuildSettings<T> : ScriptableObject where T : BuildSettings<T>
{
	protected static T m_instance;

	protected static T Instance
	{
		get
		{
			// Loaded once. If the asset is missing, an in-memory default is cached, so the error is
			// logged only once.
			if (m_instance == null)
			{
				m_instance = Resources.Load("Build Settings/" + typeof(T).Name, typeof(T)) as T;
				if (!m_instance)
				{
					Debug.LogError("Could not find " + typeof(T).Name + " in Resources! Default values used all around!");
					m_instance = CreateInstance<T>();
				}
			}
			return m_instance;
		}
	}
}
