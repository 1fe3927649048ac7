/*
 * ScriptableObject holding BFGLib switches, exposed through static read-only properties that all
 * go through a lazily loaded singleton. The asset is looked up under Resources at "Build
 * Settings/BFGLibSettings". If it is missing, an error is logged and a fresh in-memory instance is
 * used, so both flags read false and SupportUrl reads null.
 */
using UnityEngine;

public class BFGLibSettings : ScriptableObject
{
    public const string kBFGLibSettingsFile = "BFGLibSettings";

    protected static BFGLibSettings m_instance;

    protected static BFGLibSettings Instance
    {
        get
        {
            // Unity's overloaded == is used here, so a destroyed instance also counts as null and
            // triggers a reload.
            if (m_instance == null)
            {
                m_instance = Resources.Load("Build Settings/" + kBFGLibSettingsFile, typeof(BFGLibSettings)) as BFGLibSettings;
                if (!m_instance)
                {
                    Debug.LogError("Could not find BFGLibSettings in Resources! Default values used all around!");
                    m_instance = CreateInstance<BFGLibSettings>();
                }
            }
            return m_instance;
        }
    }

    [SerializeField]
    protected bool m_enableBFGLib = false;

    public static bool EnableBFGLib
    {
        get
        { 
            return Instance.m_enableBFGLib;
        }
    }

    [SerializeField]
    protected bool m_disableAds = false;

	public static bool DisableAds
	{
		get
		{
			return Instance.m_disableAds;
		}
	}

    [SerializeField]
    protected string m_supportUrl;

    public static string SupportUrl
    {
        get
        {
            return Instance.m_supportUrl;
        }
    }
}
