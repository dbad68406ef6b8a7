/// <summary>
/// Keeps the player's live state in memory. Every property has a private setter, so all changes go
/// through the Set methods and the server-data loaders below. Most setters assign, but the coin,
/// item, winning-streak and complete-card setters add their argument to the current value, while
/// SetItemInfo and SetPlayInfo overwrite. Init sets the starting values and makes sure a heart
/// event exists, and the event methods keep _eventInfo on the heart event and compare it with
/// server data by event id and stage. Some setters also call singleton managers to report scores
/// and achievements, notify CardManager or save through GameManager.
/// </summary>
public class PlayData
{
    /// <summary>
    /// Used as a set of owned ids: SetOwnFork stores 0 as every value, and only the keys are read.
    /// The dictionary is null until SetOwnArrowIds is called, so IsOwnFork and SetOwnFork throw
    /// before then.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> _ownArrowIds { get; private set; }

    /// <summary>
    /// _achieveDesc holds a target per achievement id and _achieveCurrent holds the progress toward
    /// it. UpdateAchieve indexes both by the same id, so that id must be present in both
    /// dictionaries or the lookup throws KeyNotFoundException.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> _achieveDesc { get; private set; }
    public System.Collections.Generic.Dictionary<int, int> _achieveCurrent { get; private set; }


    public long _bestFruit { get; private set; }
    public int _arrowId { get; private set; }
    public long _coin { get; private set; }
    public long _addCoin { get; private set; }
    public bool _tutorialShow { get; private set; }

    public bool _isFaceBookLike { get; private set; }
    public int _point { get; private set; }
    public bool _isInitShuffle { get; private set; }
    public int _completeOneCard { get; private set; }
    public int _completeThreeCard { get; private set; }
    public GAME_KIND _preGameKind { get; private set; }
    public long _saveTime { get; private set; }
    public bool _isNoBanner { get; private set; }
    public bool _isRating { get; private set; }
    public long _freeCoinDelay { get; private set; }
    public long _shareCoinDelay { get; private set; }
    public AGE_KIND _ageKind { get; private set; }
    public AGE_KIND _selectedAgeKind { get; private set; }
    public int _ageLevel { get; private set; }
    public int _ageLevelAddedPoint { get; private set; }
    public bool _isCardSwitchItem { get; private set; }
    public int _undoItemCount { get; private set; }
    public int _hintItemCount { get; private set; }
    public int _shuffleItemCount { get; private set; }
    public int _bestScore { get; private set; }
    public bool _isScoreMessagePopup { get; private set; }
    public CARD_POS _cardPos { get; private set; }
    public int _winningStreakPoint { get; private set; }
    public int _bestWinningStreak { get; private set; }
    public long _dailyTime { get; private set; }

    public long _dailyMissionTime { get; private set; }
    public bool _dailyPoint { get; private set; }
    public bool _dailyContinueWin { get; private set; }
    public bool _dailyTimeAttack { get; private set; }
    public bool _dailyWinsInARow { get; private set; }
    public int _currentDailyPoint { get; private set; }
    public int _currentDailyContinueWin { get; private set; }
    public int _currentDailyTimeAttack { get; private set; }
    public int _currentDailyWinsInARow { get; private set; }
    public int _dailyMissionWinningStreakPoint { get; private set; }
    public bool _isGetRewardDailyMission { get; private set; }
    public int _dailyMissionLevel { get; private set; }
    public long _noticeTime { get; private set; }
    public bool _isAirPenguinBanner { get; private set; }

    public int _otherGameBannerIndex { get; private set; }

    public bool _preStateFacebookLogin { get; private set; }

    public int _ageCount { get; private set; }

    public AgeOfSolitaireCommon.CEventStageInfo _eventInfo { get; private set; }

    /// <summary>
    /// Filled only by parsing the event's strCData in SetEventList and SetServerEventList and
    /// cleared by EventInfoInitDebug; Init leaves it untouched.
    /// </summary>
    public long _doublePointTime { get; private set; }

    public PLATFORM_KIND _syncPlatform { get; private set; }
    public string _syncID { get; private set; }

    public bool _isConfirmPolicy { get; private set; }

    public int _mailBoxId { get; private set; }

    /// <summary>
    /// Starts undo, hint and shuffle at 10 each, and starts _ageLevel, _ageCount and _mailBoxId at
    /// -1 rather than 0. It does not touch the best fruit, added coins, previous game kind, arrow
    /// id, owned and achievement dictionaries, daily-mission values or sync info.
    /// </summary>
    public void Init()
    {
        _saveTime = 0;
        _coin = 0;
        _tutorialShow = false;
        _isNoBanner = false;
        _isRating = false;
        _isFaceBookLike = false;
        _freeCoinDelay = 0;
        _shareCoinDelay = 0;
        _ageKind = AGE_KIND.STONE_AGE;
        _selectedAgeKind = AGE_KIND.STONE_AGE;
        _ageLevel = -1;
        _ageLevelAddedPoint = 0;
        _point = 0;
        _undoItemCount = 10;
        _hintItemCount = 10;
        _shuffleItemCount = 10;
        _isInitShuffle = true;
        _isCardSwitchItem = false;
        _dailyTime = 0;
        _noticeTime = 0;
        _bestScore = 0;
        _isScoreMessagePopup = false;
        _cardPos = CARD_POS.RIGHT;
        _completeOneCard = 0;
        _completeThreeCard = 0;
        _winningStreakPoint = 0;
        _bestWinningStreak = 0;
        
        _isAirPenguinBanner = false;
        _otherGameBannerIndex = 0;
        _preStateFacebookLogin = false;
        _isConfirmPolicy = false;

        InitQuest();
        // Creates a heart event if none exists and resets a non-heart one; an existing heart event
        // keeps its stage and hearts.
        RefreshEvent();
        _ageCount = -1;
        _mailBoxId = -1;
    }
    
    public void SetMailBoxId(int id)
    {
        _mailBoxId = id;
    }

    /// <summary>
    /// Returns _eventInfo either way, so the result is null only until Init or SetEventList has
    /// created an event.
    /// </summary>
    public AgeOfSolitaireCommon.CEventStageInfo GetCurrentEventInfo()
    {
        if (_eventInfo == null)
        {
            return null;
        }
        return _eventInfo;
    }

    /// <summary>
    /// With no event, it creates a heart event with 3 hearts, stage 0 and empty strCData. With an
    /// event of another id, it switches that object to the heart event with 3 hearts and stage 0
    /// but leaves its strCData as it was. An event that is already the heart event is left
    /// unchanged.
    /// </summary>
    void RefreshEvent()
    {
        if (_eventInfo == null)
        {
            _eventInfo = new AgeOfSolitaireCommon.CEventStageInfo();
            _eventInfo.i32EventID = (int)EVENT_ID.HEART_EVENT;
            _eventInfo.i32CPoint = 3;
            _eventInfo.i32StageID = 0;
            _eventInfo.strCData = string.Empty; 
        }
        else if (_eventInfo.i32EventID != (int)EVENT_ID.HEART_EVENT)
        {
            _eventInfo.i32EventID = (int)EVENT_ID.HEART_EVENT;
            _eventInfo.i32CPoint = 3;
            _eventInfo.i32StageID = 0;
        }
    }

    public void SetSyncDataInfo(PLATFORM_KIND kind, string id)
    {
        _syncPlatform = kind;
        _syncID = id;
    }

	/// <summary>
	/// Only heart-event data is adopted, and it is stored by reference; null or another event id
	/// falls back to RefreshEvent on the current state. An empty strCData leaves the previous
	/// _doublePointTime in place.
	/// </summary>
	public void SetEventList(AgeOfSolitaireCommon.CEventStageInfo data)
	{
        if (data == null)
        {
            RefreshEvent();
        }
        else if (data.i32EventID != (int)EVENT_ID.HEART_EVENT)
        {
            RefreshEvent();
        }
        else 
        {
            _eventInfo = data;
            if (!string.IsNullOrEmpty(_eventInfo.strCData))
            {
                _doublePointTime = GameManager.CultureNumericLong(_eventInfo.strCData);
            }
        }
	}

    /// <summary>
    /// Unlike RefreshEvent, this resets even an existing heart event, and it clears strCData and
    /// _doublePointTime as well.
    /// </summary>
    public void EventInfoInitDebug()
    {
        if (_eventInfo == null)
        {
            _eventInfo = new AgeOfSolitaireCommon.CEventStageInfo();
        }
        _eventInfo.i32EventID = (int)EVENT_ID.HEART_EVENT;
        _eventInfo.i32CPoint = 3;
        _eventInfo.i32StageID = 0;
        _eventInfo.strCData = string.Empty;
        _doublePointTime = 0;
    }

    /// <summary>
    /// Rounds the stage down to a multiple of 5 by integer division and refills the hearts to 3:
    /// stage 13 becomes 10, 5 stays 5 and 4 becomes 0. _eventInfo must already exist.
    /// </summary>
    public void EventInfoInit()
    {
        _eventInfo.i32StageID = (_eventInfo.i32StageID / 5) * 5;
        _eventInfo.i32CPoint = 3;
    }

    /// <summary>
    /// Adds the change and caps the result at 3, with no lower bound: 2 + 5 gives 3, and 1 - 2
    /// gives -1.
    /// </summary>
    public void SetEventHeart(int point)
    {
        _eventInfo.i32CPoint += point;
        _eventInfo.i32CPoint = UnityEngine.Mathf.Min(_eventInfo.i32CPoint, 3);
    }

    public void SetEventStage(int stageNum)
    {
        _eventInfo.i32StageID = stageNum;
    }

    /// <summary>
    /// Returns false when the server data replaced the local event and true when the local event
    /// was kept; _eventInfo must not be null. With the same event id, a higher server stage wins.
    /// For example, local stage 7 against server stage 9 adopts the server data, while server stage
    /// 7 keeps the local event. With a different id, the server data wins only when its event id is
    /// larger. Null data keeps the local event.
    /// </summary>
    public bool SetServerEventList(AgeOfSolitaireCommon.CEventStageInfo data)
    {
        if (data == null)
        {
            return true;
        }

        bool bFind = false;
        if (data.i32EventID == _eventInfo.i32EventID)
        {
            bFind = true;
            if (data.i32StageID > _eventInfo.i32StageID)
            {
                _eventInfo = data;
                if (!string.IsNullOrEmpty(_eventInfo.strCData))
                {
                    _doublePointTime = GameManager.CultureNumericLong(_eventInfo.strCData);
                }
                return false;
            }
        }

        // bFind is false only when the ids differ, so this branch compares event ids, not stages.
        if (!bFind)
        {
            if (data.i32EventID > _eventInfo.i32EventID)
            {
                _eventInfo = data;
                if (!string.IsNullOrEmpty(_eventInfo.strCData))
                {
                    _doublePointTime = GameManager.CultureNumericLong(_eventInfo.strCData);
                }
                return false;
            }
            else
            {
                return true;
            }
        }
        
        return true;
    }

    void InitQuest()
    {
    }

    public void SetPreStatFacebookLogin(bool value)
    {
        _preStateFacebookLogin = value;
    }

    public void SetAgeCount(int value)
    {
        _ageCount = value;
    }

    /// <summary>
    /// Clears the four mission flags, their counters, the mission streak points and the reward
    /// flag, but keeps _dailyMissionLevel and _dailyMissionTime.
    /// </summary>
    public void InitDailyMisstion()
    {
        _dailyPoint = false;
        _dailyContinueWin = false;
        _dailyTimeAttack = false;
        _dailyWinsInARow = false;
        _currentDailyPoint = 0;
        _currentDailyContinueWin = 0;
        _currentDailyTimeAttack = 0;
        _currentDailyWinsInARow = 0;
        _dailyMissionWinningStreakPoint = 0;
        _isGetRewardDailyMission = false;
    }

    public void SetDailyMissionLevel(int value)
    {
        // Caps the level at 4 with no lower bound, so 7 is stored as 4 and -1 stays -1.
        value = UnityEngine.Mathf.Min(value, 4);
        _dailyMissionLevel = value;
    }

    public void SetGetRewardDailyMission(bool value)
    {
        _isGetRewardDailyMission = value;
    }

    public void SetDailyMissionTime(long time)
    {
        _dailyMissionTime = time;
    }

    public void SetDailyPoint(bool value)
    {
        _dailyPoint = value;
    }

    public void SetDailyContinueWin(bool value)
    {
        _dailyContinueWin = value;
    }

    public void SetDailyTimeAttack(bool value)
    {
        _dailyTimeAttack = value;
    }

    public void SetDailyWinsInARow(bool value)
    {
        _dailyWinsInARow = value;
    }

    public void SetCurrentDailyPoint(int value)
    {
        _currentDailyPoint = value;
    }

    public void SetCurrentDailyContinueWin(int value)
    {
        _currentDailyContinueWin = value;
    }

    public void SetCurrentDailyTimeAttack(int value)
    {
        _currentDailyTimeAttack = value;
    }

    public void SetCurrentDailyWinsInARow(int value)
    {
        _currentDailyWinsInARow = value;
    }

    public void SetDailyWiningStreakPoint(int value)
    {
        _dailyMissionWinningStreakPoint = value;
    }

    public void SetCompleteOneCard(int value)
    {
        // Adds rather than assigns, so passing 1 counts one more completed game;
        // SetCompleteThreeCard works the same way.
        _completeOneCard += value;
    }

    public void SetCompleteThreeCard(int value)
    {
        _completeThreeCard += value;
    }

    public void SetCardPos(CARD_POS pos)
    {
        _cardPos = pos;
    }

    public void SetBestScoreMessagePopup(bool value)
    {
        _isScoreMessagePopup = value;
    }

    /// <summary>
    /// Assigns without comparing against the previous best, and reports the new value to the
    /// leaderboard through SocialManager on every call.
    /// </summary>
    public void SetBestScore(int best)
    {
        _bestScore = best;		
		SingletonMonoBehaviour<SocialManager>.Instance.ReportScore(_bestScore, "LEADERBOARD_ID_PLACEHOLDER");
    }

    public void SetWinningStreak(int value)
    {
        // Adds to the current streak, so a streak of 2 plus 1 gives 3; the best streak is only
        // changed through SetBestWinningStreak.
        _winningStreakPoint += value;
    }

    public void SetBestWinningStreak(int value)
    {
        _bestWinningStreak = value;
    }

    public void CheatWiiningStreak(int value)
    {
        _winningStreakPoint = value;
        _bestWinningStreak = value;
    }

    /// <summary>
    /// Resets only the current streak, keeps the best one, and tells CardManager through
    /// SwitchWinningCount(false, false).
    /// </summary>
    public void InitWinningStreak()
    {
        _winningStreakPoint = 0;
        SingletonMonoBehaviour<CardManager>.Instance.SwitchWinningCount(false, false);
    }

    public void SetDailyTime(long value)
    {
        _dailyTime = value;
    }

    public void SetNoticeTime(long value)
    {
        _noticeTime = value;
    }

    public void SetCardSwitchItem(bool value)
    {
        _isCardSwitchItem = value;
    }

    public void SetAge(AGE_KIND kind)
    {
        _ageKind = kind;
    }

    public void SetSelectedAge(AGE_KIND kind)
    {
        _selectedAgeKind = kind;
    }

    public void SetAgeLevel(int level)
    {
        _ageLevel = level;
    }

    public void SetAgeLevelAddedPoint(int point)
    {
        _ageLevelAddedPoint = point;
    }

    public void SetInitShuffle(bool value)
    {
        // Passing false grants 10 shuffles, then calls itself with true, which ends the recursion,
        // and saves through GameManager, so the flag always ends up true. With 3 shuffles,
        // SetInitShuffle(false) leaves 13 and the flag true.
        _isInitShuffle = value;
        if (!_isInitShuffle)
        {
            SetShuffleItem(10);
            SetInitShuffle(true);
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo(null);
        }
    }

    public void SetShuffleItem(int count)
    {
        // The item setters add their count, so a negative count uses up items with no floor at
        // zero; SetItemInfo is the overwriting path.
        _shuffleItemCount += count;
    }

    public void SetHintItem(int count)
    {
        _hintItemCount += count;
    }

    public void SetUndoItem(int count)
    {
        _undoItemCount += count;
    }

    public void SetPoint(int point)
    {
        _point = point;
    }

    public void SetGameKind(GAME_KIND kind)
    {
        _preGameKind = kind;
    }

    public void SetShareCoinDelay(long time)
    {
        _shareCoinDelay = time;
    }

    public void SetFreeCoinDelay(long time)
    {
        _freeCoinDelay = time;
    }

    public bool IsOwnFork(int id)
    {
        return _ownArrowIds.ContainsKey(id);
    }
    
    /// <summary>
    /// Returns false and changes nothing when the id is already owned; otherwise it adds the id and
    /// returns true.
    /// </summary>
    public bool SetOwnFork(int id)
    {
        if(_ownArrowIds.ContainsKey(id))
        {
            return false;
        }

        _ownArrowIds.Add(id, 0);
        return true;
    }

    public void SetAchieveData(System.Collections.Generic.Dictionary<int, int> achive)
    {
        // Stores the caller's dictionary itself, not a copy, so the increments made by
        // UpdateAchieve are visible to the caller and changes made by the caller are visible here;
        // SetAchieveCurrentData and SetOwnArrowIds share in the same way.
        _achieveDesc = achive;
    }

    public void SetAchieveCurrentData(System.Collections.Generic.Dictionary<int, int> achive)
    {
        _achieveCurrent = achive;
    }

    public void SetNoBanner(bool value)
    {
        _isNoBanner = value;
    }

    public void SetRating(bool vlaue)
    {
        _isRating = vlaue;
    }

    public void SetFacebookLike(bool value)
    {
        _isFaceBookLike = value;
    }

    public void SetOwnArrowIds(System.Collections.Generic.Dictionary<int, int> ids)
    {
        _ownArrowIds = ids;
    }

    /// <summary>
    /// Treats the argument as a change to the balance. A positive change also raises _addCoin, the
    /// running total of coins gained, while a negative change lowers only _coin. From 100 coins and
    /// 40 added, SetCoin(30) gives 130 and 70, and SetCoin(-50) then gives 80 and 70.
    /// </summary>
    public void SetCoin(long coin)
    {
        _coin += coin;
        if(coin > 0)
        {
            _addCoin += coin;
        }
    }

    public void SetAddCoin(long coin)
    {
        _addCoin = coin;
    }

    public void SetBestFruit(long best)
    {
        _bestFruit = best;
    }

    public void SetArrowId(int id)
    {
        _arrowId = id;
    }

    public void SetTutorialShow(bool value)
    {
        _tutorialShow = value;
    }

    public void SetConfirmPolicy(bool value)
    {
        _isConfirmPolicy = value;
    }
    
    public void UpdateAchieve(int id, int count)
    {
        // Stops once progress has reached the target, but the check runs before adding, so
        // progress can pass the target: 9 of 10 plus 5 gives 14. Ids missing from the switch are
        // not changed.
        if (_achieveCurrent[id] >= _achieveDesc[id])
        {
            return;
        }
        switch (id)
        {
            case (int)ACHIVE_KIND.NEW_GRAPHIC:
                _achieveCurrent[id] += count;
                SingletonMonoBehaviour<SocialManager>.Instance.UnlockAchievement(id, count, SavePlayInfo);
                break;
            case (int)ACHIVE_KIND.NEW_SOUND_UP:
                _achieveCurrent[id] += count;
                SingletonMonoBehaviour<SocialManager>.Instance.UnlockAchievement(id, count, SavePlayInfo);
                break;
            case (int)ACHIVE_KIND.GET_ITEM_COUNT:
                _achieveCurrent[id] += count;
                SingletonMonoBehaviour<SocialManager>.Instance.UnlockAchievement(id, count, SavePlayInfo);
                break;
            case (int)ACHIVE_KIND.ADD_SOLITARE:
                _achieveCurrent[id] += count;
                SingletonMonoBehaviour<SocialManager>.Instance.UnlockAchievement(id, count, SavePlayInfo);
                break;
            case (int)ACHIVE_KIND.SOLITARE_COMPLETE_3:
                _achieveCurrent[id] += count;
                SingletonMonoBehaviour<SocialManager>.Instance.UnlockAchievement(id, count, SavePlayInfo);
                break;
            case (int)ACHIVE_KIND.CONTINUOUS_WIN:
                _achieveCurrent[id] += count;
                SingletonMonoBehaviour<SocialManager>.Instance.UnlockAchievement(id, count, SavePlayInfo);
                break;
            case (int)ACHIVE_KIND.TRAVEL_THE_WORLD:
                _achieveCurrent[id] += count;
                SingletonMonoBehaviour<SocialManager>.Instance.UnlockAchievement(id, count, SavePlayInfo);
                break;
            case (int)ACHIVE_KIND.AD_WATCH:
                // The ad-watch case alone calls the UnlockAchievement overload without a count;
                // every other case passes count and the save callback.
                _achieveCurrent[id] += count;
                SingletonMonoBehaviour<SocialManager>.Instance.UnlockAchievement(id, SavePlayInfo);
                break;
            case (int)ACHIVE_KIND.USE_ITEM_COUNT:
                _achieveCurrent[id] += count;
                SingletonMonoBehaviour<SocialManager>.Instance.UnlockAchievement(id, count, SavePlayInfo);
                break;
            case (int)ACHIVE_KIND.GET_GOLD:
                _achieveCurrent[id] += count;
                SingletonMonoBehaviour<SocialManager>.Instance.UnlockAchievement(id, count, SavePlayInfo);
                break;
        }
    }

    public void SetAirPenguinBanner(bool value)
    {
        _isAirPenguinBanner = value;
    }

    public void SetOtherGameBannerIndex(int index)
    {
        _otherGameBannerIndex = index;
    }

    /// <summary>
    /// Callback passed to UnlockAchievement; it ignores its flag and always saves through
    /// GameManager.
    /// </summary>
    private void SavePlayInfo(bool value)
    {
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo(null);
    }

    public void SetDailyMission(AgeOfSolitaireCommon.CDailyMissionInfo info)
    {
        _dailyContinueWin = info.bIsContinueWin;
        _isGetRewardDailyMission = info.bIsGetRewardDailyMission;
        _dailyPoint = info.bIsPoint;
        _dailyTimeAttack = info.bIsTimeAttack;
        _dailyWinsInARow = info.bIsWinsInARow;
        _dailyMissionLevel = info.i32DailyMissionLevel;
        _currentDailyContinueWin = info.i32TotalContinueWinCnt;
        _currentDailyPoint = info.i32TotalPoint;
        _currentDailyTimeAttack = info.i32TotalTimeAttackCnt;
        _currentDailyWinsInARow = info.i32TotalWinsInARowCnt;
        _dailyMissionWinningStreakPoint = info.i32WinningStreakPoint;
        // DateTime.TryParse overwrites savedTime even when it fails, writing DateTime.MinValue, so
        // a string that cannot be parsed stores 0 ticks.
        System.DateTime savedTime = System.DateTime.Now;
        System.DateTime.TryParse(info.strDailyMissionTime, out savedTime);
        _dailyMissionTime = savedTime.Ticks;
    }

    public void SetExtraInfo(AgeOfSolitaireCommon.CExtraInfo info)
    {
        // Deck types other than the one-card and three-card counts leave the previous game kind
        // unchanged.
        switch( info.eGameKind)
        {
            case (AgeOfSolitaireCommon.ECARD_DECK_TYPE)AgeOfSolitaireCommon.CGameSetting.GET_CARD_CNT_ONE:
                SetGameKind(GAME_KIND.ONE);
                break;
            case (AgeOfSolitaireCommon.ECARD_DECK_TYPE)AgeOfSolitaireCommon.CGameSetting.GET_CARD_CNT_THREE:
                SetGameKind(GAME_KIND.THREE);
                break;
        }
        SetBestScoreMessagePopup(info.bIsScoreMessagePopup);
        // A true card-position flag maps to RIGHT and false maps to LEFT.
        if(info.bIsCardPos)
        {
            SetCardPos(CARD_POS.RIGHT);
        }
        else
        {
            SetCardPos(CARD_POS.LEFT);
        }
        SetRating(info.bIsRating);
        SetNoBanner(info.bIsNoBanner);
        SetCardSwitchItem(info.bIsCardSwitch);
        SingletonMonoBehaviour<GameManager>.Instance.isBgm = info.bIsSoundBGM;
        SingletonMonoBehaviour<GameManager>.Instance.isEffect = info.bIsSoundETF;
        // The language preference is written before MessageManager.SetLanguage and
        // GameManager.SetCurrentCulture are called.
        CheckServerLanguage((LANGUAGE)info.i32Language);
        SingletonMonoBehaviour<MessageManager>.Instance.SetLanguage();
        SingletonMonoBehaviour<GameManager>.Instance.SetCurrentCulture();
    }

    /// <summary>
    /// Stores the matching UnityEngine.SystemLanguage, converted with ToInt, under the "language"
    /// key of EncryptedPlayerPrefs; any value without a case falls back to English.
    /// </summary>
    void CheckServerLanguage(LANGUAGE language)
    {
        switch(language)
        {
            case LANGUAGE.KOR:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.Korean.ToInt());
                break;
            case LANGUAGE.ENG:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.English.ToInt());
                break;
            case LANGUAGE.JPN:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.Japanese.ToInt());
                break;
            case LANGUAGE.SPA:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.Spanish.ToInt());
                break;
            case LANGUAGE.GER:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.German.ToInt());
                break;
            case LANGUAGE.FRA:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.French.ToInt());
                break;
            case LANGUAGE.POR:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.Portuguese.ToInt());
                break;
            case LANGUAGE.TAI:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.Thai.ToInt());
                break;
            case LANGUAGE.CHI:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.ChineseSimplified.ToInt());
                break;
            case LANGUAGE.RUS:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.Russian.ToInt());
                break;
            case LANGUAGE.ITA:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.Italian.ToInt());
                break;
            case LANGUAGE.IND:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.Indonesian.ToInt());
                break;
            default:
                EncryptedPlayerPrefs.SetInt("language", UnityEngine.SystemLanguage.English.ToInt());
                break;
        }
    }

    public void SetAgeInfo(AgeOfSolitaireCommon.CAgeInfo info)
    {
        // Casts the server int straight to AGE_KIND and stores all three values through the plain
        // assigning setters.
        SetAge((AGE_KIND)info.i32AgeKind);
        SetAgeLevel(info.shAgeLevel);
        SetAgeLevelAddedPoint(info.i32AgePoint);
    }

    /// <summary>
    /// Overwrites the three item counts, unlike SetUndoItem, SetHintItem and SetShuffleItem, which
    /// add.
    /// </summary>
    public void SetItemInfo(AgeOfSolitaireCommon.CItemInfo info)
    {
        _undoItemCount = info.i32UndoCnt;
        _hintItemCount = info.i32HintCnt;
        _shuffleItemCount = info.i32ShuffleCnt;
    }

    public void SetItemInfo(System.Collections.Generic.Dictionary<AgeOfSolitaireCommon.EITEM_TYPE, int> info)
    {
        // Only item types present in the dictionary are overwritten; missing types keep their
        // counts, and types without a case are ignored.
        var keys = info.Keys;
        var _keys = keys.GetEnumerator();
        while (_keys.MoveNext())
        {
            AgeOfSolitaireCommon.EITEM_TYPE type = _keys.Current;
            switch (type)
            {
                case AgeOfSolitaireCommon.EITEM_TYPE.eItem_Undo:
                    _undoItemCount = info[type];
                    break;
                case AgeOfSolitaireCommon.EITEM_TYPE.eItem_Hint:
                    _hintItemCount = info[type];
                    break;
                case AgeOfSolitaireCommon.EITEM_TYPE.eItem_Shuffle:
                    _shuffleItemCount = info[type];
                    break;
            }
        }
    }
    public void SetPlayInfo(AgeOfSolitaireCommon.CPlayInfo info)
    {
        _bestScore = info.i32BestScore;
        // Both the current streak and the best streak are set from the server's best-streak value.
        _winningStreakPoint = info.i32BestWinningStreak;
        _bestWinningStreak = info.i32BestWinningStreak;
    }
    public void SetEtcInfo(string rewardTime, string freePointTime, string sharePointTime)
    {
        // REtime is reused for all three parses, and each TryParse overwrites it, so each time
        // string is independent. Any string that cannot be parsed stores DateTime.MinValue, which
        // is 0 ticks.
        System.DateTime REtime = System.DateTime.Now;
        System.DateTime.TryParse(rewardTime, out REtime);
        _dailyTime = REtime.Ticks;
        System.DateTime.TryParse(freePointTime, out REtime);
        _freeCoinDelay = REtime.Ticks;
        System.DateTime.TryParse(sharePointTime, out REtime);
        _shareCoinDelay = REtime.Ticks;
    }
}
