using UnityEngine;

/// <summary>
/// ScriptableObject derivative which decides and implements what happens to the game state when the product is purchased.
/// </summary>
public class Product : ScriptableObject
{
	[SerializeField] protected OptionSet[] m_appliedOptionSets = new OptionSet[0];
	public StoreItem StoreItem
	{ get; set; }

	/// <summary>
	/// Applies the product.
	/// </summary>
	public virtual void ApplyProduct()
	{
		OptionManager.StartBatching();
		foreach(OptionSet os in m_appliedOptionSets)
		{ OptionManager.Add(os, OptionLayer.Global); }
		OptionManager.EndBatching();
	}
	
	public virtual void RemoveProduct()
	{
		OptionManager.StartBatching();
		foreach (OptionSet os in m_appliedOptionSets)
		{ OptionManager.Remove(os, OptionLayer.Global); }
		OptionManager.EndBatching();
	}
	
	public virtual void Purchase()
	{
		if(!StoreItem)
		{
			Debug.LogError("There is no active store or it doesn't support this product");
			return;
		}
		Store.ActiveStore.Purchase(StoreItem);
	}
}
