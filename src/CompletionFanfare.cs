using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the completion effect: shows m_effect for m_duration seconds. Go returns that Coroutine,
/// or null when there is no fanfare.
/// </summary>
[AddComponentMenu("")]
public class CompletionFanfare : MonoBehaviour
{
	private static CompletionFanfare s_instance;

	public static Coroutine Go()
	{
		if (s_instance == null)
		{
			return null;
		}
		return s_instance.StartCoroutine(s_instance.Play());
	}

	[SerializeField]
	protected GameObject m_effect;

	[SerializeField]
	protected float m_duration = 2f;

	IEnumerator Play()
	{
		m_effect.SetActiveRecursively(true);
		yield return new WaitForSeconds(m_duration);
		m_effect.SetActiveRecursively(false);
	}

	void Awake()
	{
		if (s_instance != null)
		{
			Debug.LogWarning("Multiple instances of CompletionFanfare");
			return;
		}
		s_instance = this;
	}
}
