/*
 * Caches in-app purchase products, each pairing a product ID with a coin reward and a formatted
 * price, in a static list or a per-component list.
 */
using System.Collections.Generic;
using UnityEngine;


public class CachedIABInventory
{
	public static List<CachedIABInventory> IABInventory = new List<CachedIABInventory>();
	
	public CachedIABInventory( string InProductID, int InCoinReward, string InFormattedPrice )
	{
		ProductID = InProductID;
		CoinReward = InCoinReward;
		FormattedPrice = InFormattedPrice;
	}
	
    public string ProductID;
	
	public int CoinReward;
	
	public string FormattedPrice;
	
	public bool IsProductID( string InProductID )
	{
		// Uses an ordinal, case-sensitive string comparison.
		return InProductID == ProductID;
	}
}

public class GoogleIAP : MonoBehaviour {
	public List<CachedIABInventory> IABInventory = new List<CachedIABInventory>();
}
