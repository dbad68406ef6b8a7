/*
 * Gathers the game's tunable settings into one serializable object: ad delay and order indices,
 * free point amounts and timing, daily and paid hint, undo and shuffle counts, reward and bias
 * values, percent weights, level tables, notice arrays, links and an event window. Init fills the
 * fields mostly from matching members of the FireBaseDatabaseManager singleton. The market link
 * comes from the GameManager singleton instead, and the notice arrays are reset to empty. Both
 * singletons must hold their values before Init runs, because the int, float, bool and DateTime
 * fields keep what was read then and see no later change until Init is called again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 버젼
[ System.Serializable ]
public class CConfigData
{
    /// <summary>
    /// Filled by Init from the manager's _configDataVersion member; nothing in this class compares
    /// or checks it.
    /// </summary>
    public int _dataVersion;

    // 소셜 공유
    public int _shareCoinCount;

    // 좋아요
    public int _facebookLikeCoin;

    // 어드_딜레이_카운트
    public int _focusAdmobDelayCount;

    // 어드_딜레이_카운트
    public float _focusAdmobNewDelayCount;

    // 풀배너_체크_카운트값
    public int _fullBannerCheckCount;

    // 프리포인트_갯수
    public int _freePointCountValue;

    // 프리포인트_충전_시간
    public int _freePointTime;

    // 광고 주문 리스트 인덱스
    public int _adsOrderIndex;

    // 풀배너 주문 리스트 인덱스
    public int _fullBannerOrderIndex;

    // 버리드_레벨_카운트_인덱스
    public int _buildLevelCountIndex;

    // 데드_1_카운트
    public int _dailyHint1Count;

    // 데드_2_카운트
    public int _dailyHint2Count;

    // 데드_1_카운트
    public int _dailyUndo1Count;

    // 데드_2_카운트
    public int _dailyUndo2Count;

    // 데드_3_카운트
    public int _dailyShuffleCount;

    // 유료_데일리_1
    public int _hint5Count;

    // 유료_데일리_2
    public int _hint25Count;

    // 유료_되돌리기_1
    public int _undo5Count;

    // 유료_되돌리기_2
    public int _undo25Count;

    // 유료_셔플_1
    public int _shuffle5Count;

    // 유료_셔플_2
    public int _shuffle25Count;

    // 바로_완료_1_갯수
    public int _completeOneCardCount;

    // 바로_완료_3_갯수
    public int _completeThreeCardCount;

    // 덱_저장_카운트
    public int _saveDeckCount;

    // 위닝_보너스
    public int _winningBonusCount;

    // 풍선_지연_값
    public float _balloonDelayValue;

    // 풍선_대기_시간_시간
    public float _balloonWaitSec;

    // 비율_A_퍼센트
    public int _aPercentCount;

    // 비율_B_퍼센트
    public int _bPercentCount;

    // 비율_C_퍼센트
    public int _cPercentCount;

    // 비율_D_퍼센트
    public int _dPercentCount;

    // 데일리_미션_리워드_쿠폰
    public int _dailyMissionRewardCount;

    // 연승_미션_리워드_쿠폰
    public int _winsInARowRewardCount;

    // 연승_보정_수치
    public int _winsInARowBiasValue;

    // isDailyMissionFullbanner
    public bool _isDailyMissionFullbanner;

    // 배너_온_오프
    public bool _isDrameVexBannerOn;

    // 다른_게임_배너_카운트_인덱스
    public int _otherGameBannerIndex;

    // 다른_게임_주소
    public string _otherGameUrl;

    // 배너_주소
    public string _drameVexUrl;

    // 저격_미션_번호값
    public Dictionary<int, List<int>> _buildLevelData;

    // 게임_레벨_데이터_값
    public List<int[]> _gameLevelData;

    // 공지사항_링크
    public string[] _noticeUrl;

    // 공지사항_주소
    public string[] _noticeLink;

    // 공지사항_숫자
    public int[] _noticeIndex;

    // 마켓_주소
    public string _marketUrl;

    ///////////////////////////////////////////////////

    // 광고 표시 기준 나이
    public int _ageCountValue;

    // 공짜 포인트 창에 표시 되는 %값 int 배열
    public int[] _freePointArryValue;

    // 공짜 포인트 창에 표시 되는 %값 배열 값의 수
    public int _freePointArryCountValue;

    // 이벤트 ID
    public int _eventID;

    // 이벤트 시작 시간
    public DateTime _eventStart;

    // 이벤트 종료 시간
    public DateTime _eventEnd;

    /// <summary>
    /// Overwrites the fields it assigns each time it runs, so calling it again refreshes the
    /// snapshot; the notice arrays are replaced by fresh empty ones on every call, dropping
    /// whatever they held.
    /// </summary>
    public void Init()
    {
        // Each assignment resolves SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance again
        // rather than caching it once, so every line here depends on that instance existing when
        // Init is called.
        _dataVersion                = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._configDataVersion;          // ( 0.1)
        _shareCoinCount             = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._shareCoinCount;             // ( 0.2)
        _facebookLikeCoin           = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._facebookLikeCoin;           // ( 0.3)
        _focusAdmobDelayCount       = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._focusAdmobDelayCount;       // ( 0.4)
        _focusAdmobNewDelayCount    = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._focusAdmobNewDelayCount;    // ( 0.5)
        _fullBannerCheckCount       = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._fullBannerCheckCount;       // ( 0.6)
        _freePointCountValue        = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointCountValue;        // ( 0.7)
        _freePointTime              = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointTime;              // ( 0.8)
        _adsOrderIndex              = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._adsOrderIndex;              // ( 0.9)
        _fullBannerOrderIndex       = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._fullBannerOrderIndex;       // ( 1.0)
        _buildLevelCountIndex       = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._buildLevelCountIndex;       // ( 1.1)

        // The daily counts and the paid 5 and 25 counts for hint, undo and shuffle are read in
        // pairs; _saveDeckCount is read before the two complete-card counts, unlike the field
        // order, which changes nothing since each assignment stands alone.
        _dailyHint1Count            = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dailyHint1Count;            // ( 1.2)
        _dailyHint2Count            = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dailyHint2Count;            // ( 1.3)
        _dailyUndo1Count            = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dailyUndo1Count;            // ( 1.4)
        _dailyUndo2Count            = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dailyUndo2Count;            // ( 1.5)
        _dailyShuffleCount          = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dailyShuffleCount;          // ( 1.6)
        _hint5Count                 = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._hint5Count;                 // ( 1.7) 
        _hint25Count                = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._hint25Count;                // ( 1.8)
        _undo5Count                 = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._undo5Count;                 // ( 1.9)
        _undo25Count                = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._undo25Count;                // ( 2.0)
        _shuffle5Count              = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._shuffle5Count;              // ( 2.1)
        _shuffle25Count             = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._shuffle25Count;             // ( 2.2)
        _saveDeckCount              = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._saveDeckCount;              // ( 2.3)
        _completeOneCardCount       = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._completeOneCardCount;       // ( 2.4)
        _completeThreeCardCount     = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._completeThreeCardCount;     // ( 2.5)
        _winningBonusCount          = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winningBonusCount;          // ( 2.6)
        // Both balloon values are floats, unlike most counts around them; Init fixes no unit or
        // range for them.
        _balloonDelayValue          = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._balloonDelayValue;          // ( 2.7)
        _balloonWaitSec             = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._balloonWaitSec;             // ( 2.8)
        // The four percent values are copied one by one; Init does not check that they fall
        // between 0 and 100 or add up to any total.
        _aPercentCount              = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._aPercentCount;              // ( 2.9)
        _bPercentCount              = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._bPercentCount;              // ( 3.0)
        _cPercentCount              = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._cPercentCount;              // ( 3.1)
        _dPercentCount              = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dPercentCount;              // ( 3.2)
        _dailyMissionRewardCount    = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dailyMissionRewardCount;    // ( 3.3)
        _winsInARowRewardCount      = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winsInARowRewardCount;      // ( 3.4)
        _winsInARowBiasValue        = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winsInARowBiasValue;        // ( 3.5)
        // Only this banner flag is set here; _isDrameVexBannerOn and _drameVexUrl get no value
        // from Init and keep whatever they held before, false and null on a fresh instance.
        _isDailyMissionFullbanner   = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._isDailyMissionFullbanner;   // ( 3.6)
        _otherGameBannerIndex       = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._otherGameBannerIndex;       // ( 3.7)

        _otherGameUrl               = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._otherGameUrl;               // ( 3.8)

        // Init builds no collection of its own for the level tables, so whatever the manager
        // exposes, including null, is what ends up here.
        _buildLevelData             = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._buildLevelData;             // ( 3.9)
        _gameLevelData              = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._gameLevelData;              // ( 4.0)

        // Zero-length arrays rather than null, so code that loops over the notices or reads Length
        // finds none without a null check.
        _noticeUrl                  = new string[0];
        _noticeLink                 = new string[0];
        _noticeIndex                = new int[0];

        // The only value taken from GameManager rather than the database manager.
        _marketUrl                  = SingletonMonoBehaviour<GameManager>.Instance._marketUrl;

        _ageCountValue              = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._ageCountValue;

        // The percent array and its count are read separately; nothing here makes
        // _freePointArryCountValue equal _freePointArryValue.Length.
        _freePointArryValue         = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointArryValue;
        _freePointArryCountValue    = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointArryCountValue;

        _eventID                    = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._eventID;
        _eventStart                 = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._eventStart;
        _eventEnd                   = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._eventEnd;


        // A Ticks value of 0 is default(DateTime), taken here as no event start having been
        // supplied; in that case both start and end are replaced, even if _eventEnd had been
        // filled.
        if( _eventStart.Ticks == 0 )
        {
            // The fixed start and end literals go through GameManager.CultureNumericDateTime, so
            // how they are parsed follows whatever culture handling that helper applies.
            _eventStart = GameManager.CultureNumericDateTime( "2017-12-21 00:00:00");
            _eventEnd = GameManager.CultureNumericDateTime( "2017-12-27 23:59:59");
        }


    }
}
