using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Translates texts through the Resources text asset "LocalText": one "source&lt;TAB&gt;translation"
/// per line, read once. A text without a translation is returned as it is.
/// </summary>
public static class LocalText
{
	public const string kResourceName = "LocalText";

	private static Dictionary<string, string> s_translations;

	public static string Get(string text)
	{
		if (s_translations == null)
		{
			s_translations = new Dictionary<string, string>();
			TextAsset asset = Resources.Load(kResourceName, typeof(TextAsset)) as TextAsset;
			if (asset)
			{
				foreach (string line in asset.text.Split('\n'))
				{
					string[] pair = line.TrimEnd('\r').Split('\t');
					if (pair.Length == 2)
					{
						s_translations[pair[0]] = pair[1];
					}
				}
			}
		}
		string translation;
		if (text != null && s_translations.TryGetValue(text, out translation))
		{
			return translation;
		}
		return text;
	}
}
