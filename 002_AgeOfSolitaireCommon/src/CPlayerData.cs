/*
 * Holds a flat, serializable snapshot of the player's progress, with public fields that mirror the
 * properties of PlayData. The PlayData constructor copies the live state into a snapshot, and
 * MoveToData pushes a snapshot back through PlayData's setters. The two directions do not mirror
 * each other. Several of those setters add to the current value instead of replacing it, and some
 * report or save as a side effect, so the result of MoveToData depends on what the target PlayData
 * already holds.
 */
using System;
using UnityEngine;

[Serializable]
public class CPlayerData
{
    public int _arrowId;
    /// <summary>
    /// The copy constructor fills _saveTime, but MoveToData never writes it back. _arrowId,
    /// _ownArrowIds, _achieveDesc and _achieveCurrent are used by neither method, so they keep
    /// whatever value other code assigns to these public fields.
    /// </summary>
    public long _saveTime;
    public long _bestFruit;
    public long _coin;
    public long _addCoin;
    public string _ownArrowIds;
    public bool _tutorialShow;
    public bool _isNoBanner;
    public bool _isRating;
    public bool _isFaceBookLike;
    public string _achieveDesc;
    public string _achieveCurrent;
    public long _freeCoinDelay;
    public long _shareCoinDelay;
    public GAME_KIND _preGameKind;
    public AGE_KIND _ageKind;
    public AGE_KIND _selectedAgeKind;
    public int _ageLevel;
    public int _point;
    public int _ageLevelAddedPoint;
    public bool _isCardSwitchItem;
    public int _shuffleItemCount;
    public bool _isInitShuffle;
    public int _hintItemCount;
    public int _undoItemCount;
    public long _dailyTime;
    public long _noticeTime;
    public int _bestScore;
    public int _winningStreakPoint;
    public int _bestWinningStreak;
    public bool _isScoreMessagePopup;
    public CARD_POS _cardPos;
    public int _completeOneCard;
    public int _completeThreeCard;
    public long _dailyMissionTime;
    public bool _dailyPoint;
    public bool _dailyContinueWin;
    public bool _dailyTimeAttack;
    public bool _dailyWinsInARow;
    public int _currentDailyPoint;
    public int _currentDailyContinueWin;
    public int _currentDailyTimeAttack;
    public int _currentDailyWinsInARow;
    public int _dailyMissionWinningStreakPoint;
    public bool _isGetRewardDailyMission;
    public int _dailyMissionLevel;
    public bool _isAirPenguinBanner;
    public int _otherGameBannerIndex;
    public bool _preStateFacebookLogin;
    public int _ageCount;
    /// <summary>
    /// Copying this field copies the reference, so a snapshot and the PlayData it came from share
    /// one event object, and a later change made through either is seen by both.
    /// </summary>
    public AgeOfSolitaireCommon.CEventStageInfo _eventInfo;
    public PLATFORM_KIND _syncPlatform;
    public string _syncID;

    public bool _isConfirmPolicy;
    public int _mailBoxId;

    /// <summary>
    /// Leaves every field at its type default: null strings and event info, zero numbers, false
    /// flags and the zero value of each enum.
    /// </summary>
    public CPlayerData()
    {
        
    }

    /// <summary>
    /// Reads each value through PlayData's public getters, so data must not be null; values are
    /// taken as they are, with no clamping.
    /// </summary>
    public CPlayerData(PlayData data)
    {
        _saveTime = data._saveTime;
        _bestFruit = data._bestFruit;
        _coin = data._coin;
        _addCoin = data._addCoin;
        _tutorialShow = data._tutorialShow;
        _isNoBanner = data._isNoBanner;
        _isCardSwitchItem = data._isCardSwitchItem;
        _isRating = data._isRating;
        _isFaceBookLike = data._isFaceBookLike;
        _freeCoinDelay = data._freeCoinDelay;
        _shareCoinDelay = data._shareCoinDelay;
        _preGameKind = data._preGameKind;
        _ageKind = data._ageKind;
        _selectedAgeKind = data._selectedAgeKind;
        _ageLevel = data._ageLevel;
        _point = data._point;
        _ageLevelAddedPoint = data._ageLevelAddedPoint;
        _shuffleItemCount = data._shuffleItemCount;
        _isInitShuffle = data._isInitShuffle;
        _hintItemCount = data._hintItemCount;
        _undoItemCount = data._undoItemCount;
        _dailyTime = data._dailyTime;
        _noticeTime = data._noticeTime;
        _winningStreakPoint = data._winningStreakPoint;
        _bestWinningStreak = data._bestWinningStreak;
        _bestScore = data._bestScore;
        _isScoreMessagePopup = data._isScoreMessagePopup;
        _cardPos = data._cardPos;
        _completeOneCard = data._completeOneCard;
        _completeThreeCard = data._completeThreeCard;
        _dailyMissionTime = data._dailyMissionTime;
        _dailyPoint = data._dailyPoint;
        _dailyContinueWin = data._dailyContinueWin;
        _dailyTimeAttack = data._dailyTimeAttack;
        _dailyWinsInARow = data._dailyWinsInARow;
        _currentDailyPoint = data._currentDailyPoint;
        _currentDailyContinueWin = data._currentDailyContinueWin;
        _currentDailyTimeAttack = data._currentDailyTimeAttack;
        _currentDailyWinsInARow = data._currentDailyWinsInARow;
        _dailyMissionWinningStreakPoint = data._dailyMissionWinningStreakPoint;
        _isGetRewardDailyMission = data._isGetRewardDailyMission;
        _dailyMissionLevel = data._dailyMissionLevel;
        _isAirPenguinBanner = data._isAirPenguinBanner;
        _otherGameBannerIndex = data._otherGameBannerIndex;
        _preStateFacebookLogin = data._preStateFacebookLogin;
        _ageCount = data._ageCount;
        _eventInfo = data._eventInfo;
        _syncPlatform = data._syncPlatform;
        _syncID = data._syncID;
        _isConfirmPolicy = data._isConfirmPolicy;
        _mailBoxId = data._mailBoxId;
    }

    /// <summary>
    /// The restore goes through Set methods because PlayData's properties have private setters,
    /// which means the setters' own rules (adding, capping, side effects) apply to every stored
    /// value.
    /// </summary>
    public void MoveToData(PlayData data)
    {
        data.SetBestFruit(_bestFruit);
        // SetCoin adds its argument and, when the argument is positive, also raises the added
        // total, so SetAddCoin must come after it to overwrite that total with the stored one. For
        // a target at 0 coins and 0 added, restoring 500 and 800 gives 500 and 500 after SetCoin,
        // then 500 and 800 after SetAddCoin.
        data.SetCoin(_coin);
        data.SetAddCoin(_addCoin);
        data.SetTutorialShow(_tutorialShow);
        data.SetNoBanner(_isNoBanner);
        data.SetCardSwitchItem(_isCardSwitchItem);
        data.SetRating(_isRating);
        data.SetFacebookLike(_isFaceBookLike);
        data.SetFreeCoinDelay(_freeCoinDelay);
        data.SetShareCoinDelay(_shareCoinDelay);
        data.SetGameKind(_preGameKind);
        data.SetAge(_ageKind);
        data.SetSelectedAge(_selectedAgeKind);
        data.SetAgeLevel(_ageLevel);
        data.SetPoint(_point);
        data.SetAgeLevelAddedPoint(_ageLevelAddedPoint);
        // These three setters add, so a target fresh from Init, which starts each item at 10, ends
        // at the stored count plus 10; SetWinningStreak and the two complete-card setters below
        // also add.
        data.SetShuffleItem(_shuffleItemCount);
        data.SetHintItem(_hintItemCount);
        data.SetUndoItem(_undoItemCount);
        data.SetDailyTime(_dailyTime);
        data.SetNoticeTime(_noticeTime);
        // Each restore also reports this score to the leaderboard through SocialManager.
        data.SetBestScore(_bestScore);
        data.SetWinningStreak(_winningStreakPoint);
        data.SetBestWinningStreak(_bestWinningStreak);
        data.SetBestScoreMessagePopup(_isScoreMessagePopup);
        data.SetCardPos(_cardPos);
        // A stored false here makes PlayData grant 10 more shuffles, set the flag back to true and
        // save through GameManager.
        data.SetInitShuffle(_isInitShuffle);
        data.SetCompleteOneCard(_completeOneCard);
        data.SetCompleteThreeCard(_completeThreeCard);
        data.SetDailyMissionTime(_dailyMissionTime);
        data.SetDailyPoint(_dailyPoint);
        data.SetDailyContinueWin(_dailyContinueWin);
        data.SetDailyTimeAttack(_dailyTimeAttack);
        data.SetDailyWinsInARow(_dailyWinsInARow);
        data.SetCurrentDailyPoint(_currentDailyPoint);
        data.SetCurrentDailyContinueWin(_currentDailyContinueWin);
        data.SetCurrentDailyTimeAttack(_currentDailyTimeAttack);
        data.SetCurrentDailyWinsInARow(_currentDailyWinsInARow);
        data.SetDailyWiningStreakPoint(_dailyMissionWinningStreakPoint);
        data.SetGetRewardDailyMission(_isGetRewardDailyMission);
        data.SetDailyMissionLevel(_dailyMissionLevel);
        data.SetAirPenguinBanner(_isAirPenguinBanner);
        data.SetOtherGameBannerIndex(_otherGameBannerIndex);
        data.SetPreStatFacebookLogin(_preStateFacebookLogin);
        data.SetAgeCount(_ageCount);
        // Event info whose id is not the heart event is not adopted; the target's own event is
        // created or reset to the heart event instead.
        data.SetEventList(_eventInfo);
        data.SetSyncDataInfo(_syncPlatform, _syncID);
        data.SetConfirmPolicy(_isConfirmPolicy);
        data.SetMailBoxId(_mailBoxId);
    }
}
