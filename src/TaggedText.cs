using System;
using UnityEngine;

/// <summary>
/// A serialized text that is shown translated: Text goes through LocalText.
/// </summary>
[Serializable]
public class TaggedText
{
	[SerializeField]
	protected string m_text;

	public string Text
	{
		get
		{
			return LocalText.Get(m_text);
		}
	}
}
