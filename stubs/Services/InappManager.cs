// Stand-in for the game's in-app purchase wrapper (InappManager over the store): the store lists no products (no
// prices), and every purchase answers unpaid, so nothing is granted.
using System.Collections.Generic;
using UnityEngine;

public class InappManager : SingletonMonoBehaviour<InappManager>
{
	public readonly List<PURCHASE_KIND> _unpaidPurchases = new List<PURCHASE_KIND>();

	// The store answers at once, so the shop refreshes as on the store's "initialized" callback.
	public void Init()
	{
		Debug.Log("[IAP] init");
		if (UIShop.Instance != null)
			UIShop.Instance.RefreshPrice();
	}

	public List<PRODUCT_INFO> LogMetaData()
	{
		return new List<PRODUCT_INFO>();
	}

	public void InappPurchase(PURCHASE_KIND kind)
	{
		_unpaidPurchases.Add(kind);
		Debug.Log("[IAP] purchase " + kind + ": unpaid");
	}
}
