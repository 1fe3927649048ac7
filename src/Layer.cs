using UnityEngine;

/// <summary>
/// Input goes to one layer at a time; objects on other layers ignore it.
/// </summary>
public static class Layer
{
	public static int CurrentInputLayer { get; set; }

	public static bool IsInputLayer(GameObject go)
	{
		return go.layer == CurrentInputLayer;
	}
}
