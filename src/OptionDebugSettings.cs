/// <summary>
/// This object defines all the Option debug methods. Do not access this class directly - access via static fields.
/// </summary>
public class OptionDebugSettings : BuildSettings<OptionDebugSettings>
{
    [UnityEngine.SerializeField]
    protected bool m_useDebug = false;

    [UnityEngine.SerializeField]
    protected ActiveOptionSet[] m_activeSets = new ActiveOptionSet[0];

    /// <summary>
    /// Reads the asset's value each time, so it is false unless m_useDebug is ticked on that asset.
    /// </summary>
    public static bool UseDebugSettings
    {
        get
        {
            return OptionDebugSettings.Instance.m_useDebug;
        }
    }

    /// <summary>
    /// Returns the serialized array itself, not a copy; nothing here applies these sets or checks
    /// UseDebugSettings.
    /// </summary>
    public static ActiveOptionSet[] ActiveSets
    {
        get
        {
            return OptionDebugSettings.Instance.m_activeSets;
        }
    }
}
