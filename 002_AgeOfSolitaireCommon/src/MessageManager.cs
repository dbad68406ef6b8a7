/*
 * Holds the current language and the localized message table. SetLanguage picks the language from
 * a saved setting or, on first run, from the device. LoadMessage fills the table from GameData as
 * one Hashtable per row, keyed by column names such as "eng", and a message id is that row's
 * position in the list. GetMessage reads one row and returns the column for the current language,
 * and GetErrorMessage builds on it. LoadMessage must run before GetMessage returns any text, and
 * SetLanguage must run before it picks the intended column. The public _fonts array is read by
 * index, slots 0 to 2, in MessagePopupManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System;
using WebProtocol.Common;

public class MessageManager : SingletonMonoBehaviour<MessageManager>
{
    // 언어
    public LANGUAGE _language { get; private set; }

    // 폰트
    public UIFont[] _fonts;

    // 테이블 정보
    private List<Hashtable> _messageList;

    // 쿼리문
    private StringBuilder _quaery;
    /// <summary>
    /// Shared builders are reset with Length = 0 before each use rather than allocated again.
    /// </summary>
    private StringBuilder _languageCode = new StringBuilder();
    private StringBuilder _sb = new StringBuilder();
    /// <summary>
    /// Column codes listed in the same order as the LANGUAGE cases; only TestMessage walks this
    /// array.
    /// </summary>
    string[] array = new string[]
    {
        "kor", "eng", "jpn", "spa", "ger", "fra", "por", "tai", "chi", "rus", "ita", "ind",
    };


    protected override void Awake()
    {
        base.Awake();
    }

    public void SetLanguage()
    {
        // Whether the "language" key exists decides between first-run detection and restoring the
        // saved choice.
        if (EncryptedPlayerPrefs.HasKey("language") == false)
        {
            // 최초 설치일 경우에는 디바이스의 값으로 대입
            SystemLanguage lang = Application.systemLanguage;

            switch (lang)
            {
                case SystemLanguage.Korean: _language = LANGUAGE.KOR; break;
                case SystemLanguage.English: _language = LANGUAGE.ENG; break;
                case SystemLanguage.Japanese: _language = LANGUAGE.JPN; break;
                case SystemLanguage.Spanish: _language = LANGUAGE.SPA; break;
                case SystemLanguage.German: _language = LANGUAGE.GER; break;
                case SystemLanguage.French: _language = LANGUAGE.FRA; break;
                case SystemLanguage.Portuguese: _language = LANGUAGE.POR; break;
                case SystemLanguage.Thai: _language = LANGUAGE.TAI; break;
                case SystemLanguage.ChineseSimplified: case SystemLanguage.ChineseTraditional: _language = LANGUAGE.CHI; break;
                case SystemLanguage.Russian: _language = LANGUAGE.RUS; break;
                case SystemLanguage.Italian: _language = LANGUAGE.ITA; break;
                case SystemLanguage.Indonesian: _language = LANGUAGE.IND; break;
                // Any device language without a matching column, such as Dutch, falls back to
                // English.
                default: _language = LANGUAGE.ENG; break;
            }

            // Saves the SystemLanguage value rather than the LANGUAGE value. That is why the else
            // branch casts the saved int back to SystemLanguage and maps it through the same
            // switch; for example, a Portuguese device saves SystemLanguage.Portuguese and later
            // resolves to LANGUAGE.POR.
            EncryptedPlayerPrefs.SetInt("language", EnumExtention.ToInt(lang));
        }
        else
        {
            SystemLanguage lang = (SystemLanguage)EncryptedPlayerPrefs.GetInt("language");

            switch (lang)
            {
                case SystemLanguage.Korean: _language = LANGUAGE.KOR; break;
                case SystemLanguage.English: _language = LANGUAGE.ENG; break;
                case SystemLanguage.Japanese: _language = LANGUAGE.JPN; break;
                case SystemLanguage.Spanish: _language = LANGUAGE.SPA; break;
                case SystemLanguage.German: _language = LANGUAGE.GER; break;
                case SystemLanguage.French: _language = LANGUAGE.FRA; break;
                case SystemLanguage.Portuguese: _language = LANGUAGE.POR; break;
                case SystemLanguage.Thai: _language = LANGUAGE.TAI; break;
                case SystemLanguage.ChineseSimplified: case SystemLanguage.ChineseTraditional: _language = LANGUAGE.CHI; break;
                case SystemLanguage.Russian: _language = LANGUAGE.RUS; break;
                case SystemLanguage.Italian: _language = LANGUAGE.ITA; break;
                case SystemLanguage.Indonesian: _language = LANGUAGE.IND; break;
                default: _language = LANGUAGE.ENG; break;
            }
        }
    }

    public void LoadMessage()
    {
        _quaery = new StringBuilder("select * from message");
        // Each call replaces the whole table with a fresh query result.
        _messageList = SingletonMonoBehaviour<GameData>.Instance.GetGameData(_quaery.ToString());

        if (_messageList.Count <= 0)
        {

        }
    }
    /// <summary>
    /// Logs every message in every language column. By row index it passes one, two or three sample
    /// arguments to string.Format, and it logs the text unchanged for all other rows.
    /// </summary>
    void TestMessage()
    {
        string str= string.Empty;

        for (int i = 0; i < _messageList.Count; i++)
        {
            for (int j = 0; j < array.Length; j++)
            {
                _languageCode.Length = 0;
                _languageCode.Append(array[j]);
                str = _messageList[i][_languageCode.ToString()].ToString();

                switch (i)
                {
                    //  ~ 획득
                    case 80:
                    case 82:
                    case 97:
                    case 98:
                    case 100:
                    case 48:
                    case 52:
                    case 5:
                    case 6:
                    case 67:
                    case 68:
                    case 1:
                    case 12:
                    case 30:
                    case 61:
                        Debug.LogError(string.Format(str, 1000));
                        break;
                    // ~번째 XP
                    case 77:
                    case 78:
                    case 99:
                        Debug.LogError(string.Format(str, 10, 10));
                        break;
                    // ~번째 ~ 코인~
                    case 75:
                    case 76:
                    case 49:
                        Debug.LogError(string.Format(str, 10, 10, 10));
                        break;
                    default:
                        Debug.LogError(str);
                        break;
                }

            }
        }
    }

    public string GetMessage(int index)
    {
        // Before LoadMessage has run there is no table, so every lookup yields an empty string.
        if(_messageList == null)
        {
            return string.Empty;
        }

        // An index at or past the row count yields an empty string; the index must not be
        // negative.
        if(index < _messageList.Count)
        {
            _languageCode.Length = 0;

            // Maps the current language to its column name; for example, JPN with index 2 returns
            // _messageList[2]["jpn"] as a string.
            switch(_language)
            {
                case LANGUAGE.KOR: _languageCode.Append("kor"); break;
                case LANGUAGE.ENG: _languageCode.Append("eng"); break;
                case LANGUAGE.JPN: _languageCode.Append("jpn"); break;
                case LANGUAGE.SPA: _languageCode.Append("spa"); break;
                case LANGUAGE.GER: _languageCode.Append("ger"); break;
                case LANGUAGE.FRA: _languageCode.Append("fra"); break;
                case LANGUAGE.POR: _languageCode.Append("por"); break;
                case LANGUAGE.TAI: _languageCode.Append("tai"); break;
                case LANGUAGE.CHI: _languageCode.Append("chi"); break;
                case LANGUAGE.RUS: _languageCode.Append("rus"); break;
                case LANGUAGE.ITA: _languageCode.Append("ita"); break;
                case LANGUAGE.IND: _languageCode.Append("ind"); break;
                default: _languageCode.Append("eng"); break;
            }

            // The row must contain the chosen column, because a missing Hashtable key gives null
            // and ToString would then throw.
            return _messageList[index][_languageCode.ToString()].ToString();
        }
        else
        {
            return string.Empty;
        }
    }

    public string GetErrorMessage(int code, string addStr = null, string retry = null)
    {
        // The code is cast to ErrorType only to select a case; every case, named or not, falls
        // into the default branch.
        ErrorType error = (ErrorType)code;
        _sb.Length = 0;

        switch (error)
        {
            case ErrorType.ServerCheck:
            case ErrorType.NotEnoughResource:                
            case ErrorType.Unknown:
            case ErrorType.NotEnoughCoin:  
            default:
                // Message row 119 followed by the numeric code on its own line. For example, code
                // 7 with retry "Try again" gives the row 119 text, then "code : 7", then "Try
                // again".
                _sb.AppendFormat("{0}\ncode : {1}", GetMessage(119), code);
                break;
        }

        if (string.IsNullOrEmpty(retry) == false)
        {
            _sb.AppendFormat("\n{0}", retry);
        }

        return _sb.ToString();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
