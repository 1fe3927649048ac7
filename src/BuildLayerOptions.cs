using UnityEngine;

/// <summary>
/// The OptionSets that this build adds on the Build layer at start-up.
/// </summary>
public class BuildLayerOptions : BuildSettings<BuildLayerOptions>
{
	[SerializeField]
	protected OptionSet[] m_optionSets = new OptionSet[0];

	public static OptionSet[] OptionSets
	{
		get
		{
			return Instance.m_optionSets;
		}
	}
}
