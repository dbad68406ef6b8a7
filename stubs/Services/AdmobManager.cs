// Stand-in for the game's AdMob wrapper (AdmobManager): the banner is only a flag, no interstitial is ever due.
using UnityEngine;

public class AdmobManager : SingletonMonoBehaviour<AdmobManager>
{
	public bool _preAdsShow;

	public bool _bannerShown;
	public int _fullBannerChecks;

	public void Init() { Debug.Log("[Admob] init"); }

	public void SetBanner(bool value)
	{
		_bannerShown = value;
		Debug.Log("[Admob] banner " + (value ? "shown" : "hidden"));
	}

	public bool CheckFullBanner()
	{
		++_fullBannerChecks;
		return false;
	}
}
