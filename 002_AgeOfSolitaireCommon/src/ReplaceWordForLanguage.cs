/*
 * Keeps a UILabel's font and text in line with MessageManager's language: Awake records which of
 * the manager's first two fonts the label started with, and Refresh (run on every enable) switches
 * to _fonts[2] for LANGUAGE.JPN or back to that recorded font otherwise, then reloads message
 * _index.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ReplaceWordForLanguage : MonoBehaviour {
    
    private UILabel _label;
	public int _index;

	private FONT_KIND _defaultFontKind;
	private FONT_KIND _currentFontKind;

	void Awake () {
        _label = transform.GetComponent<UILabel>();

		if (_label.bitmapFont.name.Equals (SingletonMonoBehaviour<MessageManager>.Instance._fonts [0].name)) {
			_defaultFontKind = FONT_KIND.MALGUN;
		} else if (_label.bitmapFont.name.Equals (SingletonMonoBehaviour<MessageManager>.Instance._fonts [1].name)) {
			_defaultFontKind = FONT_KIND.MALGUNBD;
		} else {
			// Any font other than _fonts[0] and _fonts[1] counts as MEIRYO, and the switch below
			// has no MEIRYO case, so outside Japanese such a label keeps its current font.
			_defaultFontKind = FONT_KIND.MEIRYO;
		}
	}

    void OnEnable() {
        Refresh();
    }

    void Start() {
        _label.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(_index);
    }

	//언어 변화시 글씨 갱신 메시지 
    public void Refresh() {
        // Returns without effect if Awake has not yet cached the label.
        if (null == _label) return;
        LANGUAGE laguage = SingletonMonoBehaviour<MessageManager>.Instance._language;

		if (laguage == LANGUAGE.JPN) {
			if (_currentFontKind != FONT_KIND.MEIRYO) {
				_label.bitmapFont = SingletonMonoBehaviour<MessageManager>.Instance._fonts [2];
				_currentFontKind = FONT_KIND.MEIRYO;
			}
		} else {
			if (_currentFontKind != _defaultFontKind) {
				switch (_defaultFontKind) {
				case FONT_KIND.MALGUN:
					_label.bitmapFont = SingletonMonoBehaviour<MessageManager>.Instance._fonts [0];
					_currentFontKind = FONT_KIND.MALGUN;
					break;
				case FONT_KIND.MALGUNBD:
					_label.bitmapFont = SingletonMonoBehaviour<MessageManager>.Instance._fonts [1];
					_currentFontKind = FONT_KIND.MALGUNBD;
					break;
				}
			}
		}
        _label.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(_index);
    }
}
