using System;
using UnityEngine;

/// <summary>
/// A ScriptableObject delegate class to handle GUI rects and styles to decouple them from game logic.
/// </summary>
public class UpsellScreenRects : ScriptableObject
{
	[Serializable]
	public class StyledRect
	{
		public Rect rect;
		public string style;
	}

	[Serializable]
	public class ProductRect : StyledRect
	{
		public Product product;
	}

	public ProductRect[] productRects;
	public StyledRect notNowRect;
	public StyledRect alreadyPaidRect;
	public StyledRect statusTextRect;
	public Rect waitIconRect;
}
