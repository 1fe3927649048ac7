using UnityEngine;

/// <summary>
/// What happens after a step of the game: its OptionSets are applied on the Profile layer, then its
/// node (if any) loads through black.
/// </summary>
public class ActionQueue : MonoBehaviour
{
	[SerializeField]
	protected OptionSet[] m_optionSets = new OptionSet[0];

	[SerializeField]
	protected string m_nodeName;

	[SerializeField]
	protected bool m_requiresCritical;

	protected bool m_critical;

	public bool RequiresCritical
	{
		get
		{
			return m_requiresCritical;
		}
	}

	/// <summary>
	/// The next run holds a SkippableLockout until it ends; the SceneLoader's own lockout then
	/// lasts until the node is loaded.
	/// </summary>
	public void MakeCritical()
	{
		m_critical = true;
	}

	public void StartActionQueue()
	{
		bool critical = m_critical;
		m_critical = false;
		if (critical)
		{
			SkippableLockout.Add();
		}

		OptionManager.StartBatching();
		foreach (OptionSet os in m_optionSets)
		{
			OptionManager.Add(os, OptionLayer.Profile);
		}
		OptionManager.EndBatching();

		if (!string.IsNullOrEmpty(m_nodeName))
		{
			SceneLoader.LoadSceneThroughBlack(m_nodeName);
		}

		if (critical)
		{
			SkippableLockout.Subtract();
		}
	}
}
