// Stand-in for the game's AdMob wrapper (AdmobManager): the banner is only a flag. The game's pacing of interstitials is
// kept here (CheckFullBanner); the ad itself is AdsManager's.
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

	// Every _fullBannerCheckCount-th deal or retry is due; never for a no-ads profile; a deal right after the ad of a
	// mode change (_preAdsShow) counts as one just after an ad.
	public bool CheckFullBanner()
	{
		if (_preAdsShow)
		{
			_preAdsShow = false;
			_fullBannerChecks = 0;
			return false;
		}
		if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner || ++_fullBannerChecks < SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._fullBannerCheckCount)
			return false;
		_fullBannerChecks = 0;
		return true;
	}
}
