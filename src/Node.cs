using UnityEngine;

/// <summary>
/// A node of the game's flow is a scene; loading a node loads that scene.
/// </summary>
public static class Node
{
	public static void LoadNode(string name)
	{
		Application.LoadLevel(name);
	}
}
