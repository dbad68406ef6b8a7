/*
 * Drives the village screen: a scrolling list with one item per age, read from the game data
 * tables into _ageList, plus the age title, arrows, background and music for the centered age.
 * Init or Reload parses the tables, hooks up the list view, may unlock the next age through
 * CheckUpdateAge, then focuses the saved selected age and finishes in InitCallBack. Drags and
 * arrow clicks end in OnCenterScrol or OnFinishedSetFocus. These update _selectedAge for any
 * centered item, but move _currentAge, the saved selection and the music only for unlocked ages.
 * _canScroll keeps these scrolls from overlapping, and SetCurrentSelectedAge waits on it before
 * returning the view to the current age.
 */
using CallbackDefs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using ProductConst;
using TileConst;
using ValueType;
using ClassType;
using CardConst;
using StageConst;
using CalmevikEnums;

public class UIVillage : SingletonMonoBehaviour<UIVillage> {

	#region system function
	/// <summary>
	/// Wires the centering and drag callbacks that maintain _canScroll and the selection, and sets
	/// the default spring strength of 35 that NextAge and NextNewAge lower to 8 for their own
	/// scroll.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		_centerOnChild.onFinished = OnFinishedScroll;
		_centerOnChild.onCenter = OnCenterScrol;
		_scroll.onDragStarted = OnDragStartScroll;
		_canScroll = true;
		_strength = 35f;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	#endregion

	#region properties
	public CUIListView _listView;
	/// <summary>
	/// One list per age kind, indexed as _ageList[ageKind][buildLevel]; the array length equals
	/// ageCount from the system table, and only entry 0 of each list carries the age names and
	/// background settings.
	/// </summary>
	List<AGE_INFO>[] _ageList;
	public UICenterOnChild _centerOnChild;
	public UIScrollView _scroll;
	public UIPanel _scrollPanel;
	/// <summary>
	/// Scratch reference reused by OnCenterScrol and OnFinishedSetFocus; each of them sets it back
	/// to null when done.
	/// </summary>
	CAge _tempAge;
	/// <summary>
	/// False while a drag, an arrow scroll or a next-age scroll is running; arrow clicks are
	/// ignored and WaitScrollComplteProc keeps waiting until it is true again.
	/// </summary>
	bool _canScroll;
	int ageCount;
	/// <summary>
	/// strength of spring effect
	/// </summary>
	public float _strength { get; private set; }
	/// <summary>
	/// Callback stored by SetCurrentSelectedAge; it is invoked once with true and then cleared.
	/// </summary>
	System.Action<bool> _action;
	#endregion

	#region functions
	/// <summary>
	/// Sets the background sprite to "&lt;age kind number&gt;_bg", for example "3_bg" for kind
	/// value 3, and chooses a track in the age's band of BGMCLIP indices: three per age, two for
	/// ICE_AGE, USA_AGE and CHINA_AGE. If music has already started and the index is inside the
	/// band, the track is kept; otherwise Random.Range, whose upper bound is exclusive, picks one,
	/// so Range(3, 6) yields 3, 4 or 5, and the card board color changes with it.
	/// </summary>
	public void PlayBgm() {
		_sb.Length = 0;
		_sb.AppendFormat("{0}_bg", (int)SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind);
		_bgSpr.spriteName = _sb.ToString();
		// Every call hides the back prop first, so it shows only while SPACE_AGE is selected and
		// disappears when switching away.
		_backPropObj.SetActive(false);
		switch(SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind) {
			case AGE_KIND.STONE_AGE:
				// The card board color is applied only together with a new pick, so a kept track
				// also keeps the color already set.
				if(!(_isBgmStartCheck && _currentBgmIndex >= 0 && _currentBgmIndex < 3)) {
					_currentBgmIndex = UnityEngine.Random.Range(0, 3);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[0];
				}
				break;
			case AGE_KIND.MIDDLE_AGE:
				if(!(_isBgmStartCheck && _currentBgmIndex >= 3 && _currentBgmIndex < 6)) {
					_currentBgmIndex = UnityEngine.Random.Range(3, 6);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[1];
				}
				break;
			case AGE_KIND.INDUSTRIAL_AGE:
				if(!(_isBgmStartCheck && _currentBgmIndex >= 6 && _currentBgmIndex < 9)) {
					_currentBgmIndex = UnityEngine.Random.Range(6, 9);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[2];
				}
				break;
			case AGE_KIND.RELAXATION_AGE:
				if(!(_isBgmStartCheck && _currentBgmIndex >= 9 && _currentBgmIndex < 12)) {
					_currentBgmIndex = UnityEngine.Random.Range(9, 12);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[3];
				}
				break;
			case AGE_KIND.HALLOWEEN_AGE:
				if(!(_isBgmStartCheck && _currentBgmIndex >= 12 && _currentBgmIndex < 15)) {
					_currentBgmIndex = UnityEngine.Random.Range(12, 15);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[4];
				}
                break;
            case AGE_KIND.GLOBAL_AGE:
				if (!(_isBgmStartCheck && _currentBgmIndex >= 15 && _currentBgmIndex < 18))
				{
					_currentBgmIndex = UnityEngine.Random.Range(15, 18);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[5];
				}
                break;
			case AGE_KIND.CHRISTMAS_AGE:
				if(!(_isBgmStartCheck && _currentBgmIndex >= 18 && _currentBgmIndex < 21)) {
					_currentBgmIndex = UnityEngine.Random.Range(18, 21);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[6];
				}
				break;
			case AGE_KIND.SPACE_AGE:
				_backPropObj.SetActive(true);
				if (!(_isBgmStartCheck && _currentBgmIndex >= 21 && _currentBgmIndex < 24))
				{
					_currentBgmIndex = UnityEngine.Random.Range(21, 24);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[7];
				}
                break;
			case AGE_KIND.JAPAN_AGE:
				if (!(_isBgmStartCheck && _currentBgmIndex >= 24 && _currentBgmIndex < 27))
				{
					_currentBgmIndex = UnityEngine.Random.Range(24, 27);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[8];
				}
                break;
			case AGE_KIND.ICE_AGE:
				if (!(_isBgmStartCheck && _currentBgmIndex >= 27 && _currentBgmIndex < 29))
				{
					_currentBgmIndex = UnityEngine.Random.Range(27, 29);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[9];
				}
                break;
            case AGE_KIND.USA_AGE:
				if (!(_isBgmStartCheck && _currentBgmIndex >= 29 && _currentBgmIndex < 31))
				{
					_currentBgmIndex = UnityEngine.Random.Range(29, 31);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[10];
				}
                break;
            case AGE_KIND.CHINA_AGE:
				if (!(_isBgmStartCheck && _currentBgmIndex >= 31 && _currentBgmIndex < 33))
				{
					_currentBgmIndex = UnityEngine.Random.Range(31, 33);
					_currentBgm = (BGMCLIP)_currentBgmIndex;
					_cardBoardBackSpr.color = _cardBoardBackColor[11];
				}
                break;
		}
		_bgSpr.spriteName = _sb.ToString();
		// BgmEndNotice is passed as the callback, and the next track in the same band follows from
		// there.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(_currentBgm, false, BgmEndNotice);

		SingletonMonoBehaviour<CardManager>.Instance.SetFixedCardSpr();
		
		// Once set, the band checks above can keep an already running track instead of rolling a
		// new one.
		if (!_isBgmStartCheck)
		{
			_isBgmStartCheck = true;
		}

		SingletonMonoBehaviour<IngameUIController>.Instance.RefreshFreePointLabel();
	}

	/// <summary>
	/// Advances to the next track in the band of the age kind that is selected now, wrapping to the
	/// band start: in MIDDLE_AGE, 4 becomes 5, and 5 becomes 6, which wraps to 3. Age kinds with no
	/// case keep the index, so the same clip is played again.
	/// </summary>
	void BgmEndNotice(bool value) {
		switch(SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind) {
			case AGE_KIND.STONE_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 3) {
					_currentBgmIndex = 0;
				}
				break;
			case AGE_KIND.MIDDLE_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 6) {
					_currentBgmIndex = 3;
				}
				break;
			case AGE_KIND.INDUSTRIAL_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 9) {
					_currentBgmIndex = 6;
				}
				break;
			case AGE_KIND.RELAXATION_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 12) {
					_currentBgmIndex = 9;
				}
				break;
			case AGE_KIND.HALLOWEEN_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 15) {
					_currentBgmIndex = 12;
				}
				break;
            case AGE_KIND.GLOBAL_AGE:
                _currentBgmIndex++;
                if (_currentBgmIndex >= 18)
                {
                    _currentBgmIndex = 15;
                }
                break;
            case AGE_KIND.CHRISTMAS_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 21) {
					_currentBgmIndex = 18;
				}
				break;
			case AGE_KIND.SPACE_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 24) {
					_currentBgmIndex = 21;
				}
				break;
			case AGE_KIND.JAPAN_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 27) {
					_currentBgmIndex = 24;
				}
				break;
			case AGE_KIND.ICE_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 29) {
					_currentBgmIndex = 27;
				}
                break;
            case AGE_KIND.USA_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 31) {
					_currentBgmIndex = 29;
				}
                break;
            case AGE_KIND.CHINA_AGE:
				_currentBgmIndex++;
				if ( _currentBgmIndex >= 33) {
					_currentBgmIndex = 31;
				}
                break;
		}

		_currentBgm = (BGMCLIP)_currentBgmIndex;
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(_currentBgm, false, BgmEndNotice);
	}

	/// <summary>
	/// An age counts as cleared when its id is below the unlocked age kind. It also counts when it
	/// is the unlocked kind, the build level is 8 and the added points equal that level's required
	/// points. Example: unlocked kind 2, level 8, 500 added points and _ageList[2][8]._requirePoint
	/// of 500 give true for ids 0, 1 and 2 and false for 3.
	/// </summary>
	public bool IsClearAge(int id) {
		if(id < (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind) {
			return true;
		} else {
			if(id == (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind) {
				// The && short-circuits, so GetAgePoint runs only at level 8 and reads row 8; the
				// unlocked age therefore needs at least nine rows. Level 8 is the last of the
				// _wholeBuildCount buildings, levels 0 to 8.
				if(SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel == 8 && SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint == GetAgePoint()) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same test for the centered unlocked age; returns false while _currentAge is null, which is
	/// the case between NextAge or NextNewAge and the end of their scroll.
	/// </summary>
	public bool IsClearAge() {
		if(null == _currentAge) {
			return false;
		}
		if(_currentAge._id < (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind) {
			return true;
		} else {
			if(_currentAge._id == (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind) {
				if(SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel == 8 && SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint == GetAgePoint()) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Required points for the current build level of the unlocked age; the level is used directly
	/// as a row index, so a level of -1, as set when an age is unlocked, would be out of range.
	/// </summary>
	int GetAgePoint() {
		return _ageList[(int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind][SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel]._requirePoint;
	}

	/// <summary>
	/// The centered age that is also unlocked, with an id of at most the unlocked kind; music,
	/// clouds and the saved selected age follow it, while _selectedAge follows whatever item is
	/// centered, locked or not.
	/// </summary>
	public CAge _currentAge { get; private set; }
	/// <summary>
	/// Mirrors _selectedAge._id; WaitScrollComplteProc compares it with _currentId to tell that a
	/// locked age is centered.
	/// </summary>
	int _selectedId;
	int _currentId;
	public CAge _selectedAge { get; private set; }
	/*
	* 화면 스크롤바 이동시 호출, 나이빌리지 넘어가기 전엔 나이 타이틀, 비인게임바를 가린다.
	*/
	private void OnCenterScrol(GameObject go) {
		// Called when the centering helper settles on a child; the _preId check makes repeated
		// notifications for the same item do nothing.
		if(null == go) {
			return;
		}
		_tempAge = go.GetComponent<CAge>();
		if(null != _tempAge) {
			if(_tempAge._id != _preId) {
				_preId = _tempAge._id;
				_selectedAge = _tempAge;
				_selectedId = _selectedAge._id;
				// A locked age only updates _selectedAge. An unlocked one stops the old clouds,
				// starts the new ones, saves it as the selected kind and then plays music, in that
				// order so PlayBgm reads the kind just saved.
				if(_tempAge._id <= (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind) {
					if(null != _currentAge) {
						_currentAge.StopCloud();
					}
					_currentAge = _tempAge;
					_currentId = _currentAge._id;
					_currentAge.MoveCloud();
					SingletonMonoBehaviour<GameManager>.Instance._playData.SetSelectedAge(_currentAge._ageKind);
					SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
					PlayBgm();
				}
				// An item with id 10 that is marked as an ads object gets the fixed "Cross_bg"
				// background in place of the per-age one.
				if(_tempAge._id == 10 && _tempAge._isAdsObj)
				{
					_sb.Length = 0;
					_sb.Append("Cross_bg");
					_bgSpr.spriteName = _sb.ToString();
				}
				_tempAge = null;
				// Arrows and title are refreshed on every change of the centered item, whether the
				// age is locked or not.
				ArrowCheck();
				SetAgeTitle();
			}
		}
	}

	/// <summary>
	/// Rebuilds _ageList with the same parsing as Init but refreshes the existing list view instead
	/// of initialising it, and always lets CheckUpdateAge move the selected age along with a newly
	/// unlocked one. InitCallBack is passed as the completion callback of the focus on the saved
	/// selected age.
	/// </summary>
	public void Reload() {
		List<System.Collections.Hashtable> list = SingletonMonoBehaviour<GameData>.Instance.GetGameData("select * from system where name = agecount");
		// The age count comes from the "agecount" row of the system table; it sizes _ageList and
		// bounds every loop over ages in this class.
		ageCount = System.Convert.ToInt32(list[0]["value"].ToString());
		_ageList = new List<AGE_INFO>[ageCount];
		List<System.Collections.Hashtable> list2 = null;
		for(int i = 0; i < ageCount; i++) {
			list2 = SingletonMonoBehaviour<GameData>.Instance.GetGameData(string.Format("select * from age where id = '{0}'", i));
			_ageList[i] = new List<AGE_INFO>();
			List<int> buildPoints = null;
			// When the FireBase build level data has an entry for this age, its list replaces the
			// "point" column; it is indexed by row, so it needs at least as many entries as the
			// age has rows.
			if(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._buildLevelData.ContainsKey(i))
			{
				buildPoints = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._buildLevelData[i];
			}
			for(int j = 0; j < list2.Count; j++) {
				AGE_INFO agedata = new AGE_INFO();
				_sb.Length = 0;
				_sb.Append("id");
				agedata._id = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				// Only the first row of an age reads the names, banner heights and middle ground;
				// later rows leave those fields at their defaults, which is why SetAgeTitle and
				// IsNextAgeExist read row 0.
				if(j == 0) {
					_sb.Length = 0;
					_sb.Append("name");
					agedata._name = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_eng");
					agedata._name_eng = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_jpn");
					agedata._name_jpn = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_spa");
					agedata._name_spa = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_ger");
					agedata._name_ger = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_fra");
					agedata._name_fra = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_por");
					agedata._name_por = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_tai");
					agedata._name_tai = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_chi");
					agedata._name_chi = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_rus");
					agedata._name_rus = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_ita");
					agedata._name_ita = list2[j][_sb.ToString()].ToString();
                    _sb.Length = 0;
                    _sb.Append("name_ind");
                    agedata._name_ind = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("bannery");
					agedata._bannerObjectPos = new Vector3(0f, GameManager.CultureNumeric(list2[j][_sb.ToString()].ToString()));
					_sb.Length = 0;
					_sb.Append("nobannery");
					agedata._nobannerObjectPos = new Vector3(0f, GameManager.CultureNumeric(list2[j][_sb.ToString()].ToString()));
					_sb.Length = 0;
					_sb.Append("midbg");
					// A non-empty "midbg" value turns on the second ground, placed from "midbgpos"
					// written as "x/y"; for example "10/-20" gives (10, -20, 0).
					if(list2[j][_sb.ToString()] != null && !string.IsNullOrEmpty(list2[j][_sb.ToString()].ToString())) {
						agedata._isGround2 = true;
						_sb.Length = 0;
						_sb.Append("midbgpos");
						string[] splitArray = list2[j][_sb.ToString()].ToString().Split('/');
						agedata._ground2LocalPos = new Vector3(GameManager.CultureNumeric(splitArray[0]), GameManager.CultureNumeric(splitArray[1]), 0f);
						_sb.Length = 0;
						_sb.Append("middepth");
						agedata._ground2Depth = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
					} else {
						agedata._isGround2 = false;
					}
				}
				_sb.Length = 0;
				_sb.Append("structure");
				agedata._structure = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_eng");
				agedata._structure_eng = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_jpn");
				agedata._structure_jpn = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_spa");
				agedata._structure_spa = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_ger");
				agedata._structure_ger = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_fra");
				agedata._structure_fra = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_por");
				agedata._structure_por = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_tai");
				agedata._structure_tai = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_chi");
				agedata._structure_chi = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_rus");
				agedata._structure_rus = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_ita");
				agedata._structure_ita = list2[j][_sb.ToString()].ToString();
                _sb.Length = 0;
                _sb.Append("structure_ind");
                agedata._structure_ind = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("particleindex");
				// A null "particleindex" leaves no pool names, and an empty string leaves the
				// field at its default. A value like "3/7" becomes two POOL_NAME entries cast from
				// 3 and 7.
				if(list2[j][_sb.ToString()] != null) {
					string str = list2[j][_sb.ToString()].ToString();
					if(!string.IsNullOrEmpty(str)) {
						string[] indexArray = str.Split('/');
						agedata._particlePoolName = new POOL_NAME[indexArray.Length];
						for(int a = 0; a < indexArray.Length; a++) {
							agedata._particlePoolName[a] = (POOL_NAME)System.Convert.ToInt32(indexArray[a]);
						}
					}
				} else {
					agedata._particlePoolName = null;
				}
				_sb.Length = 0;
				_sb.Append("buildindex");
				agedata._index = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				// Without FireBase data for this age, the required points come from the table's
				// "point" column of the same row.
				if(null == buildPoints) {
					_sb.Length = 0;
					_sb.Append("point");
					agedata._requirePoint = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				} else {
					agedata._requirePoint = buildPoints[j];
				}
				_sb.Length = 0;
				_sb.Append("localpos");
				string[] localPosArray = list2[j][_sb.ToString()].ToString().Split('/');
				agedata._localPosition = new Vector3(GameManager.CultureNumeric(localPosArray[0]), GameManager.CultureNumeric(localPosArray[1]), 0f);
				_sb.Length = 0;
				_sb.Append("pointpos");
				// "pointpos" holds one or more "x/y" pairs joined by '&': "12.5/-30&0/4" gives two
				// effect positions, (12.5, -30, 0) and (0, 4, 0); localPosArray is reused for each
				// pair.
				string[] pointPosArray = list2[j][_sb.ToString()].ToString().Split('&');
				agedata._effectLocalPos = new Vector3[pointPosArray.Length];
				for(int a = 0; a < pointPosArray.Length; a++) {
					localPosArray = pointPosArray[a].Split('/');
					agedata._effectLocalPos[a] = new Vector3(GameManager.CultureNumeric(localPosArray[0]), GameManager.CultureNumeric(localPosArray[1]), 0f);
				}
				_sb.Length = 0;
				_sb.Append("atlas");
				agedata._atlasIndex = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				_sb.Length = 0;
				_sb.Append("comingsoon");
				// Flag 1 clears _comingSoon and 0 sets it. Flag 2 sets _isAdsObj and leaves
				// _comingSoon at its default. Every flag other than 2 clears _isAdsObj.
				int comingsoonFlag = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				if(comingsoonFlag == 1)
					agedata._comingSoon = false;
				if(comingsoonFlag == 0)
					agedata._comingSoon = true;
				if(comingsoonFlag == 2)
					agedata._isAdsObj = true;
				else
					agedata._isAdsObj = false;

				_sb.Length = 0;
				_sb.Append("depth");
				agedata._depth = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				_ageList[i].Add(agedata);
			}
		}
		// The list view callbacks are attached before Refresh, so the rebuild reads the new
		// _ageList.
		_listView.OnUpdateItem = OnUpdateItem;
		_listView.OnGetItemCount = OnGetItemCount;
		_listView.Refresh();
		// The age is advanced before focusing, so a just-finished age hands the focus to the newly
		// unlocked one.
		CheckUpdateAge(true);
		_listView.SetFocusOnCenter((int)SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind, InitCallBack);
	}

	/// <summary>
	/// First-time setup: parses the age tables exactly as Reload does, then initialises the list
	/// view and lets the caller choose whether a newly unlocked age also becomes the selected one.
	/// With checkUpdate false the unlocked age still advances and is saved, but the focus stays on
	/// the previously selected age.
	/// </summary>
	public void Init(bool checkUpdate) {
		List<System.Collections.Hashtable> list = SingletonMonoBehaviour<GameData>.Instance.GetGameData("select * from system where name = agecount");
		ageCount = System.Convert.ToInt32(list[0]["value"].ToString());
		_ageList = new List<AGE_INFO>[ageCount];
		List<System.Collections.Hashtable> list2 = null;
		for(int i = 0; i < ageCount; i++) {
			list2 = SingletonMonoBehaviour<GameData>.Instance.GetGameData(string.Format("select * from age where id = '{0}'", i));
			_ageList[i] = new List<AGE_INFO>();
			List<int> buildPoints = null;
			if(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._buildLevelData.ContainsKey(i))
			{
				buildPoints = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._buildLevelData[i];
			}
			for(int j = 0; j < list2.Count; j++) {
				AGE_INFO agedata = new AGE_INFO();
				_sb.Length = 0;
				_sb.Append("id");
				agedata._id = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				if(j == 0) {
					_sb.Length = 0;
					_sb.Append("name");
					agedata._name = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_eng");
					agedata._name_eng = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_jpn");
					agedata._name_jpn = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_spa");
					agedata._name_spa = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_ger");
					agedata._name_ger = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_fra");
					agedata._name_fra = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_por");
					agedata._name_por = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_tai");
					agedata._name_tai = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_chi");
					agedata._name_chi = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_rus");
					agedata._name_rus = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("name_ita");
					agedata._name_ita = list2[j][_sb.ToString()].ToString();
                    _sb.Length = 0;
                    _sb.Append("name_ind");
                    agedata._name_ind = list2[j][_sb.ToString()].ToString();
					_sb.Length = 0;
					_sb.Append("bannery");
					agedata._bannerObjectPos = new Vector3(0f, GameManager.CultureNumeric(list2[j][_sb.ToString()].ToString()));
					_sb.Length = 0;
					_sb.Append("nobannery");
					agedata._nobannerObjectPos = new Vector3(0f, GameManager.CultureNumeric(list2[j][_sb.ToString()].ToString()));
					_sb.Length = 0;
					_sb.Append("midbg");
					if(list2[j][_sb.ToString()] != null && !string.IsNullOrEmpty(list2[j][_sb.ToString()].ToString())) {
						agedata._isGround2 = true;
						_sb.Length = 0;
						_sb.Append("midbgpos");
						string[] splitArray = list2[j][_sb.ToString()].ToString().Split('/');
						agedata._ground2LocalPos = new Vector3(GameManager.CultureNumeric(splitArray[0]), GameManager.CultureNumeric(splitArray[1]), 0f);
						_sb.Length = 0;
						_sb.Append("middepth");
						agedata._ground2Depth = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
					} else {
						agedata._isGround2 = false;
					}
				}
				_sb.Length = 0;
				_sb.Append("structure");
				agedata._structure = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_eng");
				agedata._structure_eng = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_jpn");
				agedata._structure_jpn = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_spa");
				agedata._structure_spa = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_ger");
				agedata._structure_ger = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_fra");
				agedata._structure_fra = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_por");
				agedata._structure_por = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_tai");
				agedata._structure_tai = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_chi");
				agedata._structure_chi = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_rus");
				agedata._structure_rus = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("structure_ita");
				agedata._structure_ita = list2[j][_sb.ToString()].ToString();
                _sb.Length = 0;
                _sb.Append("structure_ind");
                agedata._structure_ind = list2[j][_sb.ToString()].ToString();
				_sb.Length = 0;
				_sb.Append("particleindex");
				if(list2[j][_sb.ToString()] != null) {
					string str = list2[j][_sb.ToString()].ToString();
					if(!string.IsNullOrEmpty(str)) {
						string[] indexArray = str.Split('/');
						agedata._particlePoolName = new POOL_NAME[indexArray.Length];
						for(int a = 0; a < indexArray.Length; a++) {
							agedata._particlePoolName[a] = (POOL_NAME)System.Convert.ToInt32(indexArray[a]);
						}
					}
				} else {
					agedata._particlePoolName = null;
				}
				_sb.Length = 0;
				_sb.Append("buildindex");
				agedata._index = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				if(null == buildPoints) {
					_sb.Length = 0;
					_sb.Append("point");
					agedata._requirePoint = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				} else {
					agedata._requirePoint = buildPoints[j];
				}
				_sb.Length = 0;
				_sb.Append("localpos");
				string[] localPosArray = list2[j][_sb.ToString()].ToString().Split('/');
				agedata._localPosition = new Vector3(GameManager.CultureNumeric(localPosArray[0]), GameManager.CultureNumeric(localPosArray[1]), 0f);
				_sb.Length = 0;
				_sb.Append("pointpos");
				string[] pointPosArray = list2[j][_sb.ToString()].ToString().Split('&');
				agedata._effectLocalPos = new Vector3[pointPosArray.Length];
				for(int a = 0; a < pointPosArray.Length; a++) {
					localPosArray = pointPosArray[a].Split('/');
					agedata._effectLocalPos[a] = new Vector3(GameManager.CultureNumeric(localPosArray[0]), GameManager.CultureNumeric(localPosArray[1]), 0f);
				}
				_sb.Length = 0;
				_sb.Append("atlas");
				agedata._atlasIndex = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				_sb.Length = 0;
				_sb.Append("comingsoon");
				int comingsoonFlag = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				if(comingsoonFlag == 1)
					agedata._comingSoon = false;
				if(comingsoonFlag == 0)
					agedata._comingSoon = true;
				if(comingsoonFlag == 2)
					agedata._isAdsObj = true;
				else
					agedata._isAdsObj = false;

				_sb.Length = 0;
				_sb.Append("depth");
				agedata._depth = System.Convert.ToInt32(list2[j][_sb.ToString()].ToString());
				_ageList[i].Add(agedata);
			}
		}
		_listView.OnUpdateItem = OnUpdateItem;
		_listView.OnGetItemCount = OnGetItemCount;
		// Init here, where Reload calls Refresh on the already built list view.
		_listView.Init();
		CheckUpdateAge(checkUpdate);
		_listView.SetFocusOnCenter((int)SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind, InitCallBack);
	}

	/// <summary>
	/// 초기화를 할때 중앙에 위치한 아이템의 시에메틱 및 기타 설정을 한다. 시에메틱도 안되어 있고 싱글톤 매니저 내부에서 게임 매니져를 참조하고 있는 부분도 많아서
	/// 모든 초기화가 끝난 어웨이크 이후로 CallBack 형태로 처리 해둔다
	/// </summary>
	void InitCallBack() {
		// Both selections start on the same item, and _preId is primed so OnCenterScrol ignores
		// the first centering notice for it.
		_selectedAge = _currentAge = GetCurrentItem((int)SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind);
		_selectedId = _currentId = _currentAge._id;
		_currentAge.MoveCloud();
		_preId = _currentAge._id;
		PlayBgm();
		SetAgeTitle();
		ArrowCheck();
		// In popup status the particles of every age are switched off.
		if(SingletonMonoBehaviour<StageManager>.Instance._gameStatus == GAME_STATUS.POPUP) {
			SwitchParticleEffectAllAge(false);
		}
		if(SingletonMonoBehaviour<CardManager>.Instance._isInGame)
		{
			SingletonMonoBehaviour<IngameUIController>.Instance.OffBestScore();
			SingletonMonoBehaviour<IngameUIController>.Instance.SwitchRightArrow(false);
			SingletonMonoBehaviour<IngameUIController>.Instance.SwitchLeftArrow(false);
		}

		// Ends by snapping the list to the current age's id.
		_listView.SetCenter(_currentAge._id);
	}

	/// <summary>
	/// When the unlocked age is cleared and IsNextAgeExist allows it, the next kind is unlocked at
	/// level -1 with 0 added points and saved, and true is returned; otherwise nothing changes
	/// except what IsNextAgeExist does. Example: kind 2 cleared while age 3 exists and is neither
	/// coming soon nor an ads entry leaves kind 3 unlocked at level -1.
	/// </summary>
	bool CheckUpdateAge(bool checkUpdate) {
		if(IsClearAge((int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind)) {
			if(IsNextAgeExist()) {
				SingletonMonoBehaviour<GameManager>.Instance._playData.SetAge((AGE_KIND)((int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind + 1));
				SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeLevel(-1);
				SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeLevelAddedPoint(0);
				if(checkUpdate) {
					SingletonMonoBehaviour<GameManager>.Instance._playData.SetSelectedAge(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind);
				}
				SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Does nothing while playing, on the result screen or at the end. Otherwise the left arrow
	/// shows unless the centered age has id 0, and the right arrow shows unless it has the last id,
	/// ageCount - 1; with 12 ages, id 11 hides the right arrow.
	/// </summary>
	public void ArrowCheck() {
		switch(SingletonMonoBehaviour<StageManager>.Instance._gameStatus) {
			case GAME_STATUS.PLAY:
			case GAME_STATUS.RESULT:
			case GAME_STATUS.END:
				break;
			default:
				if(_selectedAge._id <= 0) {
					SingletonMonoBehaviour<IngameUIController>.Instance.SwitchLeftArrow(false);
				} else {
					SingletonMonoBehaviour<IngameUIController>.Instance.SwitchLeftArrow(true);
				}
				if(_selectedAge._id >= ageCount-1) {
					SingletonMonoBehaviour<IngameUIController>.Instance.SwitchRightArrow(false);
				} else {
					SingletonMonoBehaviour<IngameUIController>.Instance.SwitchRightArrow(true);
				}
				break;
		}
	}

	/// <summary>
	/// This and OnFinishedScroll bracket a manual drag; arrow and next-age scrolls clear _canScroll
	/// themselves and set it again in OnFinishedSetFocus.
	/// </summary>
	void OnDragStartScroll() {
		_canScroll = false;
	}

	void OnFinishedScroll() {
		_canScroll = true;
	}

	/// <summary>
	/// Target id of a programmatic scroll; OnFinishedSetFocus looks up the item centered there by
	/// this id.
	/// </summary>
	int _focusIndex;
	/// <summary>
	/// Completes an arrow or next-age scroll with the same selection steps as OnCenterScrol for the
	/// item at _focusIndex, but without the _preId check. It then refreshes title and arrows and
	/// releases _canScroll. If no item has that id, GetCurrentItem hands back the last item.
	/// </summary>
	void OnFinishedSetFocus() {
		_tempAge = GetCurrentItem(_focusIndex);
		if(null != _tempAge)
		{
			_preId = _tempAge._id;
			_selectedAge = _tempAge;
			_selectedId = _selectedAge._id;
			if(_tempAge._id <= (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind)
			{
				if(null != _currentAge)
				{
					_currentAge.StopCloud();
				}
				_currentAge = _tempAge;
				_currentId = _currentAge._id;
				_currentAge.MoveCloud();
				SingletonMonoBehaviour<GameManager>.Instance._playData.SetSelectedAge(_currentAge._ageKind);
				SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
				PlayBgm();
			}
			if(_tempAge._id == 10 && _tempAge._isAdsObj)
			{
				_sb.Length = 0;
				_sb.Append("Cross_bg");
				_bgSpr.spriteName = _sb.ToString();
			}
			_tempAge = null;
		}
		SetAgeTitle();
		ArrowCheck();
		_canScroll = true;
	}

	/// <summary>
	/// Called by the list view to fill an item; index is the age kind, and the item receives all
	/// rows of that age.
	/// </summary>
	void OnUpdateItem(int index, GameObject go) {
		go.GetComponent<CAge>().Init(_ageList[index], index);
	}

	int OnGetItemCount() {
		return _ageList.Length;
	}

	/// <summary>
	/// Stores the callback and starts WaitScrollComplteProc by name, so the coroutine's name must
	/// stay exactly as written for it to start.
	/// </summary>
	public void SetCurrentSelectedAge(System.Action<bool> action)
	{
		_action = action;
		StartCoroutine("WaitScrollComplteProc");
	}

	/// <summary>
	/// Ignored when GameManager disallows scroll drags or a scroll is already running. Otherwise
	/// scrolling is locked and the list focuses on the previous id; ArrowCheck hides this arrow at
	/// id 0.
	/// </summary>
	void ClickLeftArrow(string param) {
		if (!SingletonMonoBehaviour<GameManager>.Instance.CAN_SCROLL_DRAG)
		{
			return;
		}
		if(!_canScroll) {
			return;
		}
		_canScroll = false;
		_focusIndex = _selectedAge._id - 1;
		_listView.SetFocusOnCenter(_focusIndex, OnFinishedSetFocus);
	}

	/// <summary>
	/// Same as the left arrow for the next id; ArrowCheck hides this arrow at the last id.
	/// </summary>
	void ClickRightArrow(string param) {
		if (!SingletonMonoBehaviour<GameManager>.Instance.CAN_SCROLL_DRAG)
		{
			return;
		}
		if (!_canScroll) {
			return;
		}
		_canScroll = false;
		_focusIndex = _selectedAge._id + 1;
		_listView.SetFocusOnCenter(_focusIndex, OnFinishedSetFocus);
	}

	/// <summary>
	/// Looks up each age by id from 0 to ageCount - 1; an id with no item resolves to the last
	/// item, which then receives the call again.
	/// </summary>
	public void SwitchParticleEffectAllAge(bool value) {
		for(int i = 0; i < ageCount; i++) {
			GetCurrentItem(i).SwitchParticle(value);
		}
	}



	/// <summary>
	/// Relabels every age item, then rebuilds the title, which chooses its name field by the
	/// current language.
	/// </summary>
	public void ChangeVillageLanguage() {
		for(int i = 0; i < ageCount; i++) {
			GetCurrentItem(i).LanguageChangeLabel();
		}
		SetAgeTitle();
	}

	/// <summary>
	/// Index into BGMCLIP; PlayBgm places it inside the band of the selected age and BgmEndNotice
	/// cycles it within that band.
	/// </summary>
	int _currentBgmIndex;

    /// <summary>
    /// Walks the list view's items and returns the first whose CAge id equals index. When none
    /// matches, the last item's CAge is returned instead of null, so callers get an item whenever
    /// the list holds any.
    /// </summary>
    CAge GetCurrentItem(int index) {
		CAge ageObject = null;
		System.Collections.Generic.IEnumerator<CListViewItem> it = _listView.GetList().GetEnumerator();
		if(null != it) {
			while(it.MoveNext()) {
				CListViewItem listViewItem = it.Current as CListViewItem;
				ageObject = listViewItem.m_GameObject.GetComponent<CAge>();
				if(index.Equals(ageObject._id)) {
					return ageObject;
				}
			}
		}
		return _listView.GetList().Last.Value.m_GameObject.GetComponent<CAge>();
	}

	public void SwitchAgeTitle(bool value) {
		_ageTitle.enabled = value;
	}

	/// <summary>
	/// The next age must exist in _ageList, and its first row must be neither coming soon nor an
	/// ads entry. Each false result also hides the ads point button through IngameUIController.
	/// </summary>
	public bool IsNextAgeExist() {
		if((int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind + 1 >= _ageList.Length) {
			SingletonMonoBehaviour<IngameUIController>.Instance.OffAdsPointButton();
			return false;
		}
		if(_ageList[(int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind + 1][0]._comingSoon) {
			SingletonMonoBehaviour<IngameUIController>.Instance.OffAdsPointButton();
			return false;
		}
		if(_ageList[(int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind + 1][0]._isAdsObj)
		{
			SingletonMonoBehaviour<IngameUIController>.Instance.OffAdsPointButton();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Unlocks the following kind at level -1 with 0 points, saves, then scrolls to it. _currentAge
	/// is cleared so that OnFinishedSetFocus installs the new age. The lower strength of 8 holds
	/// only during the SetFocusOnCenter call and is back to 35 when it returns.
	/// </summary>
	public void NextAge() {
		SingletonMonoBehaviour<GameManager>.Instance._playData.SetAge(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind + 1);
		SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeLevel(-1);
		SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeLevelAddedPoint(0);
		SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
		_canScroll = false;
		if(null != _currentAge) {
			_currentAge.StopCloud();
		}
		_currentAge = null;
		_focusIndex = (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind;
		_strength = 8f;
		_listView.SetFocusOnCenter(_focusIndex, OnFinishedSetFocus);
		_strength = 35f;
	}

	/// <summary>
	/// Same scroll as NextAge, but play data is left untouched, so the target is the kind that is
	/// already unlocked.
	/// </summary>
	public void NextNewAge() {
		_canScroll = false;
		if(null != _currentAge) {
			_currentAge.StopCloud();
		}
		_currentAge = null;
		_focusIndex = (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind;
		_strength = 8f;
		_listView.SetFocusOnCenter(_focusIndex, OnFinishedSetFocus);
		_strength = 35f;
	}

	public void SwitchVillageScrollPanel(bool value) {
		_scrollPanel.enabled = value;
	}

	/// <summary>
	/// Runs after WaitScrollComplteProc has scrolled back: resets both selections and all ids to
	/// the saved selected kind, restarts music, updates the title and hides the best score. It then
	/// invokes the stored callback once with true and releases scrolling.
	/// </summary>
	void SetCurrentSelectAgeFinished() {
		_selectedAge = _currentAge = GetCurrentItem((int)SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind);
		_preId = _selectedId = _currentId = _currentAge._id;
		PlayBgm();
		SetAgeTitle();
		SingletonMonoBehaviour<IngameUIController>.Instance.OffBestScore();
		if ( null != _action) {
			_action(true);
			_action = null;
		}
		_canScroll = true;
		_listView.SetCenter(_currentId);
	}

	/// <summary>
	/// Checks once per frame until no scroll is running. If a locked age is centered, _selectedId
	/// differs from _currentId, so the list scrolls back to the current age and finishes in
	/// SetCurrentSelectAgeFinished; otherwise the callback fires at once with true.
	/// </summary>
	IEnumerator WaitScrollComplteProc() {
		while(!_canScroll) {
			yield return null;
		}
		if(_selectedId != _currentId) {
			_listView.SetFocusOnCenter(_currentId, SetCurrentSelectAgeFinished);
		} else {
			if(null != _action) {
				_action(true);
				_action = null;
			}
			_listView.SetCenter(_currentId);
		}
	}

	/// <summary>
	/// Id of the last item handled by the centering callbacks; OnCenterScrol ignores further
	/// notices for it.
	/// </summary>
	int _preId;
	public UILabel _ageTitle;
	/// <summary>
	/// For an unlocked centered age, shows "name built / 9", with the total in NGUI color markup.
	/// Built is level + 1 for the unlocked age, so level -1 shows 0 and level 8 shows 9, and it is
	/// 9 for earlier ages. The name comes from row 0 of _currentAge in the current language,
	/// English when no case matches. Locked ages hide the title and the ads point button.
	/// </summary>
	public void SetAgeTitle(bool value = true) {
		if(_selectedAge._id <= (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind) {
			_ageTitle.enabled = true;
			_sb.Length = 0;
			int myBuilding = SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel + 1;
			if(_selectedAge._id < (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind) {
				myBuilding = _wholeBuildCount;
			}
			switch(SingletonMonoBehaviour<MessageManager>.Instance._language) {
				case LANGUAGE.KOR:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name, myBuilding, _wholeBuildCount);
					break;
				case LANGUAGE.ENG:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_eng, myBuilding, _wholeBuildCount);
					break;
				case LANGUAGE.JPN:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_jpn, myBuilding, _wholeBuildCount);
					break;
				case LANGUAGE.SPA:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_spa, myBuilding, _wholeBuildCount);
					break;
				case LANGUAGE.GER:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_ger, myBuilding, _wholeBuildCount);
					break;
				case LANGUAGE.FRA:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_fra, myBuilding, _wholeBuildCount);
					break;
				case LANGUAGE.POR:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_por, myBuilding, _wholeBuildCount);
					break;
				case LANGUAGE.TAI:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_tai, myBuilding, _wholeBuildCount);
					break;
				case LANGUAGE.CHI:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_chi, myBuilding, _wholeBuildCount);
					break;
				case LANGUAGE.RUS:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_rus, myBuilding, _wholeBuildCount);
					break;
				case LANGUAGE.ITA:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_ita, myBuilding, _wholeBuildCount);
					break;
                case LANGUAGE.IND:
                    _sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_ind, myBuilding, _wholeBuildCount);
                    break;
				default:
					_sb.AppendFormat("{0} {1} / [CBCACA]{2}[-]", _ageList[_currentAge._id][0]._name_eng, myBuilding, _wholeBuildCount);
					break;
			}
			_ageTitle.text = _sb.ToString();
			// Earlier ages show the best score only in the lobby; the unlocked age shows it when
			// value is true and the age is cleared, and hides it otherwise.
			if(_selectedAge._id < (int)SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind) {
				if(SingletonMonoBehaviour<StageManager>.Instance._gameStatus == GAME_STATUS.LOBBY) {
					SingletonMonoBehaviour<IngameUIController>.Instance.SwitchBestScore(true);
				}
			} else {
				if(value && IsClearAge(_selectedAge._id)) {
					SingletonMonoBehaviour<IngameUIController>.Instance.SwitchBestScore(true);
				} else {
					SingletonMonoBehaviour<IngameUIController>.Instance.SwitchBestScore(false);
				}
			}
		} else {
			_ageTitle.enabled = false;
			SingletonMonoBehaviour<IngameUIController>.Instance.OffAdsPointButton();
		}
	}

	public UISprite _bgSpr;
	public UISprite _cardBoardBackSpr;
	public UnityEngine.GameObject _backPropObj;
	/// <summary>
	/// Buildings per age; IsClearAge's level 8 is the last of these nine levels, 0 to 8.
	/// </summary>
	const int _wholeBuildCount = 9;
	public UnityEngine.Color[] _cardBoardBackColor { 
		get { 
			return _CardBoardBackColor; 
		} 
	}
	/// <summary>
	/// One color per BGM band, indexed 0 to 11 in the order of PlayBgm's cases.
	/// </summary>
	private UnityEngine.Color[] _CardBoardBackColor = new UnityEngine.Color[12] 
	{
		new Color(0.04f, 0.619f, 0.545f, 1f),
		new Color(0f, 0.619f, 0.631f, 1f),
		new Color(0.149f, 0.549f, 0.756f, 1f),
		new Color(0.6f, 0.62f, 0.73f, 1f),
		new Color(0.196f, 0.302f, 0.345f, 1f),
		new Color(0.018f, 0.427f, 0.588f, 1f),
		new Color(0f, 0.6235f, 0.6627f, 1f),
		new Color(0.419f, 0.254f, 0.592f, 1f),
		new Color(0.149f, 0.549f, 0.756f, 1f),
		new Color(0.149f, 0.549f, 0.756f, 1f),
		new Color(0.286f, 0.458f, 0.705f, 1f),
		new Color(0.745f, 0.302f, 0.239f, 1f)
	};
	/// <summary>
	/// Track chosen by PlayBgm or BgmEndNotice; it is always the enum value of _currentBgmIndex.
	/// </summary>
	public BGMCLIP _currentBgm { get; private set; }
	StringBuilder _sb = new StringBuilder();
	/// <summary>
	/// False until the first PlayBgm, so before then every call picks a random track.
	/// </summary>
	bool _isBgmStartCheck;
	public UnityEngine.BoxCollider _startCollider;
	#endregion
}
