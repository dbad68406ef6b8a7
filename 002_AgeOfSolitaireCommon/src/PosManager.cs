/*
 * Lays out the game's UI when Init is called, based on two flags read from GameManager: whether
 * the banner is shown (the inverse of _playData._isNoBanner) and _isIphoneX. The two flags select
 * one of four layouts, each a set of fixed localPosition vectors and top/bottom anchor offsets
 * written into the referenced objects, with ResetAnchors called on each widget after its pair is
 * set. The banner layouts also turn on the ad backing object and the AdmobManager banner, and the
 * no-banner layouts turn both off. After that, IngameUIController is asked to reposition and
 * resize the village view, and the bottom button row is placed by _isIphoneX alone.
 */
using UnityEngine;

/// <summary>
/// Singleton holding serialized references to every object it moves; Init dereferences them without
/// null checks, although _ageClearObj and _adBackWidget are touched only in the banner layouts.
/// </summary>
public class PosManager : SingletonMonoBehaviour<PosManager> {

	/// <summary>
	/// Top-row widgets re-anchored in all four layouts, e.g. _score sits at -52..-18 with neither
	/// flag, -92..-58 with only _isIphoneX, -154..-120 with only the banner and -252..-218 with
	/// both.
	/// </summary>
	public UIWidget _config;
	public UIWidget _doubleTime;
	public UIWidget _score;
	public UIWidget _time;
	public UIWidget _eventPause;
	public UIWidget _pause;
	public UIWidget _help;
	public UIWidget _eventHeart;
	public UIWidget _cheat;

	public UIWidget _ageTitle;
	public UIWidget _eventTitle;
	public UIWidget _goodJob;

	public UIWidget _ageScroll;
	public UIWidget _leftArrow;
	public UIWidget _rightArrow;
	public UIWidget _winningObj;

	/// <summary>
	/// Moved by setting localPosition directly rather than through anchors.
	/// </summary>
	public Transform _villagePanel;
	public Transform _bonusBalloon;

	public Transform _scrollObj;
	public Transform _resultpanel;
	public Transform _reviewPanel;
	public Transform _resultCard;
	public Transform _pausePanel;
	public Transform _ageClearObj;
	public Transform _fireWork;

	/// <summary>
	/// _adBack is toggled as a whole GameObject, while _adBackWidget is disabled in the _isIphoneX
	/// banner layout and enabled and anchored in the other banner layout.
	/// </summary>
	public GameObject _adBack;
	public UIWidget _adBackWidget;

	/// <summary>
	/// Bottom-row buttons that Init always gives one shared anchor band, whatever the banner state.
	/// </summary>
	public UIWidget _adsPoint;
	public UIWidget _fbLike;
	public UIWidget _ranking;
	public UIWidget _shop;
	public UIWidget _review;

	/// <summary>
	/// Only forwards to the singleton base; no layout happens until Init.
	/// </summary>
	protected override void Awake() {
		base.Awake();
	}

	/// <summary>
	/// Flags are read afresh on each call and every value written is absolute, so repeated calls do
	/// not stack offsets. The no-banner branch never writes _ageClearObj or _adBackWidget, so those
	/// keep whatever an earlier call set.
	/// </summary>
	public void Init() {

		// Banner path: panels take positions offset from the no-banner ones below, e.g.
		// _resultCard at y 326 instead of 380 and _scrollObj at 432 instead of 382.
		if (!SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner) {
			_scrollObj.localPosition = new Vector3(0, 432, 0);
			_resultpanel.localPosition = new Vector3(0, -100, 0);
			_reviewPanel.localPosition = new Vector3(0, -100, 0);
			_resultCard.localPosition = new Vector3(0, 326, 0);
			_pausePanel.localPosition = new Vector3(0, -50, 0);
			_fireWork.localPosition = new Vector3(34.0f, -40.0f, 121.6f);

			// Spans -157..-57 here against -57..43 without the banner: the same 100-unit height,
			// 100 lower.
			_winningObj.bottomAnchor.absolute = -157;
			_winningObj.topAnchor.absolute = -57;
			_winningObj.ResetAnchors();

			// _isIphoneX drops the top widgets further on top of the banner shift, e.g. _config at
			// -261..-215 instead of -163..-115, and raises _ageClearObj to 680 and _bonusBalloon
			// to 950.
			if (SingletonMonoBehaviour<GameManager>.Instance._isIphoneX) {
				_ageClearObj.localPosition = new Vector3(0, 680, 0);
				_villagePanel.localPosition = new Vector3(0, -200, 0);
				_bonusBalloon.localPosition = new Vector3(0, 950, 0);

				_config.bottomAnchor.absolute = -261;
				_config.topAnchor.absolute = -215;
				_config.ResetAnchors();

				_score.bottomAnchor.absolute = -252;
				_score.topAnchor.absolute = -218;
				_score.ResetAnchors();

				_doubleTime.bottomAnchor.absolute = -255;
				_doubleTime.topAnchor.absolute = -215;
				_doubleTime.ResetAnchors();

				_eventHeart.bottomAnchor.absolute = -290;
				_eventHeart.topAnchor.absolute = -190;
				_eventHeart.ResetAnchors();

				_time.bottomAnchor.absolute = -296;
				_time.topAnchor.absolute = -256;
				_time.ResetAnchors();

				_eventPause.bottomAnchor.absolute = -259;
				_eventPause.topAnchor.absolute = -211;
				_eventPause.ResetAnchors();

				_pause.bottomAnchor.absolute = -261;
				_pause.topAnchor.absolute = -213;
				_pause.ResetAnchors();

				_cheat.bottomAnchor.absolute = -344;
				_cheat.topAnchor.absolute = -312;
				_cheat.ResetAnchors();

				_help.bottomAnchor.absolute = -261;
				_help.topAnchor.absolute = -213;
				_help.ResetAnchors();

				_leftArrow.bottomAnchor.absolute = -416;
				_leftArrow.topAnchor.absolute = -364;
				_leftArrow.ResetAnchors();

				_rightArrow.bottomAnchor.absolute = -416;
				_rightArrow.topAnchor.absolute = -364;
				_rightArrow.ResetAnchors();

				_ageScroll.bottomAnchor.absolute = -454;
				_ageScroll.topAnchor.absolute = -354;
				_ageScroll.ResetAnchors();

				// Switched off only in this layout; the non-_isIphoneX banner branch re-enables it
				// with anchors -100..10.
				_adBackWidget.enabled = false;

				_ageTitle.bottomAnchor.absolute = -252;
				_ageTitle.topAnchor.absolute = -224;
				_ageTitle.ResetAnchors();

				_eventTitle.bottomAnchor.absolute = -252;
				_eventTitle.topAnchor.absolute = -224;
				_eventTitle.ResetAnchors();

				_goodJob.bottomAnchor.absolute = -335;
				_goodJob.topAnchor.absolute = -255;
				_goodJob.ResetAnchors();
			} else {
				// _villagePanel steps down by 100 per condition: 0 with no banner, -100 here, -200
				// with the banner and _isIphoneX.
				_ageClearObj.localPosition = new Vector3(0, 488, 0);
				_villagePanel.localPosition = new Vector3(0, -100, 0);
				_bonusBalloon.localPosition = new Vector3(0, 802, 0);

				_config.bottomAnchor.absolute = -163;
				_config.topAnchor.absolute = -115;
				_config.ResetAnchors();

				_score.bottomAnchor.absolute = -154;
				_score.topAnchor.absolute = -120;
				_score.ResetAnchors();

				_doubleTime.bottomAnchor.absolute = -157;
				_doubleTime.topAnchor.absolute = -117;
				_doubleTime.ResetAnchors();

				_eventHeart.bottomAnchor.absolute = -192;
				_eventHeart.topAnchor.absolute = -92;
				_eventHeart.ResetAnchors();

				_time.bottomAnchor.absolute = -198;
				_time.topAnchor.absolute = -158;
				_time.ResetAnchors();

				_eventPause.bottomAnchor.absolute = -161;
				_eventPause.topAnchor.absolute = -113;
				_eventPause.ResetAnchors();

				_pause.bottomAnchor.absolute = -163;
				_pause.topAnchor.absolute = -115;
				_pause.ResetAnchors();

				_cheat.bottomAnchor.absolute = -246;
				_cheat.topAnchor.absolute = -214;
				_cheat.ResetAnchors();

				_help.bottomAnchor.absolute = -163;
				_help.topAnchor.absolute = -115;
				_help.ResetAnchors();

				_leftArrow.bottomAnchor.absolute = -316;
				_leftArrow.topAnchor.absolute = -264;
				_leftArrow.ResetAnchors();

				_rightArrow.bottomAnchor.absolute = -316;
				_rightArrow.topAnchor.absolute = -264;
				_rightArrow.ResetAnchors();

				_ageScroll.bottomAnchor.absolute = -354;
				_ageScroll.topAnchor.absolute = -254;
				_ageScroll.ResetAnchors();

				_adBackWidget.enabled = true;
				_adBackWidget.bottomAnchor.absolute = -100;
				_adBackWidget.topAnchor.absolute = 10;
				_adBackWidget.ResetAnchors();

				_ageTitle.bottomAnchor.absolute = -154;
				_ageTitle.topAnchor.absolute = -126;
				_ageTitle.ResetAnchors();

				_eventTitle.bottomAnchor.absolute = -154;
				_eventTitle.topAnchor.absolute = -126;
				_eventTitle.ResetAnchors();

				_goodJob.bottomAnchor.absolute = -237;
				_goodJob.topAnchor.absolute = -157;
				_goodJob.ResetAnchors();
			}

			// Both banner layouts finish by showing the ad backing and asking AdmobManager to show
			// the banner.
			_adBack.SetActive(true);
			SingletonMonoBehaviour<AdmobManager>.Instance.SetBanner(true);
		} else {
			// No-banner path: panels return to base positions, mostly y 0, and _bonusBalloon goes
			// to 802 whatever _isIphoneX is.
			_villagePanel.localPosition = new Vector3(0, 0, 0);
			_scrollObj.localPosition = new Vector3(0, 382, 0);
			_resultpanel.localPosition = new Vector3(0, 0, 0);
			_reviewPanel.localPosition = new Vector3(0, 0, 0);
			_resultCard.localPosition = new Vector3(0, 380, 0);
			_pausePanel.localPosition = new Vector3(0, 0, 0);
			_fireWork.localPosition = new Vector3(34.0f, 13.1f, 121.6f);
			_bonusBalloon.localPosition = new Vector3(0, 802, 0);

			// The shift for _isIphoneX differs per widget here: top buttons drop 40 (_config
			// -99..-51 vs -59..-11), the age scroll 80, the arrows 120 and the titles 50.
			if (SingletonMonoBehaviour<GameManager>.Instance._isIphoneX) {
				_ageScroll.bottomAnchor.absolute = -384;
				_ageScroll.topAnchor.absolute = -284;
				_ageScroll.ResetAnchors();

				_leftArrow.bottomAnchor.absolute = -396;
				_leftArrow.topAnchor.absolute = -334;
				_leftArrow.ResetAnchors();

				_rightArrow.bottomAnchor.absolute = -396;
				_rightArrow.topAnchor.absolute = -334;
				_rightArrow.ResetAnchors();

				_ageTitle.bottomAnchor.absolute = -102;
				_ageTitle.topAnchor.absolute = -74;
				_ageTitle.ResetAnchors();

				_eventTitle.bottomAnchor.absolute = -102;
				_eventTitle.topAnchor.absolute = -74;
				_eventTitle.ResetAnchors();

				_config.bottomAnchor.absolute = -99;
				_config.topAnchor.absolute = -51;
				_config.ResetAnchors();

				_score.bottomAnchor.absolute = -92;
				_score.topAnchor.absolute = -58;
				_score.ResetAnchors();

				_doubleTime.bottomAnchor.absolute = -95;
				_doubleTime.topAnchor.absolute = -55;
				_doubleTime.ResetAnchors();

				_eventHeart.bottomAnchor.absolute = -130;
				_eventHeart.topAnchor.absolute = -30;
				_eventHeart.ResetAnchors();

				_time.bottomAnchor.absolute = -136;
				_time.topAnchor.absolute = -96;
				_time.ResetAnchors();

				_cheat.bottomAnchor.absolute = -184;
				_cheat.topAnchor.absolute = -152;
				_cheat.ResetAnchors();

				_eventPause.bottomAnchor.absolute = -99;
				_eventPause.topAnchor.absolute = -51;
				_eventPause.ResetAnchors();

				_pause.bottomAnchor.absolute = -99;
				_pause.topAnchor.absolute = -51;
				_pause.ResetAnchors();

				_help.bottomAnchor.absolute = -99;
				_help.topAnchor.absolute = -51;
				_help.ResetAnchors();

				_goodJob.bottomAnchor.absolute = -185;
				_goodJob.topAnchor.absolute = -105;
				_goodJob.ResetAnchors();
			} else {
				_ageScroll.bottomAnchor.absolute = -304;
				_ageScroll.topAnchor.absolute = -204;
				_ageScroll.ResetAnchors();

				_leftArrow.bottomAnchor.absolute = -276;
				_leftArrow.topAnchor.absolute = -214;
				_leftArrow.ResetAnchors();

				_rightArrow.bottomAnchor.absolute = -276;
				_rightArrow.topAnchor.absolute = -214;
				_rightArrow.ResetAnchors();

				_ageTitle.bottomAnchor.absolute = -52;
				_ageTitle.topAnchor.absolute = -24;
				_ageTitle.ResetAnchors();

				_eventTitle.bottomAnchor.absolute = -52;
				_eventTitle.topAnchor.absolute = -24;
				_eventTitle.ResetAnchors();

				_config.bottomAnchor.absolute = -59;
				_config.topAnchor.absolute = -11;
				_config.ResetAnchors();

				_score.bottomAnchor.absolute = -52;
				_score.topAnchor.absolute = -18;
				_score.ResetAnchors();

				_doubleTime.bottomAnchor.absolute = -55;
				_doubleTime.topAnchor.absolute = -15;
				_doubleTime.ResetAnchors();

				_eventHeart.bottomAnchor.absolute = -90;
				_eventHeart.topAnchor.absolute = 10;
				_eventHeart.ResetAnchors();

				_time.bottomAnchor.absolute = -96;
				_time.topAnchor.absolute = -56;
				_time.ResetAnchors();

				_cheat.bottomAnchor.absolute = -144;
				_cheat.topAnchor.absolute = -112;
				_cheat.ResetAnchors();

				_eventPause.bottomAnchor.absolute = -59;
				_eventPause.topAnchor.absolute = -11;
				_eventPause.ResetAnchors();

				_pause.bottomAnchor.absolute = -59;
				_pause.topAnchor.absolute = -11;
				_pause.ResetAnchors();

				_help.bottomAnchor.absolute = -59;
				_help.topAnchor.absolute = -11;
				_help.ResetAnchors();

				_goodJob.bottomAnchor.absolute = -145;
				_goodJob.topAnchor.absolute = -65;
				_goodJob.ResetAnchors();
			}

			_winningObj.bottomAnchor.absolute = -57;
			_winningObj.topAnchor.absolute = 43;
			_winningObj.ResetAnchors();

			// Hides the ad backing and tells AdmobManager to hide the banner.
			_adBack.SetActive(false);
			SingletonMonoBehaviour<AdmobManager>.Instance.SetBanner(false);
		}

		// Called only after either branch has finished writing _villagePanel and the other
		// transforms.
		SingletonMonoBehaviour<IngameUIController>.Instance.SetVillagePos();
		SingletonMonoBehaviour<IngameUIController>.Instance.SetVillageScrollHeightSize();

		// The 90-unit band rises by 70 when _isIphoneX is set, from 16..106 to 86..176.
		if (SingletonMonoBehaviour<GameManager>.Instance._isIphoneX) {
			_adsPoint.bottomAnchor.absolute = 86;
			_adsPoint.topAnchor.absolute = 176;
			_adsPoint.ResetAnchors();

			_fbLike.bottomAnchor.absolute = 86;
			_fbLike.topAnchor.absolute = 176;
			_fbLike.ResetAnchors();

			_ranking.bottomAnchor.absolute = 86;
			_ranking.topAnchor.absolute = 176;
			_ranking.ResetAnchors();

			_shop.bottomAnchor.absolute = 86;
			_shop.topAnchor.absolute = 176;
			_shop.ResetAnchors();

			_review.bottomAnchor.absolute = 86;
			_review.topAnchor.absolute = 176;
			_review.ResetAnchors();
		} else {
			_adsPoint.bottomAnchor.absolute = 16;
			_adsPoint.topAnchor.absolute = 106;
			_adsPoint.ResetAnchors();

			_fbLike.bottomAnchor.absolute = 16;
			_fbLike.topAnchor.absolute = 106;
			_fbLike.ResetAnchors();

			_ranking.bottomAnchor.absolute = 16;
			_ranking.topAnchor.absolute = 106;
			_ranking.ResetAnchors();

			_shop.bottomAnchor.absolute = 16;
			_shop.topAnchor.absolute = 106;
			_shop.ResetAnchors();

			_review.bottomAnchor.absolute = 16;
			_review.topAnchor.absolute = 106;
			_review.ResetAnchors();
		}
	}

	/// <summary>
	/// Only forwards to the singleton base class.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
	}
}
