using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the whole screen to or from a colour over m_fadeTime. Each fade returns its Coroutine, so
/// callers can yield until it ends; without a fader it returns null.
/// </summary>
[AddComponentMenu("")]
public class FullscreenFader : MonoBehaviour
{
	private static FullscreenFader s_instance;

	public static Coroutine FadeToBlack()
	{
		return Fade(Color.black, 0f, 1f);
	}

	public static Coroutine FadeFromBlack()
	{
		return Fade(Color.black, 1f, 0f);
	}

	public static Coroutine FadeToWhite()
	{
		return Fade(Color.white, 0f, 1f);
	}

	public static Coroutine FadeFromWhite()
	{
		return Fade(Color.white, 1f, 0f);
	}

	protected static Coroutine Fade(Color color, float from, float to)
	{
		if (s_instance == null)
		{
			return null;
		}
		return s_instance.StartCoroutine(s_instance.Run(color, from, to));
	}

	[SerializeField]
	protected float m_fadeTime = 0.5f;

	protected Color m_color;

	IEnumerator Run(Color color, float from, float to)
	{
		m_color = color;
		for (float t = 0f; t < m_fadeTime; t += Time.deltaTime)
		{
			m_color.a = from + (to - from) * t / m_fadeTime;
			yield return null;
		}
		m_color.a = to;
	}

	void Awake()
	{
		if (s_instance != null)
		{
			Debug.LogWarning("Multiple instances of FullscreenFader");
			return;
		}
		s_instance = this;
	}

	void OnGUI()
	{
		if (m_color.a > 0f)
		{
			GUI.color = m_color;
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Texture2D.whiteTexture);
		}
	}
}
