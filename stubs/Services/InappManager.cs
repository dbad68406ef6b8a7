// Stand-in for the game's in-app purchase wrapper (InappManager over the store): the store lists the shop's
// products, and every purchase answers unpaid, so nothing is granted.
using System.Collections.Generic;
using UnityEngine;

public class InappManager : SingletonMonoBehaviour<InappManager>
{
	static readonly string[,] Products = {
		{ "solhint5", "1,000" }, { "solhint25", "4,000" }, { "solundo5", "1,000" }, { "solundo25", "4,000" },
		{ "solshuffle5", "2,000" }, { "solshuffle25", "7,000" }, { "solspecial", "9,900" }, { "solnewnoads", "5,000" } };

	public readonly List<PURCHASE_KIND> _unpaidPurchases = new List<PURCHASE_KIND>();

	// The store answers at once, so the shop gets its prices as on the store's "initialized" callback.
	public void Init()
	{
		Debug.Log("[IAP] init");
		if (UIShop.Instance != null)
			UIShop.Instance.RefreshPrice();
	}

	public List<PRODUCT_INFO> LogMetaData()
	{
		List<PRODUCT_INFO> list = new List<PRODUCT_INFO>();
		for (int i = 0; i < Products.GetLength(0); ++i)
			list.Add(new PRODUCT_INFO { _id = Products[i, 0], _priceString = "KRW " + Products[i, 1] });
		return list;
	}

	public void InappPurchase(PURCHASE_KIND kind)
	{
		_unpaidPurchases.Add(kind);
		Debug.Log("[IAP] purchase " + kind + ": unpaid");
	}
}
