/*
 * Drives one age panel of the village screen, built from a list of AGE_INFO rows. Row 0 carries
 * the age-wide data (id, localized names, promo, coming-soon and second-ground flags, banner
 * positions), and row j carries level j's sprite index, depth, position, effect anchors, particle
 * pool names and required points. Init picks one of three views: the promo panel, a locked or
 * coming-soon panel for ages beyond the player's current age, or the age itself. For the age
 * itself, InitAge shows the level sprites the player has reached, using _ageKind, _ageLevel and
 * _ageLevelAddedPoint from GameManager's _playData, and places a pooled CBuilding on the level
 * under construction. StartBuilding, SetPoint, SetLevelupAge, IsLastLevel and CheckAgeComplete
 * advance and query that progress, and the two completion coroutines reveal a finished structure
 * with light rays, sound and a message. Init must run before any other public method, because they
 * all read _dataList and the state Init sets.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

public class CAge : MonoBehaviour
{
    public UISprite _ground;
    public UISprite _ground2;
    /// <summary>
    /// Level sprites, indexed by data row. Init and CheckOnOffObj index it by row count, while
    /// InitAge and the colour and particle loops assume nine entries.
    /// </summary>
    public UISprite[] _levelObjs;
    /// <summary>
    /// Per-level anchors. The building and the light rays are placed at these transforms, and each
    /// one rests at the first effect position of its row.
    /// </summary>
    public Transform[] _effectPos;
    public GameObject _object;
    public GameObject _comingSoonObj;
    public UILabel _title;
    public UILabel _lock;
    public UISprite _lockIcon;

    public Transform _transform { get; private set; }
    public CBuilding _building { get; private set; }

    /// <summary>
    /// Shared builder for every sprite name and label text. Each user resets Length to 0 first. The
    /// completion coroutines fill it and then read it back only after a two-second wait.
    /// </summary>
    private System.Text.StringBuilder _sb = new System.Text.StringBuilder();
    /// <summary>
    /// Nine slots, one per level row, holding pooled particle objects named by that row's
    /// _particlePoolName. A slot is null when the row lists no particles.
    /// </summary>
    private CObject[][] _objectParticle = new CObject[9][];
    /// <summary>
    /// Rows of this age as given to Init. Row 0 also carries the age-wide values that every method
    /// reads.
    /// </summary>
    private List<AGE_INFO> _dataList;
    private int _index;
    private AudioSource _audioSource;

    /// <summary>
    /// Age id taken from row 0. It is cast to AGE_KIND and compared numerically with the player's
    /// current age to decide locked, current or passed.
    /// </summary>
    public int _id { get; private set; }
    public AGE_KIND _ageKind { get; private set; }

    // 시대 이름
    public string _ageName { get; private set; }
	/// <summary>
	/// Per-language copies of row 0's names. Only the non-promo branch of Init fills them.
	/// </summary>
	public string _ageName_eng { get; private set; }
    public string _ageName_jpn { get; private set; }
    public string _ageName_spa { get; private set; }
    public string _ageName_ger { get; private set; }
    public string _ageName_fra { get; private set; }
    public string _ageName_por { get; private set; }
    public string _ageName_tai { get; private set; }
    public string _ageName_chi { get; private set; }
    public string _ageName_rus { get; private set; }
    public string _ageName_ita { get; private set; }
    public string _ageName_ind { get; private set; }

    /// <summary>
    /// Cloud movers driven together by MoveCloud and StopCloud.
    /// </summary>
    public MoveCloud[] _clounds;

    public FontChange _comingSoonFont;
    public FontChange _comingSoonContentFont;
    public FontChange _lockFont;

    public GameObject _cookingTower;
    public UILabel _cookingTowerTitle;
    public UILabel _cookingTowerContent;
    public UILabel _cookingTowerDownLoad;

    public FontChange _cookingTowerTitleFont;
    public FontChange _cookingTowerContentFont;
    public FontChange _cookingTowerTownLoadFont;

    /// <summary>
    /// Copied from row 0 by Init. When true, Init shows the _cookingTower panel in place of the age
    /// content.
    /// </summary>
    public bool _isAdsObj;
    /// <summary>
    /// Copied from row 0 by Init. It decides whether the second ground sprite is named, placed and
    /// enabled.
    /// </summary>
    public bool _isGround2;

    /// <summary>
    /// Caches the transform and the AudioSource used by the one-shot sounds in the completion
    /// coroutines, so it must run before either coroutine starts.
    /// </summary>
    private void Awake()
    {
        _transform = transform;
        _audioSource = _transform.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Starts every cloud in one shared direction with its own random speed. The Halloween age
    /// draws the clouds flipped, and the space age switches them off and returns without starting
    /// them.
    /// </summary>
    public void MoveCloud()
    {
        // 좌 -> 우 (-) || 우 -> 좌 (+)
        bool signal = UnityEngine.Random.Range(0, 2) == 0 ? true : false;

        // 구름이 거꾸로 출력
        bool v = false;
        switch (_ageKind)
        {
            case AGE_KIND.HALLOWEEN_AGE:
                v = true;
                break;

            case AGE_KIND.SPACE_AGE:
                for (int i = 0; i < _clounds.Length; ++i)
                {
                    _clounds[i].Disable();
                }
                return;
        }

        for (int i = 0; i < _clounds.Length; ++i)
        {
            // Range(1, 4) returns 1, 2 or 3, so each cloud moves at 0.003, 0.006 or 0.009.
            _clounds[i].StartMove(signal, UnityEngine.Random.Range(1, 4) * 0.003f, v);
        }
    }

    public void StopCloud()
    {
        for (int i = 0; i < _clounds.Length; ++i)
        {
            _clounds[i].Stop();
        }
    }

    /// <summary>
    /// Re-applies localized text after a language change, touching only the labels that are
    /// currently visible. The coming-soon title is rewritten only while its object is active and
    /// row 0 is flagged coming soon, and the lock label only while it is enabled.
    /// </summary>
    public void LanguageChangeLabel()
    {
        if (_comingSoonObj.activeSelf == true)
        {
            if (_dataList[0]._comingSoon)
            {
                // 준비중 텍스트 변경
                _sb.Length = 0;

                switch(SingletonMonoBehaviour<MessageManager>.Instance._language)
                {
                    case LANGUAGE.KOR:
                        // The name is followed by a newline and a row of box-drawing characters,
                        // matching the title that Init builds for the coming-soon view.
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name);
                        break;

                    case LANGUAGE.ENG:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_eng);
                        break;
						
					case LANGUAGE.JPN:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_jpn);
                        break;
					
					case LANGUAGE.SPA:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_spa);
                        break;
					
					case LANGUAGE.GER:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_ger);
                        break;
					
					case LANGUAGE.FRA:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_fra);
                        break;
					
					case LANGUAGE.POR:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_por);
                        break;

                    case LANGUAGE.TAI:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_tai);
                        break;

                    case LANGUAGE.CHI:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_chi);
                        break;

                    case LANGUAGE.RUS:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_rus);
                        break;

                    case LANGUAGE.ITA:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_ita);
                        break;
                        
                    case LANGUAGE.IND:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_ind);
                        break;

					
					// Any language without its own case falls back to the English name.
					default:
                        _sb.AppendFormat("{0}\n─────", _dataList[0]._name_eng);
                        break;
                }
                 
                _title.text = _sb.ToString();
            }
        }

        if (_lock.enabled == true)
        {
            // 잠금 텍스트 변경
            _sb.Length = 0;

            switch(SingletonMonoBehaviour<MessageManager>.Instance._language)
            {
                case LANGUAGE.KOR:
                    _sb.Append(_dataList[0]._name);
                    break;

                case LANGUAGE.ENG:
                    _sb.Append(_dataList[0]._name_eng);
                    break;
					
				case LANGUAGE.JPN:
                    _sb.Append(_dataList[0]._name_jpn);
                    break;
					
				case LANGUAGE.SPA:
                    _sb.Append(_dataList[0]._name_spa);
                    break;
					
				case LANGUAGE.GER:
                    _sb.Append(_dataList[0]._name_ger);
                    break;
					
				case LANGUAGE.FRA:
                    _sb.Append(_dataList[0]._name_fra);
                    break;
					
				case LANGUAGE.POR:
                    _sb.Append(_dataList[0]._name_por);
                    break;

                case LANGUAGE.TAI:
                    _sb.Append(_dataList[0]._name_tai);
                    break;

                case LANGUAGE.CHI:
                    _sb.Append(_dataList[0]._name_chi);
                    break;

                case LANGUAGE.RUS:
                    _sb.Append(_dataList[0]._name_rus);
                    break;

                case LANGUAGE.ITA:
                    _sb.Append(_dataList[0]._name_ita);
                    break;
                    
                case LANGUAGE.IND:
                    _sb.Append(_dataList[0]._name_ind);
                    break;

				default:
                    _sb.Append(_dataList[0]._name_eng);
                    break;
            }

            _lock.text = _sb.ToString();

            // These font refreshes run only inside the lock branch, so they happen only while the
            // lock label is enabled.
            _comingSoonFont.Refresh();
            _comingSoonContentFont.Refresh();
            _lockFont.Refresh();
        }

        // The promo panel texts come from MessageManager by fixed message ids, the same three that
        // Init assigns.
        if(_dataList[0]._isAdsObj)
        {
            _cookingTowerTitleFont.Refresh();
            _cookingTowerContentFont.Refresh();
            _cookingTowerTownLoadFont.Refresh();

            _cookingTowerTitle.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(150);
            _cookingTowerContent.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(151);
            _cookingTowerDownLoad.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(152);
        }
    }

    /// <summary>
    /// Configures the panel for one age from its data rows. The promo branch fills only the promo
    /// texts and the id. Otherwise the method positions the object, replaces the particles, copies
    /// the names, names and places every level sprite, and then chooses the locked, coming-soon or
    /// built view. The second ground is handled afterwards for both branches.
    /// </summary>
    public void Init(List<AGE_INFO> data,int index)
    {
        _dataList = data;
        _index = index;
        // Both flags come from row 0 only; the values in later rows are never consulted.
        _isAdsObj = _dataList[0]._isAdsObj;
        _isGround2 = _dataList[0]._isGround2;
        // The promo view hides the age object, the coming-soon panel, the lock label and the icon.
        // It still sets _id and _ageKind, so MoveCloud and the second-ground sprite name work for
        // it too.
        if(_isAdsObj)
        {
            _cookingTowerTitle.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(150);
            _cookingTowerContent.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(151);
            _cookingTowerDownLoad.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(152);

            _object.SetActive(false);
            _cookingTower.SetActive(true);
            _comingSoonObj.SetActive(false);
            _lock.enabled = false;
            _lockIcon.enabled = false;
            _id = _dataList[0]._id;
            _ageKind = (AGE_KIND)_id;
        }
        else
        {
            _object.SetActive(true);
            _cookingTower.SetActive(false);

            // Uses a different object position depending on whether the player's data marks
            // banners as removed.
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner == false)
            {
                _object.transform.localPosition = _dataList[0]._bannerObjectPos;
            }
            else
            {
                _object.transform.localPosition = _dataList[0]._nobannerObjectPos;
            }

            // Switches off each particle object a previous Init took from the pool and clears its
            // slot. Calling Init again therefore leaves no particles from the earlier setup
            // active.
            for (int p = 0; p < _objectParticle.Length; p++)
            {
                if (_objectParticle[p] != null)
                {
                    for (int p2 = 0; p2 < _objectParticle[p].Length; p2++)
                    {
                        _objectParticle[p][p2].ObjectOff();
                    }

                    _objectParticle[p] = null;
                }
            }

            // 시대 이름 세팅
            _ageName = _dataList[0]._name;
            _ageName_eng = _dataList[0]._name_eng;
            _ageName_jpn = _dataList[0]._name_jpn;
            _ageName_spa = _dataList[0]._name_spa;
            _ageName_ger = _dataList[0]._name_ger;
            _ageName_fra = _dataList[0]._name_fra;
            _ageName_por = _dataList[0]._name_por;
            _ageName_tai = _dataList[0]._name_tai;
            _ageName_chi = _dataList[0]._name_chi;
            _ageName_rus = _dataList[0]._name_rus;
            _ageName_ita = _dataList[0]._name_ita;
            _ageName_ind = _dataList[0]._name_ind;

            _id = _dataList[0]._id;
            _ageKind = (AGE_KIND)_id;

            // The ground sprite is named "<id>_ground", so age id 3 uses "3_ground".
            _sb.Length = 0;
            _sb.AppendFormat("{0}_ground", _id);
            _ground.spriteName = _sb.ToString();
            _ground.MakePixelPerfect();

            // Row j drives sprite j with the name "<id>_<row index>": id 3 with row index 5 gives
            // "3_5". _levelObjs and _effectPos need at least as many entries as there are rows,
            // and each row needs at least one effect position.
            for (int j = 0; j < _dataList.Count; j++)
            {
                _sb.Length = 0;
                _sb.AppendFormat("{0}_{1}", _id, _dataList[j]._index);
                _levelObjs[j].spriteName = _sb.ToString();
                _levelObjs[j].depth = _dataList[j]._depth;
                _levelObjs[j].MakePixelPerfect();
                _levelObjs[j].transform.localPosition = _dataList[j]._localPosition;
                _effectPos[j].transform.localPosition = _dataList[j]._effectLocalPos[0];

                // A null or empty pool name array leaves the slot null, which was already cleared
                // above, so the particle loops skip that level.
                if (_dataList[j]._particlePoolName != null)
                {
                    if (_dataList[j]._particlePoolName.Length > 0)
                    {
                        _objectParticle[j] = new CObject[_dataList[j]._particlePoolName.Length];

                        for (int p = 0; p < _objectParticle[j].Length; p++)
                        {
                            _objectParticle[j][p] = SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(_dataList[j]._particlePoolName[p]);
                        }
                    }
                }
            }

            // An age beyond the player's current age is hidden. Rows flagged coming soon show a
            // title with a rule under it and no lock. Other rows show the lock icon and the age
            // name instead.
            if (_id > FastEnumConvert.ToInt32(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind))
            {
                _object.SetActive(false);

                if (_dataList[0]._comingSoon)
                {
                    _sb.Length = 0;

                    switch(SingletonMonoBehaviour<MessageManager>.Instance._language)
                    {
                        case LANGUAGE.KOR:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name);
                            break;

                        case LANGUAGE.ENG:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_eng);
                            break;
							
						case LANGUAGE.JPN:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_jpn);
                            break;
						
						case LANGUAGE.SPA:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_spa);
                            break;
						
						case LANGUAGE.GER:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_ger);
                            break;
						
						case LANGUAGE.FRA:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_fra);
                            break;
						
						case LANGUAGE.POR:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_por);
                            break;

                        case LANGUAGE.TAI:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_tai);
                            break;

                        case LANGUAGE.CHI:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_chi);
                            break;

                        case LANGUAGE.RUS:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_rus);
                            break;

                        case LANGUAGE.ITA:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_ita);
                            break;
                            
                        case LANGUAGE.IND:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_ind);
                            break;

						
						default:
                            _sb.AppendFormat("{0}\n─────", _dataList[0]._name_eng);
                            break;
                    }

                    _title.text = _sb.ToString();
                    _comingSoonObj.SetActive(true);
                    _lock.enabled = false;
                    _lockIcon.enabled = false;
                }
                else
                {
                    _comingSoonObj.SetActive(false);
                    _lock.enabled = true;
                    _lockIcon.enabled = true;

                    // 잠금 텍스트 변경
                    _sb.Length = 0;
                    switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
                    {
                        case LANGUAGE.KOR:
                            _sb.Append(_dataList[0]._name);
                            break;

                        case LANGUAGE.ENG:
                            _sb.Append(_dataList[0]._name_eng);
                            break;
							
						case LANGUAGE.JPN:
                            _sb.Append(_dataList[0]._name_jpn);
                            break;
							
						case LANGUAGE.SPA:
                            _sb.Append(_dataList[0]._name_spa);
                            break;
							
						case LANGUAGE.GER:
                            _sb.Append(_dataList[0]._name_ger);
                            break;
							
						case LANGUAGE.FRA:
                            _sb.Append(_dataList[0]._name_fra);
                            break;
							
						case LANGUAGE.POR:
                            _sb.Append(_dataList[0]._name_por);
                            break;

                        case LANGUAGE.TAI:
                            _sb.Append(_dataList[0]._name_tai);
                            break;

                        case LANGUAGE.CHI:
                            _sb.Append(_dataList[0]._name_chi);
                            break;

                        case LANGUAGE.RUS:
                            _sb.Append(_dataList[0]._name_rus);
                            break;

                        case LANGUAGE.ITA:
                            _sb.Append(_dataList[0]._name_ita);
                            break;
                            
                        case LANGUAGE.IND:
                            _sb.Append(_dataList[0]._name_ind);
                            break;

						default:
                            _sb.Append(_dataList[0]._name_eng);
                            break;

                    }

                    _lock.text = _sb.ToString();
                }

            }
            else
            {
                // The current age or any earlier age is shown, and InitAge decides which level
                // sprites are visible.
                _object.SetActive(true);
                _comingSoonObj.SetActive(false);
                _lock.enabled = false;
                _lockIcon.enabled = false;

                InitAge();
            }

        }

        // Runs for the promo branch as well. The second ground sprite is named "<id>_ground2" and
        // takes its position and depth from row 0.
        if (_isGround2 == true)
        {
            _ground2.enabled = true;

            _sb.Length = 0;
            _sb.AppendFormat("{0}_ground2", _id);
            _ground2.spriteName = _sb.ToString();
            _ground2.MakePixelPerfect();
            _ground2.transform.localPosition = _dataList[0]._ground2LocalPos;
            _ground2.depth = _dataList[0]._ground2Depth;
        }
        else
        {
            _ground2.enabled = false;
        }
    }

    /// <summary>
    /// Releases any existing building back through ObjectOff, then sets level sprite visibility
    /// from the player's progress and, if this age is still being built, places a fresh building.
    /// An age beyond the current one gets no visibility changes here.
    /// </summary>
    public void InitAge()
    {
        if (null != _building)
        {
            _building.ObjectOff();
            _building = null;
        }

        switch (_ageKind)
        {
            case AGE_KIND.STONE_AGE:
                break;

            case AGE_KIND.MIDDLE_AGE:
                break;

            case AGE_KIND.INDUSTRIAL_AGE:
                break;

            case AGE_KIND.RELAXATION_AGE:
                break;

            case AGE_KIND.HALLOWEEN_AGE:
                break;

            case AGE_KIND.GLOBAL_AGE:
            case AGE_KIND.CHRISTMAS_AGE:

                break;

            case AGE_KIND.SPACE_AGE:
                break;

            case AGE_KIND.JAPAN_AGE:
                break;

            case AGE_KIND.ICE_AGE:
                break;

            case AGE_KIND.USA_AGE:
                break;

            case AGE_KIND.CHINA_AGE:
                break;
        }

        // For an age id below the current age, all nine level sprites are shown and their
        // particles are attached to them.
        if (_id < FastEnumConvert.ToInt32(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind)) // 밤일때 -> 낮일때 (함수가 호출된 시대가 현재 완료한 시대)
        {
            // 시대 완료했기 때문에 일단 모두 보이게
            for (int i = 0; i < 9; i++)
            {
                _levelObjs[i].enabled = true;

                if (_objectParticle[i] != null)
                {
                    for (int j = 0; j < _objectParticle[i].Length; j++)
                    {
                        _objectParticle[i][j].SetPosition(_levelObjs[i].transform);
                    }
                }
            }
        }
        else if (_id == FastEnumConvert.ToInt32(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind)) // 현재 진행중인 시대
        {
            // For the current age, a cleared state shows all nine levels. Otherwise only the first
            // _ageLevel sprites are shown: _ageLevel 3 shows levels 0 to 2 and hides levels 3 to
            // 8.
            if (SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge(_id) == true)
            {
                // 밤일때 -> 낮일때 (함수가 호출된 시대는 이전 시대이다) 시대 완료했기 때문에 일단 모두 보이게
                for (int i = 0; i < 9; i++)
                {
                    _levelObjs[i].enabled = true;

                    if (_objectParticle[i] != null)
                    {
                        for (int j = 0; j < _objectParticle[i].Length; j++)
                        {
                            _objectParticle[i][j].SetPosition(_levelObjs[i].transform);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < 9; i++)
                {
                    if (i < SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel)
                    {
                        _levelObjs[i].enabled = true;

                        if (_objectParticle[i] != null)
                        {
                            for (int j = 0; j < _objectParticle[i].Length; j++)
                            {
                                _objectParticle[i][j].SetPosition(_levelObjs[i].transform);
                            }
                        }
                    }
                    else
                    {
                        _levelObjs[i].enabled = false;
                    }
                }
            }
        }

        // A building is created only for the current, uncleared age with a non-negative level. Its
        // progress is added points divided by the level's requirement, so 30 of 120 gives 0.25.
        if (SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge(_id) == false)
        {
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel >= 0 && _ageKind == SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind)
            {
                // This is a float division, so a zero requirement yields infinity or NaN rather
                // than throwing.
                int point = _dataList[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel]._requirePoint;

                _building = (CBuilding)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.BUILDING);
                _building.SetBuilding(_effectPos[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel].transform, (float)SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint / (float)point);
                _building.SetScale(false);
            }
        }
    }

    /// <summary>
    /// Turns every pooled particle of this age on or off, skipping levels that have none.
    /// </summary>
    public void SwitchParticle(bool value)
    {
        for (int i = 0; i < 9; i++)
        {
            if (_objectParticle[i] != null)
            {
                for (int j = 0; j < _objectParticle[i].Length; j++)
                {
                    _objectParticle[i][j].SwitchActive(value);
                }
            }
        }
    }

    /// <summary>
    /// Re-applies sprite names, depths and positions for every row without touching particles or
    /// the ground sprite name. It then shows either the lock or the built age with a fade-in of the
    /// ground. Unlike Init, the locked branch always shows the lock and never the coming-soon
    /// panel.
    /// </summary>
    public void CheckOnOffObj()
    {
        for (int j = 0; j < _dataList.Count; j++)
        {
            _sb.Length = 0;
            _sb.AppendFormat("{0}_{1}", _id, _dataList[j]._index);
            _levelObjs[j].spriteName = _sb.ToString();
            _levelObjs[j].depth = _dataList[j]._depth;
            _levelObjs[j].MakePixelPerfect();
            _levelObjs[j].transform.localPosition = _dataList[j]._localPosition;
            _effectPos[j].transform.localPosition = _dataList[j]._effectLocalPos[0];
        }

        if (_id > FastEnumConvert.ToInt32(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind))
        {
            _object.SetActive(false);
            _comingSoonObj.SetActive(false);
            _lock.enabled = true;
            _lockIcon.enabled = true;

            // 잠금 텍스트 변경
            _sb.Length = 0;
            switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
            {
                case LANGUAGE.KOR:
                    _sb.Append(_dataList[0]._name);
                    break;

                case LANGUAGE.ENG:
                    _sb.Append(_dataList[0]._name_eng);
                    break;
					
				case LANGUAGE.JPN:
                    _sb.Append(_dataList[0]._name_jpn);
                    break;
					
				case LANGUAGE.SPA:
                    _sb.Append(_dataList[0]._name_spa);
                    break;
					
				case LANGUAGE.GER:
                    _sb.Append(_dataList[0]._name_ger);
                    break;
					
				case LANGUAGE.FRA:
                    _sb.Append(_dataList[0]._name_fra);
                    break;
					
				case LANGUAGE.POR:
                    _sb.Append(_dataList[0]._name_por);
                    break;

                case LANGUAGE.TAI:
                    _sb.Append(_dataList[0]._name_tai);
                    break;

                case LANGUAGE.CHI:
                    _sb.Append(_dataList[0]._name_chi);
                    break;

                case LANGUAGE.RUS:
                    _sb.Append(_dataList[0]._name_rus);
                    break;

                case LANGUAGE.ITA:
                    _sb.Append(_dataList[0]._name_ita);
                    break;
                    
                case LANGUAGE.IND:
                    _sb.Append(_dataList[0]._name_ind);
                    break;

				default:
                    _sb.Append(_dataList[0]._name_eng);
                    break;
            }

            _lock.text = _sb.ToString();
        }
        else
        {
            _object.SetActive(true);
            _comingSoonObj.SetActive(false);
            _lock.enabled = false;
            _lockIcon.enabled = false;

            InitAge();

            // The coroutine is started by its name string, so renaming the method breaks this call
            // silently.
            StartCoroutine("VisableGround");
        }
    }

    /// <summary>
    /// Fades both grounds from transparent to opaque. startTime grows by half the frame time, so
    /// the fade takes about two seconds, and the final assignments snap both grounds to exactly 1.
    /// </summary>
    System.Collections.IEnumerator VisableGround()
    {
        _ground.alpha = 0.0f;
        _ground2.alpha = 0.0f;

        float startTime = 0.0f;
        while(startTime < 1.0f)
        {
            startTime += (Time.deltaTime * 0.5f);
            _ground.alpha = Mathf.Lerp(0.0f, 1.0f, startTime);
            _ground2.alpha = Mathf.Lerp(0.0f, 1.0f, startTime);

            yield return null;
        }

        _ground.alpha = 1.0f;
        _ground2.alpha = 1.0f;
    }

    /// <summary>
    /// When no points have been added yet, this starts the next level. It advances _ageLevel by
    /// one, refreshes the age title and, if no building exists, creates one at the new level's
    /// anchor with zero progress. It returns the points still needed: level 3 requiring 100 with 0
    /// added returns 100.
    /// </summary>
    public int StartBuilding()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint == 0)
        {
            SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeLevel(SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel + 1);
            SingletonMonoBehaviour<UIVillage>.Instance.SetAgeTitle(true);

            // An existing building is kept as it is, with its current position and progress.
            if (null == _building)
            {
                _building = (CBuilding)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.BUILDING);
                _building.SetBuilding(_effectPos[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel].transform, 0.0f);
                _building.SetScale(true);
            }
        }

        int point = _dataList[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel]._requirePoint;
        return (point - SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint);
    }

    /// <summary>
    /// True only on level 8, the ninth and last row, when the given points cover what remains. A
    /// requirement of 200 with 150 added leaves 50, so any point of 50 or more returns true.
    /// </summary>
    public bool IsLastLevel(int point)
    {
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel == 8)
        {
            int _pointToLevleUp = _dataList[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel]._requirePoint - SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint;
            if (point >= _pointToLevleUp)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Needs the added points to equal the last level's requirement exactly. A total above the
    /// requirement returns false.
    /// </summary>
    public bool CheckAgeComplete()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel == 8)
        {
            int point = _dataList[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel]._requirePoint;
            if (point == SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Expects a building to exist. It releases that building before the final reveal starts, so no
    /// building is left on the finished age.
    /// </summary>
    public void AgeCompleteEnable()
    {
        _building.ObjectOff();
        _building = null;

        StartCoroutine("AgeCompleteProc");
    }

    /// <summary>
    /// Reveals the last structure of the age. It plays a sound, builds the completion message,
    /// spawns light rays, waits two seconds, shows the text, fades the sprite in over one second
    /// and attaches its particles. After another two seconds it brightens the age, plays fireworks
    /// and marks the build complete.
    /// </summary>
    System.Collections.IEnumerator AgeCompleteProc()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.BUILDCOMPLETE);

        _sb.Length = 0;
        // Fixed to the last row, so this needs at least nine data rows.
        int index = 8;
        switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            case LANGUAGE.KOR:
                // Message 61 serves as a composite format string, with the structure name in the
                // current language as its only argument.
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure);
                break;

            case LANGUAGE.ENG:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_eng);
                break;
				
			case LANGUAGE.JPN:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_jpn);
                break;
				
			case LANGUAGE.SPA:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_spa);
                break;
				
			case LANGUAGE.GER:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_ger);
                break;
				
			case LANGUAGE.FRA:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_fra);
                break;
				
			case LANGUAGE.POR:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_por);
                break;

            case LANGUAGE.TAI:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_tai);
                break;

            case LANGUAGE.CHI:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_chi);
                break;

            case LANGUAGE.RUS:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_rus);
                break;

            case LANGUAGE.ITA:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_ita);
                break;
                
            case LANGUAGE.IND:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_ind);
                break;

			default:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_eng);
                break;
        }

        // The sprite starts bright and fully transparent so the fade further down can reveal it.
        _levelObjs[index].color = _brightColor;
        _levelObjs[index].alpha = 0.0f;
        _levelObjs[index].enabled = true;

        // 해당 시대 건물 준공을 알려주는 빛 나오게
        CObject[] godsObjs = new CObject[_dataList[index]._effectLocalPos.Length];
        // One light-ray object is taken from the pool for each effect position of this row.
        for (int i = 0; i < godsObjs.Length; ++i)
        {
            godsObjs[i] = SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.GODSRAY);
        }

        SingletonMonoBehaviour<IngameUIController>.Instance.SetGodsRay(godsObjs);

        // The shared anchor is moved to each effect position in turn only to read its world
        // position for that ray. It is then put back at the first entry, which is where Init left
        // it.
        for (int i = 0; i < godsObjs.Length; ++i)
        {
            _effectPos[index].transform.localPosition = _dataList[index]._effectLocalPos[i];
            godsObjs[i].SetEffectPosition(_effectPos[index].transform.position);
        }

        _effectPos[index].transform.localPosition = _dataList[index]._effectLocalPos[0];

        float startTime = 0.0f;
        // Waits two seconds by accumulating frame time, so the delay does not depend on frame
        // rate.
        while (startTime < 2.0f)
        {
            startTime += Time.deltaTime;

            yield return null;
        }

        SingletonMonoBehaviour<IngameUIController>.Instance.SetBuildCompleteText(_sb.ToString());
        SingletonMonoBehaviour<UIVillage>.Instance.SetAgeTitle(false);

        startTime = 0.0f;
        while (startTime < 1.0f)
        {
            startTime += Time.deltaTime;
            _levelObjs[index].alpha = Mathf.Lerp(0.0f, 1.0f, startTime);

            yield return null;
        }

        _levelObjs[index].alpha = 1.0f;

        if (_objectParticle[index] != null)
        {
            for (int j = 0; j < _objectParticle[index].Length; j++)
            {
                _objectParticle[index][j].SetPosition(_levelObjs[index].transform);
            }
        }

        startTime = 0.0f;
        while (startTime < 2.0f)
        {
            startTime += Time.deltaTime;

            yield return null;
        }

        // Brightens the grounds and all earlier levels. This does not clear _isDark, so a later
        // SetDarkColor call still returns early if the flag was already set.
        _ground.color = _brightColor;
        _ground2.color = _brightColor;
        for (int i = 0; i < index; ++i)
        {
            _levelObjs[i].color = _brightColor;
        }

        // 폭죽
        SingletonMonoBehaviour<IngameUIController>.Instance._fireWorksSoundManager.Play();
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.AGESUCCESS);

        SingletonMonoBehaviour<IngameUIController>.Instance.SetBuildStructureComplete();

        // Sends an analytics event whose enum value is the age id cast directly.
        SingletonMonoBehaviour<AppsFlyerManager>.Instance.SendEvent((APPSFLYER_EVENT)_dataList[0]._id);

    }

    /// <summary>
    /// Advances to the next level, resets its added points and returns that level's full
    /// requirement: moving to level 5 with a requirement of 80 returns 80. It needs a data row for
    /// the new level.
    /// </summary>
    public int SetLevelupAge()
    {
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeLevel(SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel + 1);
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeLevelAddedPoint(0);

        int point = _dataList[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel]._requirePoint;
        return (point - SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint);
    }

    /// <summary>
    /// Starts the mid-age reveal by the coroutine's name string.
    /// </summary>
    public void EnableObjectForBuildClick()
    {
        StartCoroutine("StructureCompleteProc");
    }

    /// <summary>
    /// The guard makes repeated calls cheap: the tint is applied only on the first call after a
    /// SetBrightColor.
    /// </summary>
    public void SetDarkColor()
    {
        if(_isDark == true)
        {
            return;
        }

        _isDark = true;

        _ground.color = _darkColor;
        _ground2.color = _darkColor;
        for (int i = 0; i < _levelObjs.Length; ++i)
        {
            _levelObjs[i].color = _darkColor;
        }
    }

    /// <summary>
    /// Always re-applies the bright tint and clears the flag, even when the age was already bright.
    /// </summary>
    public void SetBrightColor()
    {
        _isDark = false;

        _ground.color = _brightColor;
        _ground2.color = _brightColor;
        for (int i = 0; i < _levelObjs.Length; ++i)
        {
            _levelObjs[i].color = _brightColor;
        }
    }

    /// <summary>
    /// Records whether SetDarkColor last applied the dark tint.
    /// </summary>
    bool _isDark = false;

    /// <summary>
    /// A grey tint at 0.7 on each colour channel with full alpha; the bright tint is plain white.
    /// </summary>
    private Color _darkColor = new Color(0.7f, 0.7f, 0.7f, 1.0f);
    private Color _brightColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    /// <summary>
    /// Reveals a level finished in the middle of an age. It reads _ageLevel after the level has
    /// already advanced, so _ageLevel 4 reveals row 3. The building is hidden during the show, then
    /// moved to the new level's anchor with its current progress and shown again. The timing
    /// matches AgeCompleteProc: two seconds, a one-second fade, then two more seconds.
    /// </summary>
    System.Collections.IEnumerator StructureCompleteProc()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.BUILDCOMPLETE);

        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchGoodjob(true);
        _building.EnableObject(false);

        _sb.Length = 0;
        // The previous level is the one just completed, so _ageLevel must be at least 1 here.
        int index = SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel - 1;
        switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            case LANGUAGE.KOR:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure);
                break;

            case LANGUAGE.ENG:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_eng);
                break;
				
			case LANGUAGE.JPN:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_jpn);
                break;
				
			case LANGUAGE.SPA:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_spa);
                break;
				
			case LANGUAGE.GER:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_ger);
                break;
				
			case LANGUAGE.FRA:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_fra);
                break;
				
			case LANGUAGE.POR:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_por);
                break;

            case LANGUAGE.TAI:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_tai);
                break;

            case LANGUAGE.CHI:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_chi);
                break;

            case LANGUAGE.RUS:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_rus);
                break;

            case LANGUAGE.ITA:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_ita);
                break;

            case LANGUAGE.IND:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_ind);
                break;
				
			default:
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(61), _dataList[index]._structure_eng);
                break;

        }

        _levelObjs[index].color = _brightColor;
        _levelObjs[index].alpha = 0.0f;
        _levelObjs[index].enabled = true;

        // 해당 시대 건물 준공을 알려주는 빛 나오게
        CObject[] godsObjs = new CObject[_dataList[index]._effectLocalPos.Length];
        for (int i2 = 0; i2 < godsObjs.Length; ++i2)
        {
            godsObjs[i2] = SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.GODSRAY);
        }

        SingletonMonoBehaviour<IngameUIController>.Instance.SetGodsRay(godsObjs);

        for (int i2 = 0; i2 < godsObjs.Length; ++i2)
        {
            _effectPos[index].transform.localPosition = _dataList[index]._effectLocalPos[i2];
            godsObjs[i2].SetEffectPosition(_effectPos[index].transform.position);
        }
        _effectPos[index].transform.localPosition = _dataList[index]._effectLocalPos[0];

        float startTime = 0.0f;
        while (startTime < 2.0f)
        {
            startTime += Time.deltaTime;

            yield return null;
        }

        SingletonMonoBehaviour<IngameUIController>.Instance.SetBuildCompleteText(_sb.ToString());
        SingletonMonoBehaviour<UIVillage>.Instance.SetAgeTitle(false);

        startTime = 0.0f;
        while (startTime < 1.0f)
        {
            startTime += Time.deltaTime;
            _levelObjs[index].alpha = Mathf.Lerp(0.0f, 1.0f, startTime);

            yield return null;
        }

        _levelObjs[index].alpha = 1.0f;

        if (_objectParticle[index] != null)
        {
            for (int j = 0; j < _objectParticle[index].Length; j++)
            {
                _objectParticle[index][j].SetPosition(_levelObjs[index].transform);
            }
        }

        startTime = 0.0f;
        while (startTime < 2.0f)
        {
            startTime += Time.deltaTime;

            yield return null;
        }

        // The building moves to the anchor of the level now under construction, and its progress
        // is recalculated from the stored points.
        int point = _dataList[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel]._requirePoint;
        _building.SetBuilding(_effectPos[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel].transform, (float)SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint / (float)point);
        _building.EnableObject(true);
        SingletonMonoBehaviour<IngameUIController>.Instance.SetBuildStructureComplete();
    }

    /// <summary>
    /// Shows the sprite at the player's current level index.
    /// </summary>
    void EnableObject()
    {
        _levelObjs[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel].enabled = true;
    }

    /// <summary>
    /// Stores the given value as the level's total added points, replacing rather than adding, and
    /// updates the building's percentage. For example, 45 of 90 gives 0.5. A building must exist.
    /// </summary>
    public void SetPoint(int point)
    {
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeLevelAddedPoint(point);

        int tempPoint = _dataList[SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel]._requirePoint;
        _building.SetPercent((float)SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint / (float)tempPoint);
    }


    /// <summary>
    /// Opens an external download page through Application.OpenURL. The param argument is not read.
    /// </summary>
    private void ClickCookingTower(string param)
    {
        Application.OpenURL("http://dl.download-link.example/app");
    }
}
