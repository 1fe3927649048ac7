/*
 * Pairs a store SKU with the Product it grants; HasSku builds a matching predicate for array
 * searches.
 */
using System;
using UnityEngine;

public class StoreItem : ScriptableObject
{
	[SerializeField]
	protected string m_sku;
	public string Sku
	{
		get { return m_sku; }
	}

	[SerializeField]
	protected Product m_product;
	public Product Product
	{
		get { return m_product; }
	}

	public static Predicate<StoreItem> HasSku(string sku)
	{
		return i => i.Sku == sku;
	}
}
