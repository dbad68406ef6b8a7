/*
 * Runs the daily-mission popup, which holds a fixed number of missions drawn from the player's
 * save data. Once per local day, Init rolls a new set of missions, and SetLevelData reads each
 * mission's target from a "mission" game-data table. Game results reach the missions through
 * RefreshDailyPointMission or RefreshDailyMissionValue(int, float); these clamp and store progress
 * in play data and then redraw through RefreshDailyMissionValue(). Opening saves the previous game
 * status in _preStatus and switches to POPUP. Closing restores that status, turning PLAY into
 * LOBBY when no card game is running, clears _preStatus and continues the item-receipt check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AgeOfSolitaireCommon;
using ApiProtocol;

public class UIDailyMission : SingletonMonoBehaviour<UIDailyMission>
{
	public GameObject _popup;
	public UILabel[] _title;
	public UILabel[] _pointsLabel;
	public UISlider[] _sliders;
	public UISprite[] _numberBg;
	public UIButtonClick _getBtn;
	public UISprite _lockSpr;
	public UILabel _missionCountLabel;

	/// <summary>
	/// Targets for each mission kind, read by SetLevelData from the destparam column that matches
	/// the current daily mission level. A target stays 0 when the table has no row with that id.
	/// </summary>
	private int _point;
	private int _continueWin;
	private int _timeAttack;
	private int _winsInARow;
	private System.Text.StringBuilder _sb = new System.Text.StringBuilder();
	/// <summary>
	/// Index 0 styles rows whose target is not yet reached, and index 1 styles rows whose target is
	/// met.
	/// </summary>
	private Color[] _colors = new Color[]{new Color(157.0f/255.0f, 157.0f/255.0f, 157.0f/255.0f, 1.0f), new Color(31.0f/255.0f, 210.0f/255.0f, 208.0f/255.0f, 1.0f)};

	/// <summary>
	/// Number of display rows counted as cleared. Only RefreshDailyMissionValue() increments it,
	/// and only NewMission resets it.
	/// </summary>
	private int _missionCount;
	/// <summary>
	/// Per-row flags indexed by display slot, not by mission kind. They make sure each row adds to
	/// _missionCount at most once.
	/// </summary>
	private bool[] _missionClear;

	/// <summary>
	/// NONE means no status is saved. The open paths fill it only from NONE, so nested opens keep
	/// the first status they saw.
	/// </summary>
	private GAME_STATUS _preStatus;

	public GameObject _otherGameBanner;

	protected override void Awake()
	{
		// SetLevelData must run before the refresh, because the targets act as divisors and
		// thresholds there. _missionClear must also be allocated before the refresh indexes it.
		base.Awake();
		this.SetLevelData();
		this._missionClear = new bool[ConstValue.DAILY_MISSION_COUNT];
		this.RefreshDailyMissionValue();
	}

	private void SetLevelData()
	{
		// A level of 0 counts as unset and is raised to 1 and saved, so the column read below is
		// at least destparam1.
		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionLevel == 0)
		{
			SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyMissionLevel(1);
			SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
		}
		this._sb.Length = 0;
		// Every mission row is read. Rows with ids outside the four cases are ignored.
		this._sb.Append("select * from mission");
		List<System.Collections.Hashtable> hashList = SingletonMonoBehaviour<GameData>.Instance.GetGameData(this._sb.ToString());
		for(int i = 0; i < hashList.Count; i++)
		{
			this._sb.Length = 0;
			this._sb.Append("id");
			int id = System.Convert.ToInt32(hashList[i][this._sb.ToString()].ToString());
			this._sb.Length = 0;
			// The column name depends on the level. At level 3, for example, each row's value is
			// read from "destparam3". A row lacking that column returns null from the Hashtable,
			// and the ToString call then throws.
			this._sb.AppendFormat("destparam{0}", SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionLevel);
			switch(id)
			{
			case ConstValue.DAILY_MISSION_POINTS_ID:
				this._point = System.Convert.ToInt32(hashList[i][this._sb.ToString()].ToString());
				break;
				
			case ConstValue.DAILY_MISSION_CONTINUE_WIN_ID:
				this._continueWin = System.Convert.ToInt32(hashList[i][this._sb.ToString()].ToString());
				break;
				
			case ConstValue.DAILY_MISSION_TIME_ATTACK_ID:
				this._timeAttack = System.Convert.ToInt32(hashList[i][this._sb.ToString()].ToString());
				break;

			case ConstValue.DAILY_MISSION_WINS_IN_A_ROW_ID:
				this._winsInARow = System.Convert.ToInt32(hashList[i][this._sb.ToString()].ToString());
				break;
			}
		}
	}
	
	/// <summary>
	/// Recolours only the total in the count label according to the selected age. Ages not listed
	/// keep the default colour. With _missionCount 2 in the space age, the text becomes
	/// "2/[AE9DD8]N[-]", where N is DAILY_MISSION_COUNT. NewMission and RefreshDailyMissionValue()
	/// overwrite this with their own fixed colour.
	/// </summary>
	public void ChangeLabelColor()
	{
		string color = "7A6161";
		switch(SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind)
		{
			case AGE_KIND.STONE_AGE:
				color = "7A6161";
			break;

			case AGE_KIND.CHRISTMAS_AGE:
				color = "3C3158";
				break;

			case AGE_KIND.SPACE_AGE:
				color = "AE9DD8";
			break;
		}

		this._sb.Length = 0;
		this._sb.AppendFormat("{0}/[{1}]{2}[-]", this._missionCount, color, ConstValue.DAILY_MISSION_COUNT);
		this._missionCountLabel.text = this._sb.ToString();
	}

	/// <summary>
	/// Shows the popup only when Init has just rolled a new day of missions. Otherwise CheckReward
	/// decides whether to reopen it for an unclaimed reward.
	/// </summary>
	public void ScriptOpen()
	{
			if(this._preStatus == GAME_STATUS.NONE)
			{
				this._preStatus = SingletonMonoBehaviour<StageManager>.Instance._gameStatus;
			}

			if(this.Init())
			{
				SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(false);
				SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.POPUP);
				// Registers CloseFunc so the popup manager can close this popup and restore the
				// saved status.
				SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);
				this._popup.SetActive(true);

                // The banner appears only when the remote index is nonzero and higher than the
                // index stored after the last banner reward, and the player does not have the
                // no-banner option.
                if (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._otherGameBannerIndex != 0 && SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._otherGameBannerIndex > SingletonMonoBehaviour<GameManager>.Instance._playData._otherGameBannerIndex && !SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
                {
                    _otherGameBanner.SetActive(true);
                }
                else
                {
                    
                }
            }
			else
			{
				this.CheckReward();
			}
	}

	/// <summary>
	/// Unlike ScriptOpen, this path skips the day check and redraws current progress before showing
	/// the popup.
	/// </summary>
	private void Open(string param)
	{
		SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(false);

		if(this._preStatus == GAME_STATUS.NONE)
		{
			this._preStatus = SingletonMonoBehaviour<StageManager>.Instance._gameStatus;
		}

		SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.POPUP);
		this.RefreshDailyMissionValue();

		SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);
		this._popup.SetActive(true);

        if (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._otherGameBannerIndex != 0 && SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._otherGameBannerIndex > SingletonMonoBehaviour<GameManager>.Instance._playData._otherGameBannerIndex && !SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            _otherGameBanner.SetActive(true);
        }
        else
        {

        }
    }

    public void Open()
    {
        Open(string.Empty);
    }

    /// <summary>
    /// _dailyMissionTime holds the ticks of the next local midnight. When it is 0 or has passed, it
    /// moves to the midnight after now and new missions are rolled. For example, at 14:00 on day D
    /// it is set to D+1 00:00. An open at D+1 00:05 then exceeds it, rolls a new set and stores D+2
    /// 00:00.
    /// </summary>
    private bool Init()
	{
		System.DateTime past = new System.DateTime(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionTime);
		System.DateTime now = SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime();

		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionTime == 0)
		{
			// Adding a day and then keeping only the date gives the start of tomorrow in local
			// time.
			now = now.AddDays(1.0f);
			now = new System.DateTime(now.Year, now.Month, now.Day);
			SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyMissionTime(now.Ticks);
			this.NewMission();
			return true;
		}
		else if(now.Ticks > SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionTime)
		{
			now = now.AddDays(1.0f);
			now = new System.DateTime(now.Year, now.Month, now.Day);
			SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyMissionTime(now.Ticks);
			this.NewMission();
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Reopens the popup only when every mission is cleared and the reward is still unclaimed.
	/// Otherwise it drops any status saved by ScriptOpen and continues the same item-receipt check
	/// that the close paths run.
	/// </summary>
	public void CheckReward()
	{
		if(_missionCount >= ConstValue.DAILY_MISSION_COUNT && !SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission)
		{
			this.RefreshDailyMissionValue();
			Open(string.Empty);
		}
		else
		{
			_preStatus = GAME_STATUS.NONE;
			SingletonMonoBehaviour<FirebaseMessageManager>.Instance.CheckRecieveItem();
		}
	}

	private void NewMission()
	{
		// The level is the age kind's integer value plus one. Targets are reloaded for that level
		// before play data resets the missions.
		SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyMissionLevel(FastEnumConvert.ToInt32<AGE_KIND>(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind) + 1);
		this.SetLevelData();
		SingletonMonoBehaviour<GameManager>.Instance._playData.InitDailyMisstion();
		
		// Kinds are drawn without replacement: each pick removes its index from the pool. With
		// four kinds and three picks, pool [0,1,2,3] and idx 2 choose kind 2 and leave [0,1,3].
		// DAILY_MISSION_COUNT must not exceed DAILY_MISSION_KIND_COUNT, or a later draw indexes an
		// empty list.
		List<int> kindList = new List<int>(ConstValue.DAILY_MISSION_KIND_COUNT);
		
		for(int i = 0; i < ConstValue.DAILY_MISSION_KIND_COUNT; i++)
		{
			kindList.Add(i);
		}

		int idx = 0;
		for(int i = 0; i < ConstValue.DAILY_MISSION_COUNT; i++)
		{
			idx = Random.Range(0, kindList.Count);
			switch((DAILY_MISSION)kindList[idx])
			{
			case DAILY_MISSION.POINT:
				SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyPoint(true);
				break;
				
			case DAILY_MISSION.CONTINUE_WIN:
				SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyContinueWin(true);
				break;
				
			case DAILY_MISSION.TIMEATTACK:
				SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyTimeAttack(true);
				break;

			case DAILY_MISSION.WINS_IN_A_ROW:
				SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyWinsInARow(true);
				break;
			}

			kindList.RemoveAt(idx);
		}

		// Rows are filled in a fixed kind order (point, continue win, time attack, wins in a row),
		// not in pick order. tempCount is the row slot, so the UI arrays need at least
		// DAILY_MISSION_COUNT entries.
		int tempCount = 0;
		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyPoint)
		{
			this._sb.Length = 0;
			this._sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.PAYMENT_11), this._point);
			this._title[tempCount].text = this._sb.ToString();
			this._sliders[tempCount].value = 0.0f;
			this._numberBg[tempCount].color = this._colors[0];
			this._sb.Length = 0;
			this._sb.AppendFormat("{0:#,##0} / {1:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyPoint, this._point);
			this._pointsLabel[tempCount].text = this._sb.ToString();
			this._title[tempCount].color = this._colors[0];
			tempCount++;
		}
		
		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyContinueWin)
		{
			this._sb.Length = 0;
			this._sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.PAYMENT_12), this._continueWin);
			this._title[tempCount].text = this._sb.ToString();
			this._sliders[tempCount].value = 0.0f;
			this._numberBg[tempCount].color = this._colors[0];
			this._sb.Length = 0;
			this._sb.AppendFormat("{0:#,##0} / {1:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyContinueWin, this._continueWin);
			this._pointsLabel[tempCount].text = this._sb.ToString();
			this._title[tempCount].color = this._colors[0];
			tempCount++;
		}
		
		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTimeAttack)
		{
			this._sb.Length = 0;
			// The time-attack title takes two values: the per-game time target and the fixed
			// number of qualifying games.
			this._sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.PAYMENT_13), this._timeAttack, ConstValue.DAILY_MISSION_TIME_ATTACK_MAX_CNT);
			this._title[tempCount].text = this._sb.ToString();
			this._sliders[tempCount].value = 0.0f;
			this._numberBg[tempCount].color = this._colors[0];
			this._sb.Length = 0;
			this._sb.AppendFormat("{0:#,##0} / {1:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyTimeAttack, ConstValue.DAILY_MISSION_TIME_ATTACK_MAX_CNT);
			this._pointsLabel[tempCount].text = this._sb.ToString();
			this._title[tempCount].color = this._colors[0];
			tempCount++;
		}

		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyWinsInARow)
		{
			this._sb.Length = 0;
			this._sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.PAYMENT_14), this._winsInARow);
			this._title[tempCount].text = this._sb.ToString();
			this._sliders[tempCount].value = 0.0f;
			this._numberBg[tempCount].color = this._colors[0];
			this._sb.Length = 0;
			this._sb.AppendFormat("{0:#,##0} / {1:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyWinsInARow, this._winsInARow);
			this._pointsLabel[tempCount].text = this._sb.ToString();
			this._title[tempCount].color = this._colors[0];
			tempCount++;
		}

		// A new set starts with the reward locked.
		this.SwitchRewardBtn(false);

		SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

		// Clearing the flags lets the next refresh count cleared rows from zero.
		for(int i = 0; i < this._missionClear.Length; i++)
		{
			this._missionClear[i] = false;
		}

		this._missionCount = 0;
		this._sb.Length = 0;
		this._sb.AppendFormat("{0}/[7A6161FF]{1}[-]", this._missionCount, ConstValue.DAILY_MISSION_COUNT);
		this._missionCountLabel.text = this._sb.ToString();
		
		// Reports the new mission set to the server.
		this.DailyMissionUpdate();
	}

	/// <summary>
	/// Success needs no further work. Failure shows a retry popup whose callback calls this method
	/// again, so the request repeats until it succeeds.
	/// </summary>
	private void DailyMissionUpdate()
	{
		SingletonMonoBehaviour<NetworkManager>.Instance.DailyMission(
			(bool result, NoneNotify value)=>
			{
				if(result)
				{
				}
				else
				{
					SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.COMMON_14), 
					                                       SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode), 
					                                       BUTTON_KIND.RETRY, 
					                                       null, 
					                                       null, 
					                                       null, 
					                                       (retry)=>
					                                       {
					                                       	this.DailyMissionUpdate();
					                                       }, 
					                                       null
					                                      );
				}
			}
		);
	}
	
	/// <summary>
	/// Redraws the rows in the same kind order as NewMission, so each slot index refers to the same
	/// mission. The slider is current over target: 1500 of 2000 gives 0.75 and the label "1,500 /
	/// 2,000". A cleared row stays counted until NewMission clears the flags, even if progress
	/// later drops.
	/// </summary>
	public void RefreshDailyMissionValue()
	{
		int tempCount = 0;
		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyPoint)
		{
			this._sb.Length = 0;
			this._sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.PAYMENT_11), this._point);
			this._title[tempCount].text = this._sb.ToString();
			this._sliders[tempCount].value = (float)SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyPoint / (float)this._point;
			this._sb.Length = 0;
			this._sb.AppendFormat("{0:#,##0} / {1:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyPoint, this._point);
			this._pointsLabel[tempCount].text = this._sb.ToString();

			if(SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyPoint >= this._point)
			{
				this._numberBg[tempCount].color = this._colors[1];
				this._title[tempCount].color = this._colors[1];
				if(!this._missionClear[tempCount])
				{
					this._missionCount++;
					this._missionClear[tempCount] = true;
				}
			}
			else
			{
				this._numberBg[tempCount].color = this._colors[0];
				this._title[tempCount].color = this._colors[0];
			}
			tempCount++;
		}

		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyContinueWin)
		{
			this._sb.Length = 0;
			this._sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.PAYMENT_12), this._continueWin);
			this._title[tempCount].text = this._sb.ToString();
			this._sliders[tempCount].value = (float)SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyContinueWin / (float)this._continueWin;
			this._sb.Length = 0;
			this._sb.AppendFormat("{0:#,##0} / {1:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyContinueWin, this._continueWin);
			this._pointsLabel[tempCount].text = this._sb.ToString();

			if(SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyContinueWin >= this._continueWin)
			{
				this._numberBg[tempCount].color = this._colors[1];
				this._title[tempCount].color = this._colors[1];
				if(!this._missionClear[tempCount])
				{
					this._missionCount++;
					this._missionClear[tempCount] = true;
				}
			}
			else
			{
				this._numberBg[tempCount].color = this._colors[0];
				this._title[tempCount].color = this._colors[0];
			}
			tempCount++;
		}

		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTimeAttack)
		{
			this._sb.Length = 0;
			this._sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.PAYMENT_13), this._timeAttack, ConstValue.DAILY_MISSION_TIME_ATTACK_MAX_CNT);
			this._title[tempCount].text = this._sb.ToString();
			// For time attack the bar measures qualifying games against the fixed maximum count.
			// _timeAttack is only the per-game time limit.
			this._sliders[tempCount].value = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyTimeAttack / (float)ConstValue.DAILY_MISSION_TIME_ATTACK_MAX_CNT;
			this._sb.Length = 0;
			this._sb.AppendFormat("{0:#,##0} / {1:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyTimeAttack, ConstValue.DAILY_MISSION_TIME_ATTACK_MAX_CNT);
			this._pointsLabel[tempCount].text = this._sb.ToString();

			if(SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyTimeAttack >= ConstValue.DAILY_MISSION_TIME_ATTACK_MAX_CNT)
			{
				this._numberBg[tempCount].color = this._colors[1];
				this._title[tempCount].color = this._colors[1];
				if(!this._missionClear[tempCount])
				{
					this._missionCount++;
					this._missionClear[tempCount] = true;
				}
			}
			else
			{
				this._numberBg[tempCount].color = this._colors[0];
				this._title[tempCount].color = this._colors[0];
			}
			tempCount++;
		}

		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyWinsInARow)
		{
			this._sb.Length = 0;
			this._sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.PAYMENT_14), this._winsInARow);
			this._title[tempCount].text = this._sb.ToString();
			this._sliders[tempCount].value = (float)SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyWinsInARow / (float)this._winsInARow;
			this._sb.Length = 0;
			this._sb.AppendFormat("{0:#,##0} / {1:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyWinsInARow, this._winsInARow);
			this._pointsLabel[tempCount].text = this._sb.ToString();
			
			if(SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyWinsInARow >= this._winsInARow)
			{
				this._numberBg[tempCount].color = this._colors[1];
				this._title[tempCount].color = this._colors[1];
				if(!this._missionClear[tempCount])
				{
					this._missionCount++;
					this._missionClear[tempCount] = true;
				}
			}
			else
			{
				this._numberBg[tempCount].color = this._colors[0];
				this._title[tempCount].color = this._colors[0];
			}
		}
		
		this._sb.Length = 0;
		// The label is rewritten with a fixed colour, replacing any age colour set by
		// ChangeLabelColor.
		this._sb.AppendFormat("{0}/[7A6161FF]{1}[-]", this._missionCount, ConstValue.DAILY_MISSION_COUNT);
		this._missionCountLabel.text = this._sb.ToString();

		// The reward button unlocks only when every row is cleared and the reward has not been
		// taken.
		if(this._missionCount >= ConstValue.DAILY_MISSION_COUNT && !SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission)
		{
			this.SwitchRewardBtn(true);
		}
		else
		{
			this.SwitchRewardBtn(false);
		}
	}

	/// <summary>
	/// Adds points toward the point mission, capped at the target. With 1800 stored, 500 added and
	/// a target of 2000, 2000 is stored. Returns false without changes when the reward was claimed
	/// or no point mission is active.
	/// </summary>
	public bool RefreshDailyPointMission(int point)
	{
		if(SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission)
		{
			return false;
		}

		if(!SingletonMonoBehaviour<GameManager>.Instance._playData._dailyPoint)
		{
			return false;
		}

		int tempPoint = Mathf.Min(SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyPoint + point, this._point);
		SingletonMonoBehaviour<GameManager>.Instance._playData.SetCurrentDailyPoint(tempPoint);
		this.RefreshDailyMissionValue();

		return true;
	}

	/// <summary>
	/// Applies one game result to every active mission and skips everything once the reward is
	/// claimed. Each counter is clamped to its target, so repeated calls never exceed it.
	/// </summary>
	public void RefreshDailyMissionValue(int point, float time)
	{
		if(SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission)
		{
			return;
		}

		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyPoint)
		{
			int tempPoint = Mathf.Min(SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyPoint + point, this._point);
			SingletonMonoBehaviour<GameManager>.Instance._playData.SetCurrentDailyPoint(tempPoint);
		}

		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyContinueWin)
		{
			int tempCount = Mathf.Min(SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyContinueWin + 1, this._continueWin);
			SingletonMonoBehaviour<GameManager>.Instance._playData.SetCurrentDailyContinueWin(tempCount);
		}

		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTimeAttack)
		{
			// _timeAttack is read as minutes and compared with time in seconds. A target of 5
			// gives 300, so a time of 300 or less counts one more qualifying game.
			float tempPointValue = (float)this._timeAttack * 60.0f;
			if(time <= (tempPointValue))
			{
				int tempCount = Mathf.Min(SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyTimeAttack + 1, ConstValue.DAILY_MISSION_TIME_ATTACK_MAX_CNT);
				SingletonMonoBehaviour<GameManager>.Instance._playData.SetCurrentDailyTimeAttack(tempCount);
			}
		}
		
		if(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyWinsInARow)
		{
			// Takes the larger of the current streak and the stored value, so progress never falls
			// when a streak resets. A streak of 2 with 4 stored and a target of 5 keeps 4.
			int tempCount = Mathf.Min(Mathf.Max(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionWinningStreakPoint, SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyWinsInARow),this._winsInARow);
			SingletonMonoBehaviour<GameManager>.Instance._playData.SetCurrentDailyWinsInARow(tempCount);
		}

		this.RefreshDailyMissionValue();
	}

	private void SwitchRewardBtn(bool value)
	{
		// The lock sprite always shows the opposite state of the get button.
		this._lockSpr.enabled = !value;
		this._getBtn.SetActive(value);
	}

	/// <summary>
	/// Closes first, which restores the saved status, and then opens the reward screen for the
	/// daily mission.
	/// </summary>
	private void GetReward(string param)
	{
		this.Close(string.Empty);
		SingletonMonoBehaviour<UIReward>.Instance.Open(REWARD_KIND.DAILY_MISSION);
	}

	/// <summary>
	/// Called by the popup manager through the function registered on open. It mirrors Close but
	/// does not remove that registration itself.
	/// </summary>
	private void CloseFunc(bool value)
	{
		SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);

		this._popup.SetActive(false);
		this._otherGameBanner.SetActive(false);

		// Restoring PLAY outside a card game would be wrong, so it falls back to LOBBY.
		if(!SingletonMonoBehaviour<CardManager>.Instance._isInGame && this._preStatus == GAME_STATUS.PLAY)
		{
			this._preStatus = GAME_STATUS.LOBBY;
		}

		SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(this._preStatus);
		
		this._preStatus = GAME_STATUS.NONE;
		
		SingletonMonoBehaviour<FirebaseMessageManager>.Instance.CheckRecieveItem();
	}
	
	private void Close(string param)
	{
		// Closing from inside this class removes the registered close function before restoring
		// state.
		SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
		SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);

		this._popup.SetActive(false);
		this._otherGameBanner.SetActive(false);

		if(!SingletonMonoBehaviour<CardManager>.Instance._isInGame && this._preStatus == GAME_STATUS.PLAY)
		{
			this._preStatus = GAME_STATUS.LOBBY;
		}

		SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(this._preStatus);

		this._preStatus = GAME_STATUS.NONE;

		SingletonMonoBehaviour<FirebaseMessageManager>.Instance.CheckRecieveItem();
	}

    /// <summary>
    /// Ignored while loading. Otherwise it logs the banner event and shows a popup that describes
    /// the shuffle-card reward, with ClickOtherGameBannerReward as its callback. It then flags an
    /// ad as showing and opens the remote URL.
    /// </summary>
    public void OnClickOtherGameBannerUrl()
    {
        if (GameManager._isOnLoading == true)
        {
            return;
        }

        SingletonMonoBehaviour<AppsFlyerManager>.Instance.SendEvent(APPSFLYER_EVENT.MISSIONBANNER);
        _sb.Length = 0;
        _sb.AppendFormat("{0} {1} x{2:#,##0}",
            SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.SHOP_CARD_SHUFFLE),
            SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.INGAME_UI_68),
            ConstValue.FIREBASE_KING_BANNER_CARD_COUNT);
        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.COMMON_14), this._sb.ToString(), BUTTON_KIND.OK, null, null, ClickOtherGameBannerReward, null, null);

        SingletonMonoBehaviour<AdsManager>.Instance._isAdShow = true;
        Application.OpenURL(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._otherGameUrl);
    }

    /// <summary>
    /// Grants the shuffle items and stores the current remote banner index. Because of that stored
    /// index, the open paths hide the banner until a higher index arrives. The data is saved
    /// locally and then synced to the server.
    /// </summary>
    private void ClickOtherGameBannerReward(bool result)
    {
        this._otherGameBanner.SetActive(false);

        SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(ConstValue.FIREBASE_KING_BANNER_CARD_COUNT);
        SingletonMonoBehaviour<IngameUIController>.Instance.SetShuffle();
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetOtherGameBannerIndex(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._otherGameBannerIndex);
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

        this.UpdateItem();
    }

    /// <summary>
    /// On success, local item info is replaced by the server's copy, the item UI refreshes and the
    /// data is saved. On failure, a retry popup calls this method again.
    /// </summary>
    private void UpdateItem()
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.UpdateItem(
            (bool value, CUpdateItemNotify data) =>
            {
                if (value == true)
                {// Success
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetItemInfo(data.cItemInfo);
                    SingletonMonoBehaviour<IngameUIController>.Instance.RefreshAllItem();
                    SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
                }
                else
                {// Fail
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(MESSAGE.COMMON_14),
                                                           SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(data.ErrorCode),
                                                           BUTTON_KIND.RETRY,
                                                           null,
                                                           null,
                                                           null,
                                                           (retry) =>
                                                           {
                                                               this.UpdateItem();
                                                           },
                                                           null
                                                          );
                }
            }
        );
    }

	/// <summary>
	/// Adds nothing beyond the base teardown.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
