using UnityEngine;

/// <summary>
/// A value set by OptionSets through the OptionManager. ReEvaluate takes the value that the sets in
/// force give it.
/// </summary>
public abstract class Option : ScriptableObject
{
	public abstract void ReEvaluate();
}
