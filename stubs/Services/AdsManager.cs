// Stand-in for the game's rewarded/interstitial ad wrapper (AdsManager): a rewarded ad "plays" for a few frames and
// reports watched; an interstitial shows for 1 s of game time, then closes. Calls are logged and counted for tests.
using System;
using System.Collections;
using UnityEngine;

public class AdsManager : SingletonMonoBehaviour<AdsManager>
{
	public bool _isAdShow;
	public bool _isAdPlayng;
	public bool _adColonyFullBannerShow;

	public int _rewardedShown;
	public int _fullBannerRequests;

	public void Init() { Debug.Log("[Ads] init"); }

	public bool GetAdReady() { return true; }

	public void ShowAds(Action<bool> onResult)
	{
		++_rewardedShown;
		Debug.Log("[Ads] rewarded ad shown");
		StartCoroutine(PlayRewarded(onResult));
	}

	// Like a real ad the answer comes later, after the popup that asked for it has closed.
	IEnumerator PlayRewarded(Action<bool> onResult)
	{
		_isAdPlayng = true;
		yield return null;
		yield return null;
		_isAdPlayng = false;
		onResult(true);
	}

	public bool ShowFullBanner(bool value = false)
	{
		++_fullBannerRequests;
		Debug.Log("[Ads] interstitial shown");
		_adColonyFullBannerShow = true;
		StartCoroutine(CloseFullBanner());
		return true;
	}

	IEnumerator CloseFullBanner()
	{
		yield return new WaitForSeconds(1f);
		_adColonyFullBannerShow = false;
		Debug.Log("[Ads] interstitial closed");
	}
}
