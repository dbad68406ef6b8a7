using UnityEngine;

/// <summary>
/// Switches an NGUI label between the Japanese font and the label's own default font whenever the
/// language changes; call Refresh after a language switch.
/// </summary>
public class FontChange : MonoBehaviour
{
    // 해당 라벨 컴포넌트
    public UILabel _label;


    // 등록한 기본 폰트 종류
    private FONT_KIND _defaultFontKind;


    //  현재 사용하고 있는 폰트 종류
    private FONT_KIND _currentFontKind;



    /// <summary>
    /// The default font kind is worked out once, from the bitmap font the label has at Awake, by
    /// comparing names against font slots 0 and 1. Any other font, including one set at runtime,
    /// counts as the Japanese kind.
    /// </summary>
    void Awake( )
    {
        // 해당 오브젝트의 라벨컴포넌트 가져오기

        if( null == _label )
        {
            // Falls back to a UILabel on the same object when none was assigned in the inspector;
            // the font check below assumes the label and its bitmapFont both exist.
            _label = transform.GetComponent< UILabel >( );
        }


        // 초기에 등록된 기본폰트 종류를 저장

        if( _label.bitmapFont.name.Equals( SingletonMonoBehaviour<MessageManager>.Instance._fonts[ 0 ].name ) )
        {
            // 이름이 맑은 고딕이랑 같다면

            _defaultFontKind = FONT_KIND.MALGUN;
        }
        else if( _label.bitmapFont.name.Equals( SingletonMonoBehaviour<MessageManager>.Instance._fonts[ 1 ].name ) )
        {
            // 이름이 맑은 고딕 볼드랑 같다면

            _defaultFontKind = FONT_KIND.MALGUNBD;
        }
        else
        {
            // 그 외에는 메이리오

            _defaultFontKind = FONT_KIND.MEIRYO;
        }


        // 폰트 변경
        Refresh( );
    }

    public  void Refresh( )
    {
        LANGUAGE _language = SingletonMonoBehaviour< MessageManager >.Instance._language;

        // 현재 일본어라면
        if( _language == LANGUAGE.JPN )
        {
            // Comparing against the current kind avoids reassigning bitmapFont when it would not
            // change, since each assignment makes NGUI rebuild the label.
            if( _currentFontKind != FONT_KIND.MEIRYO )
            {
                //현재 폰트 종류가 메이리오가 아니라면, 폰트 파일 교체
                _label.bitmapFont = SingletonMonoBehaviour<MessageManager>.Instance._fonts[ 2 ];
                _currentFontKind = FONT_KIND.MEIRYO;
            }
        }
        else
        {
            // _currentFontKind starts as the enum's first value, not the label's real font. When
            // the default equals that value, the first non-Japanese Refresh does nothing, which is
            // correct only because the label already holds its default font.
            if ( _currentFontKind != _defaultFontKind )
            {
                //현재 폰트 종류와 기본 폰트 종류가 서로 다르다면, 폰트 파일 교체
                switch( _defaultFontKind )
                {
                    // There is no Japanese case here: when the default is already the Japanese
                    // kind, a non-Japanese language leaves the Japanese font in place.
                    case FONT_KIND.MALGUN:
                        _label.bitmapFont = SingletonMonoBehaviour<MessageManager>.Instance._fonts[ 0 ];
                        _currentFontKind = FONT_KIND.MALGUN;
                        break;
                    case FONT_KIND.MALGUNBD:
                        _label.bitmapFont = SingletonMonoBehaviour<MessageManager>.Instance._fonts[ 1 ];
                        _currentFontKind = FONT_KIND.MALGUNBD;
                        break;
                }
            }
        }
    }
}
