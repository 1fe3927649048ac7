/*
 * Build setting holding ReviewEnabled, which is read statically through the base class's shared
 * Instance.
 */
using UnityEngine;

public class EtceteraSettings : BuildSettings<EtceteraSettings>
{
	[SerializeField]
	protected bool m_reviewEnabled = false;

	public static bool ReviewEnabled
	{
		get
		{
			return Instance.m_reviewEnabled;
		}
	}
}
